-- PostgreSQL schema of ObraNex MAT, used by MATDataProviderPostgres and TrtDataProviderPostgres.
-- Load into an empty database (the one App.config names):
--   sudo -u postgres psql -c "CREATE ROLE obranex LOGIN PASSWORD 'obranex'"
--   sudo -u postgres createdb -O obranex obranex
--   psql "host=localhost dbname=obranex user=obranex password=obranex" -v ON_ERROR_STOP=1 -f 001_ObraNexData/schema/obranex_postgres.sql -f 001_ObraNexData/schema/obranex_baserows.sql
-- Each table is one quoted name with a dot ("trt.person") in schema public, as the providers name them.
-- Tables read with SELECT * keep the column order the providers read by position.

CREATE TABLE "trt.person" (
  "personid" uuid PRIMARY KEY,
  "lastname" varchar(50),
  "firstname" varchar(50),
  "subgroupid" uuid,
  "genderid" integer,
  "birthday" timestamp,
  "picture" bytea,
  "gruppenbeitritt" timestamp
);
CREATE TABLE "trt.group" (
  "groupid" uuid PRIMARY KEY,
  "name" varchar(100)
);
CREATE TABLE "trt.subgroup" (
  "subgroupid" uuid PRIMARY KEY,
  "groupid" uuid,
  "name" varchar(100)
);

CREATE TABLE "mld.testexecuted" (
  "testexecutedid" uuid PRIMARY KEY,
  "testsuiteid" uuid,
  "personid" uuid,
  "performancefilterid" uuid,
  "datetime" timestamp,
  "weight" numeric,
  "comment" text,
  "computername" text,
  "closed" boolean,
  "training" boolean,
  "usertext" varchar(500),
  "slider1" integer,
  "slider2" integer,
  "slider3" integer,
  "slider4" integer,
  "shortcomment" varchar(50)
);
CREATE TABLE "mld.executedaction" (
  "executedactionid" uuid PRIMARY KEY,
  "testexecutedid" uuid,
  "actionid" uuid,
  "executiontypeid" smallint,
  "weight" numeric,
  "triggeron" bigint,
  "jumped" bigint,
  "landed" bigint,
  "fmax" bigint,
  "vmax" bigint,
  "pmax" bigint,
  "smax" bigint,
  "v0" bigint,
  "f110" bigint,
  "flasthalbe" bigint,
  "endjump" bigint,
  "vmin" bigint,
  "fmaxglobal" bigint,
  "ruhepos" bigint,
  "isselectedasvalid" boolean,
  "samplerate" smallint,
  "objectcreateddatetime" timestamp,
  "resultcurves" bytea,
  "p0" numeric, "p1" numeric, "p2" numeric, "p3" numeric, "p4" numeric, "p5" numeric, "p6" numeric, "p7" numeric, "p8" numeric, "p9" numeric,
  "p10" numeric, "p11" numeric, "p12" numeric, "p13" numeric, "p14" numeric, "p15" numeric, "p16" numeric, "p17" numeric, "p18" numeric, "p19" numeric,
  "p20" numeric, "p21" numeric, "p22" numeric, "p23" numeric, "p24" numeric, "p25" numeric, "p26" numeric, "p27" numeric, "p28" numeric, "p29" numeric,
  "p30" numeric, "p31" numeric, "p32" numeric, "p33" numeric, "p34" numeric, "p35" numeric, "p36" numeric, "p37" numeric, "p38" numeric, "p39" numeric,
  "p40" numeric, "p41" numeric, "p42" numeric, "p43" numeric, "p44" numeric, "p45" numeric, "p46" numeric, "p47" numeric, "p48" numeric, "p49" numeric,
  "p50" numeric, "p51" numeric, "p52" numeric, "p53" numeric, "p54" numeric, "p55" numeric, "p56" numeric, "p57" numeric, "p58" numeric, "p59" numeric,
  "p60" numeric, "p61" numeric, "p62" numeric, "p63" numeric, "p64" numeric, "p65" numeric, "p66" numeric, "p67" numeric, "p68" numeric, "p69" numeric,
  "p70" numeric, "p71" numeric, "p72" numeric, "p73" numeric, "p74" numeric, "p75" numeric, "p76" numeric, "p77" numeric, "p78" numeric, "p79" numeric,
  "p80" numeric, "p81" numeric, "p82" numeric, "p83" numeric, "p84" numeric, "p85" numeric, "p86" numeric, "p87" numeric, "p88" numeric, "p89" numeric,
  "p90" numeric, "p91" numeric, "p92" numeric, "p93" numeric, "p94" numeric, "p95" numeric, "p96" numeric, "p97" numeric, "p98" numeric, "p99" numeric,
  "p100" numeric, "p101" numeric, "p102" numeric, "p103" numeric, "p104" numeric, "p105" numeric, "p106" numeric, "p107" numeric, "p108" numeric, "p109" numeric,
  "p110" numeric, "p111" numeric, "p112" numeric, "p113" numeric, "p114" numeric, "p115" numeric, "p116" numeric, "p117" numeric, "p118" numeric, "p119" numeric,
  "p120" numeric, "p121" numeric, "p122" numeric, "p123" numeric, "p124" numeric, "p125" numeric, "p126" numeric, "p127" numeric, "p128" numeric, "p129" numeric,
  "p130" numeric, "p131" numeric, "p132" numeric, "p133" numeric, "p134" numeric, "p135" numeric, "p136" numeric, "p137" numeric, "p138" numeric, "p139" numeric,
  "p140" numeric, "p141" numeric, "p142" numeric, "p143" numeric, "p144" numeric, "p145" numeric, "p146" numeric, "p147" numeric, "p148" numeric, "p149" numeric,
  "p150" numeric, "p151" numeric, "p152" numeric, "p153" numeric, "p154" numeric, "p155" numeric, "p156" numeric, "p157" numeric, "p158" numeric, "p159" numeric,
  "p160" numeric, "p161" numeric, "p162" numeric, "p163" numeric, "p164" numeric, "p165" numeric, "p166" numeric, "p167" numeric, "p168" numeric, "p169" numeric,
  "p170" numeric, "p171" numeric, "p172" numeric, "p173" numeric, "p174" numeric, "p175" numeric, "p176" numeric, "p177" numeric, "p178" numeric, "p179" numeric,
  "p180" numeric, "p181" numeric, "p182" numeric, "p183" numeric, "p184" numeric, "p185" numeric, "p186" numeric, "p187" numeric, "p188" numeric, "p189" numeric,
  "p190" numeric, "p191" numeric, "p192" numeric, "p193" numeric, "p194" numeric, "p195" numeric, "p196" numeric, "p197" numeric, "p198" numeric, "p199" numeric
);
CREATE INDEX "ix_executedaction_testexecutedid" ON "mld.executedaction" ("testexecutedid");
CREATE TABLE "mld.executiontype" (
  "executiontypeid" smallint PRIMARY KEY,
  "name" varchar(100)
);
CREATE TABLE "mld.testsuite" (
  "testsuiteid" uuid PRIMARY KEY,
  "name" varchar(100)
);
CREATE TABLE "mld.parameter" (
  "parameterid" uuid PRIMARY KEY,
  "number" integer,
  "name" text,
  "formatstring" text
);

CREATE TABLE "cyc.users" (
  "id" uuid PRIMARY KEY,
  "name" varchar(50) NOT NULL,
  "password" char(60) NOT NULL,
  "role" integer NOT NULL,
  "hidden" integer NOT NULL,
  "personid" uuid NOT NULL
);
CREATE TABLE "cyc.assignedpersons" (
  "personid" uuid NOT NULL,
  "coachid" uuid NOT NULL,
  PRIMARY KEY ("personid", "coachid")
);
CREATE TABLE "cyc.assignedgroups" (
  "groupid" uuid NOT NULL,
  "coachid" uuid NOT NULL,
  PRIMARY KEY ("groupid", "coachid")
);
CREATE TABLE "cyc.assignedsubgroups" (
  "subgroupid" uuid NOT NULL,
  "coachid" uuid NOT NULL,
  PRIMARY KEY ("subgroupid", "coachid")
);
CREATE TABLE "cyc.settings" (
  "key" varchar(64) PRIMARY KEY,
  "value" varchar(32) NOT NULL
);

CREATE TABLE "training.trainingseinheit" (
  "id" uuid PRIMARY KEY,
  "name" varchar(50),
  "beschreibung" varchar(400),
  "aktiv" boolean,
  "vorlage" boolean,
  "berechnet" boolean,
  "defaultzeit" timestamp,
  "effektivierung" boolean,
  "entwicklung" boolean,
  "basiseinheitid" uuid,
  "kurs" boolean,
  "poolid" uuid,
  "anfaenger" boolean,
  "system" boolean,
  "letzteaenderung" timestamp,
  "wettkampf" boolean,
  "kommentar" varchar(4000),
  "erledigt" boolean
);
CREATE TABLE "training.uebung" (
  "id" uuid PRIMARY KEY,
  "vorlagenid" uuid,
  "belastungsbereichid" uuid,
  "name" varchar(50),
  "beschreibung1" varchar(400),
  "beschreibung2" varchar(400),
  "werteinheit1" double precision,
  "werteinheit2" double precision,
  "zusatzeingabenum" double precision,
  "zusatzeingabetext" varchar(100),
  "sequenznummer" integer,
  "trainingseinheitid" uuid,
  "pauseserie" integer,
  "pauseuebung" integer,
  "kommentar" varchar(4000),
  "erledigt" boolean
);
CREATE INDEX "ix_uebung_trainingseinheitid" ON "training.uebung" ("trainingseinheitid");
CREATE TABLE "training.uebungsvorlage" (
  "id" uuid PRIMARY KEY,
  "defaultbelastungsbereichid" uuid,
  "name" varchar(50),
  "uebersetzungid" uuid,
  "motorikid" uuid,
  "ausfuehrungid" uuid,
  "geraetid" uuid,
  "kuerzel" varchar(16),
  "ort" varchar(50),
  "beschreibung1" varchar(400),
  "beschreibung2" varchar(400),
  "bild1" bytea,
  "bild2" bytea,
  "spezifisch" boolean,
  "einschraenkungknie" boolean,
  "einschraenkungruecken" boolean,
  "mintrainingslevel" integer,
  "metadata" varchar(1000),
  "letzteaenderung" timestamp,
  "system" boolean,
  "dauer" integer,
  "pauseserie" integer,
  "pauseuebung" integer
);
CREATE TABLE "training.termin" (
  "id" uuid PRIMARY KEY,
  "personid" uuid,
  "name" varchar(50),
  "beschreibung" varchar(400),
  "termintypeid" integer,
  "datenid" uuid,
  "anfang" timestamp,
  "ende" timestamp,
  "terminproperty" integer,
  "vorlagetermin" uuid,
  "extra" integer
);
CREATE TABLE "training.termintype" (
  "id" uuid PRIMARY KEY,
  "name" text
);
CREATE TABLE "training.kategorien" (
  "id" uuid PRIMARY KEY,
  "name" varchar(25),
  "werteinheittype" integer,
  "werteinheit1name" varchar(16),
  "werteinheit2name" varchar(16),
  "zusatzeingabenumname" varchar(16),
  "zusatzeingabetextname" varchar(16),
  "farbe" integer,
  "bild" bytea,
  "darstellung" integer,
  "tedarstellung" integer,
  "tedarstellungname" varchar(16)
);
CREATE TABLE "training.belastungsbereich" (
  "id" uuid PRIMARY KEY,
  "name" varchar(25),
  "beschreibung" varchar(400),
  "kategorieid" uuid,
  "bereichid" integer,
  "werteinheitdivisor" double precision,
  "werteinheit1min" double precision,
  "werteinheit1max" double precision,
  "werteinheit1default" double precision,
  "werteinheit2min" double precision,
  "werteinheit2max" double precision,
  "werteinheit2default" double precision,
  "zusatzeingabenummin" double precision,
  "zusatzeingabenummax" double precision,
  "zusatzeingabenumdefault" double precision
);
CREATE TABLE "training.sportart" (
  "id" uuid PRIMARY KEY,
  "name" varchar(16)
);
CREATE TABLE "training.uebersetzungen" (
  "id" uuid PRIMARY KEY,
  "name" varchar(16),
  "bereich1" varchar(16),
  "bereich2" varchar(16),
  "bereich3" varchar(16),
  "bereich4" varchar(16),
  "bereich5" varchar(16)
);
CREATE TABLE "training.zieldefinition" (
  "id" uuid PRIMARY KEY,
  "name" varchar(50),
  "beschreibung" varchar(400),
  "kraftanteil" integer,
  "kraftausdaueranteil" integer,
  "ausdaueranteil" integer,
  "koerperstatik" integer,
  "agtanteil" integer,
  "extrakategorieid" uuid,
  "extraanteil" integer,
  "system" boolean
);
CREATE TABLE "training.zieltelist" (
  "zielid" uuid NOT NULL,
  "teid" uuid NOT NULL,
  PRIMARY KEY ("zielid", "teid")
);
CREATE TABLE "training.trainingsplan" (
  "id" uuid PRIMARY KEY,
  "ownerid" uuid,
  "name" varchar(25),
  "beschreibung" varchar(250)
);
CREATE TABLE "training.trainingsplanlist" (
  "trainingsplanid" uuid NOT NULL,
  "trainingseinheitid" uuid NOT NULL,
  "tag" integer,
  "reihenfolge" integer,
  PRIMARY KEY ("trainingsplanid", "trainingseinheitid")
);
CREATE TABLE "training.trainingsphaseplan" (
  "id" uuid PRIMARY KEY,
  "personid" uuid,
  "name" varchar(50),
  "phasenart" integer
);
CREATE TABLE "training.trainingskonfiguration" (
  "personid" uuid PRIMARY KEY,
  "zielid" uuid,
  "autoplan" boolean,
  "referenzplanid" uuid,
  "trainingstage" integer,
  "maxbereich" integer,
  "einschraenkungknie" boolean,
  "einschraenkungruecken" boolean,
  "uebungsvarianz" integer,
  "trainingslevel" integer,
  "motorik" integer,
  "werteinheiten" double precision,
  "kraftanteil" double precision,
  "kaanteil" double precision,
  "ausdaueranteil" double precision,
  "agt" double precision,
  "extrakatanteil" double precision,
  "extrakatid" uuid,
  "vorschaurefplan" uuid,
  "vorschaustartdate" timestamp,
  "maximalpuls" integer,
  "details" bytea
);
CREATE TABLE "training.solltrainingvorgaben" (
  "id" uuid PRIMARY KEY,
  "personid" uuid,
  "zielid" uuid,
  "gueltigvon" timestamp,
  "gueltigbis" timestamp,
  "basiswe" double precision,
  "zyklusanpassung" double precision,
  "testanpassung" double precision,
  "sollkraftanteil" double precision,
  "sollkaanteil" double precision,
  "sollausdaueranteil" double precision,
  "sollagtanteil" double precision,
  "sollextraanteil" double precision,
  "sollextrakatid" uuid,
  "widerstand1" double precision,
  "widerstand2" double precision,
  "widerstand3" double precision,
  "widerstand4" double precision,
  "trustlevel" integer,
  "wochentext" varchar(50),
  "entwicklung" boolean,
  "testsuiteid" uuid,
  "manuell" boolean,
  "trainingstage" integer,
  "details" bytea
);
CREATE TABLE "training.phaseweekplan" (
  "id" uuid PRIMARY KEY,
  "personid" uuid,
  "phaseid" uuid,
  "startdate" timestamp,
  "dauer" integer,
  "wochentext" varchar(50),
  "weanpassung" double precision,
  "entwicklung" boolean
);
CREATE TABLE "training.trainingsbereiche" (
  "id" integer PRIMARY KEY,
  "name" varchar(16),
  "bild" bytea
);
CREATE TABLE "training.geraet" (
  "id" uuid PRIMARY KEY,
  "name" varchar(16)
);
CREATE TABLE "training.motorik" (
  "id" uuid PRIMARY KEY,
  "name" varchar(16)
);
CREATE TABLE "training.ausfuehrung" (
  "id" uuid PRIMARY KEY,
  "name" varchar(16)
);
CREATE TABLE "training.pflichteinheiten" (
  "personid" uuid NOT NULL,
  "teid" uuid NOT NULL,
  PRIMARY KEY ("personid", "teid")
);
CREATE TABLE "training.trainingsphase" (
  "id" uuid PRIMARY KEY,
  "personid" uuid,
  "startdatum" timestamp
);
