namespace ObraNex.MAT {
    public partial class Strings {
        
        /// <summary>
        ///   Ruft die Zeichenfolge Anpassung der angezeigten Trainingswochen ab.
        /// </summary>
        public static string Monatsansicht_Wocheneinstellungen_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_Wocheneinstellungen_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Eine neue Woche Phasen vor hinzufügen ab.
        /// </summary>
        public static string Monatsansicht_WocheVor_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_WocheVor_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Eine neue Woche Phasen zurück hinzufügen ab.
        /// </summary>
        public static string Monatsansicht_WocheZurück_ToolTip {
            get {
                return ResourceManager.GetString("Monatsansicht_WocheZurück_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Anwesend: {0} Anteil: {1} % ab.
        /// </summary>
        public static string MonatsDetailKategorieverteilungViewModel_Subtitle {
            get {
                return ResourceManager.GetString("MonatsDetailKategorieverteilungViewModel_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Belastungsbereiche ab.
        /// </summary>
        public static string MonatsDetailKompaß_BELASTUNGSBEREICHE {
            get {
                return ResourceManager.GetString("MonatsDetailKompaß_BELASTUNGSBEREICHE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Frequenz ab.
        /// </summary>
        public static string MonatsDetailKompaß_Frequenz {
            get {
                return ResourceManager.GetString("MonatsDetailKompaß_Frequenz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Kraft ab.
        /// </summary>
        public static string MonatsDetailKompaß_Kraft {
            get {
                return ResourceManager.GetString("MonatsDetailKompaß_Kraft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Belastungsschwerpunkt ab.
        /// </summary>
        public static string MonatsDetailKompaß_SCHWERPUNKT {
            get {
                return ResourceManager.GetString("MonatsDetailKompaß_SCHWERPUNKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Belastungsbereiche ab.
        /// </summary>
        public static string MonatsDetailKompaßViewModel_CrosshairLabel {
            get {
                return ResourceManager.GetString("MonatsDetailKompaßViewModel_CrosshairLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Belastungsbereiche ab.
        /// </summary>
        public static string MonatsDetailKompaßViewModel_Subtitle {
            get {
                return ResourceManager.GetString("MonatsDetailKompaßViewModel_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Belastungsveränderungen ab.
        /// </summary>
        public static string MonatsdetailÜbersichtViewModel_Subtitle {
            get {
                return ResourceManager.GetString("MonatsdetailÜbersichtViewModel_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Gesamt: ab.
        /// </summary>
        public static string MonatsDetailWerteinheiten_GESAMT {
            get {
                return ResourceManager.GetString("MonatsDetailWerteinheiten_GESAMT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Rhythmus: ab.
        /// </summary>
        public static string MonatsDetailWerteinheiten_RHYTHMUS {
            get {
                return ResourceManager.GetString("MonatsDetailWerteinheiten_RHYTHMUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Wocheninitialisierung ab.
        /// </summary>
        public static string MonatsDetailWerteinheitenViewModel_CrosshairLabel {
            get {
                return ResourceManager.GetString("MonatsDetailWerteinheitenViewModel_CrosshairLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Wocheninitialisierung ab.
        /// </summary>
        public static string MonatsDetailWerteinheitenViewModel_Label {
            get {
                return ResourceManager.GetString("MonatsDetailWerteinheitenViewModel_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Nichts ausgewählt ab.
        /// </summary>
        public static string MonatsDetailWerteinheitenViewModel_Nichts {
            get {
                return ResourceManager.GetString("MonatsDetailWerteinheitenViewModel_Nichts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Anpassung der Codierung &quot;letzter Test&quot; ab.
        /// </summary>
        public static string MonatsDetailWerteinheitenViewModel_Subtitle {
            get {
                return ResourceManager.GetString("MonatsDetailWerteinheitenViewModel_Subtitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Verschieben eines Belastungstages ab.
        /// </summary>
        public static string MoveTestDialogViewModel_Title {
            get {
                return ResourceManager.GetString("MoveTestDialogViewModel_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Abbrechen ab.
        /// </summary>
        public static string NeuesZielDialog_Abbrechen {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Abbrechen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge AGT ab.
        /// </summary>
        public static string NeuesZielDialog_AGT {
            get {
                return ResourceManager.GetString("NeuesZielDialog_AGT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ausdauer ab.
        /// </summary>
        public static string NeuesZielDialog_Ausdauer {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Ausdauer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Beschreibung ab.
        /// </summary>
        public static string NeuesZielDialog_Beschreibung {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Beschreibung", resourceCulture);
            }
        }
        
        /// <summary>
        ///    * Erforderlich ab.
        /// </summary>
        public static string NeuesZielDialog_ErrorMarker {
            get {
                return ResourceManager.GetString("NeuesZielDialog_ErrorMarker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Kraft ab.
        /// </summary>
        public static string NeuesZielDialog_Kraft {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Kraft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Kraftausdauer ab.
        /// </summary>
        public static string NeuesZielDialog_KraftAusdauer {
            get {
                return ResourceManager.GetString("NeuesZielDialog_KraftAusdauer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Name ab.
        /// </summary>
        public static string NeuesZielDialog_Name {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Speichern ab.
        /// </summary>
        public static string NeuesZielDialog_Speichern {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Speichern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Neues Ziel erstellen ab.
        /// </summary>
        public static string NeuesZielDialog_Title {
            get {
                return ResourceManager.GetString("NeuesZielDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Bitte geben Sie einen Namen an ab.
        /// </summary>
        public static string NeuesZielDialogViewModel_Error_KeinName {
            get {
                return ResourceManager.GetString("NeuesZielDialogViewModel_Error_KeinName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Sonstiges ab.
        /// </summary>
        public static string NeuesZielDialogViewModel_NoExtraCategory {
            get {
                return ResourceManager.GetString("NeuesZielDialogViewModel_NoExtraCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   <para>Die Entwicklungsphase hat einen primären Fokus auf das Training der Kraft.</para>
        /// <para>Dabei gibt es verschiedene Möglichkeiten der Kraftentwicklung, die unter dem Begriff Vorbereitungsphase im engeren Sinne zusammengefasst werden.</para>
        /// <para>Dazu gehören</para>
        /// <para>-die motorische Grundlegung</para>
        /// <para>-Kraftgrundausbildung</para>
        /// <para>-Kraftgrundlagentraining</para>
        /// <para>-Kraftaufbautraining</para>
        /// <para>-Kraftspeziallentraining</para>
        /// <para>Der Anteil des Vorbereitungstrainings am Gesamttraining ist in Abhängigkeit vom Wettkampfsaisondurchlauf sehr unterschiedlich.</para>
        /// <para>Er kann zwischen 30 - 90&amp;# [rest of string was truncated]&quot;;.
        /// </summary>
        public static string PhasenterminDetailView_Beschreibung_Entwicklungsphase {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_Beschreibung_Entwicklungsphase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   <para>In der Vorbereitung auf Turniere/Wettkämpfe muss eine Phase einkalkuliert sein, in der der Sportler sich von den "Mühen der Arbeit" erholen kann.</para>
        /// <para>Dazu gehören das regenerative Training, die Vorsicht vor Verletzungen, die Urlaubereise zu Opas Geburtstag usw.</para>
        /// <para>Ausschlaggebend ist, dass das Training ganz oder teilweise pausiert wird.</para>
        /// <para>Hier legen Sie diese Zeiten fest.</para>
        /// <para />
        ///   <para>Die Anwendung von Lasttestergebnissen für Trainingssteuerungsentscheidungen in dem Zeitraum der trainingsfreien Phasen, vorallem wenn Trainingsaktivitäten ganz pausiert [rest of string was truncated]&quot;;.
        /// </summary>
        public static string PhasenterminDetailView_Beschreibung_TrainingsfreiePhase {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_Beschreibung_TrainingsfreiePhase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   <para>Diese Phase findet direkt im Anschluss an das Wettkampftraining statt.</para>
        /// <para>Sie wird genutzt, um die Leistungserholung zu beschleunigen und die Anpassungserscheinungen des Organismus an die hohen Trainingsbelastungen zu konsolidieren.</para>
        /// <para />
        ///   <para>Auch in dieser Phase muss regelmäßig getestet werden.&quot;;.
        /// </summary>
        public static string PhasenterminDetailView_Beschreibung_Transferphase {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_Beschreibung_Transferphase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge &lt;para&gt;Die Wettkampfphase beginnt mit dem ersten bedeutenden Wettkampf nach der Transferphase.&lt;/para&gt;&lt;para&gt;Die Länge ist abhängig von der nationalen bzw. internationalen Wettkampfsaison.&lt;/para&gt;&lt;para /&gt;&lt;para&gt;Um die Leistungsfähigkeit auf einem hohen Niveau zu erhalten ist es von großer Bedeutung in dieser Phase sowohl das Training zu individualisieren als auch das Testverfahren auf 2 Tests pro Woche zu intensivieren. &lt;/para&gt;.
        /// </summary>
        public static string PhasenterminDetailView_Beschreibung_Wettkampfphase {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_Beschreibung_Wettkampfphase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Bis: ab.
        /// </summary>
        public static string PhasenterminDetailView_BIS {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_BIS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge BIS SAISONENDE ab.
        /// </summary>
        public static string PhasenterminDetailView_DAUER {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_DAUER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Phase bearbeiten ab.
        /// </summary>
        public static string PhasenterminDetailView_GruppenphaseBearbeiten {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_GruppenphaseBearbeiten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Bearbeiten dieser Gruppenphase. Betrifft auch alle anderen Trainingsgruppen, die in diese Phase eingetragen sind. ab.
        /// </summary>
        public static string PhasenterminDetailView_GruppenphaseBearbeiten_ToolTip {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_GruppenphaseBearbeiten_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Anpassen der Trainingsphase ab.
        /// </summary>
        public static string PhasenterminDetailView_Header {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Name ab.
        /// </summary>
        public static string PhasenterminDetailView_NAME {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Typ ab.
        /// </summary>
        public static string PhasenterminDetailView_TYP {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_TYP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Von: ab.
        /// </summary>
        public static string PhasenterminDetailView_VON {
            get {
                return ResourceManager.GetString("PhasenterminDetailView_VON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Drucker auswählen ab.
        /// </summary>
        public static string PrinterViewModel_SelectPrinter {
            get {
                return ResourceManager.GetString("PrinterViewModel_SelectPrinter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Professor-Codierung für das Trainingsziel Ausdauer und Kraft ab.
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_Default {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Sie haben zum ERSTEN Mal mit Hilfe des MAT getestet. Dies ist einmalig und richtungsweisend! .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_FirstTest {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_FirstTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (77,7 &lt; 90) hat sich von Test zu Test verbessert. //..Plant jem.eine Repitition . Kapazität (77,7) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben. .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätÜber75_Steigerung {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätÜber75_Steigerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (77,7 &lt; 90) war unverändert. //..Plant jem.eine Repitition . Kapazität (77,7) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben..
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätÜber75_Unverändert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätÜber75_Unverändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (77,7 &lt; 90) hat sich von Test zu Test verschlechtert. //..Plant jem.eine Repitition . Kapazität (77,7) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben. .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätÜber75_Verschlechtert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätÜber75_Verschlechtert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (77,7 &lt; 90) hat sich in diesem Zeitraum nicht verbessert. Aber nicht unwesentlich verschlechtert. //..Plant jem.eine Repitition . Kapazität (77,7) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätUnter25 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätUnter25", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (33,3) hat sich von Test zu Test verbessert. //..Was kommt bei einer Verbesserung . Kapazität (33,3) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Steigerung {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Steigerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (33,3) war unverändert. //..Mögliche Ursache(n): wer weiss? .Kapazität (33,3) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben. .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Unverändert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Unverändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (33,3) hat sich von Test zu Test verschlechtert. //..Mögliche Ursache(n): siehe unten diese Zeilen bauen den Dosis-Text aus der Mitte heraus auf. Angabe aller Änderungswerte (bisher nicht) --> dann macht hier eine Aussage Sinn”Wo sind die Änderungswerte?” Und Zahl der niedrigsten und höchsten Testergebnisse angeben.Wo sind die in der oberen Zeile? Könnte man Einleitung und Haupttext zusammenlegen? Ist das in weiteren Professortexten schon vorhanden?.
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Verschlechtert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätZwischen25und50_Verschlechtert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (66,6) hat sich von Test zu Test verbessert. //..Was kommt bei einer Verbesserung . Kapazität (66,6) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben.  .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Steigerung {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Steigerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (66,6) war unverändert. //..Mögliche Ursache(n): wer weiss? .Kapazität (66,6) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben.  .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Unverändert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Unverändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihre Trainingskapazität (66,6) hat sich von Test zu Test verschlechtert. //..Mögliche Ursache(n): wer weiss? Angabe aller Änderungswerte (bisher nicht) --> dann macht hier eine Aussage Sinn .Kapazität (66,6) in den Anhängen nehmen wie jem. dort heisst, Zahlen der niedrigsten und höchsten Testergebnisse angeben.  .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Verschlechtert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_KapazitätZwischen50und75_Verschlechtert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr letzter Test war mehr wie 4 Monate her.&lt;br /&gt;Messen Sie, bevor Sie - wenn möglich - Ihren Trainingszeitplan fest legen.&lt;br /&gt;Die Dosisaussage wird auf eine Ihrer vergangenen Mess-Leistungsfeststellungen basieren. Gehen Sie die Reihenfolge der Physiologischen Profil (neue Reihenfolge). Nach der Dosierung ist die Reihenfolge der Trainingssteuerung.Hier eine Wegweiserzeile (Leitsatz) einfügen, der auf die Angaben der detaillierteren Trainingssteuerung hinweist.&lt;br /&gt; .
        /// </summary>
        public static string ProfessorText_Dosis_Einleitung_LetzterTestVierMonateHer {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Einleitung_LetzterTestVierMonateHer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Professor Testauswertung: 1. Test. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Hauptteil_FirstTest {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Hauptteil_FirstTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge ... und AKTIVIERUNGSFÄHIGKEIT bessergestellt. //..'Kein Test durch MAT, kein Abgleich möglich.&lt;br /&gt;Bitte führen Sie unser rechnergestützes Leistungsanalyseverfahren durch, um Ihren derzeitigen Leistungszustand zu dokumentieren. (einfügen, § menschen denken so, mensch will gern im Abgleich sehen?) ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Steigerung {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Steigerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge ... und AKTIVIERUNGSFÄHIGKEIT - ist unverändert geblieben. //..'Kein Test durch MAT, kein Abgleich möglich.&lt;br /&gt;Bitte führen Sie unser rechnergestützes Leistungsanalyseverfahren durch, um Ihren derzeitigen Leistungszustand zu dokumentieren. (einfügen, § menschen denken so, mensch will gern im Abgleich sehen?)&lt;br /&gt; (Übergang zum Schlusssatz.) ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Unverändert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Unverändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge ... und AKTIVIERUNGSFÄHIGKEIT verschlechtert. //..'Kein Test durch MAT, kein Abgleich möglich.&lt;br /&gt;Bitte führen Sie unser rechnergestützes Leistungsanalyseverfahren durch, um Ihren derzeitigen Leistungszustand zu dokumentieren. (einfügen, § menschen denken so, mensch will gern im Abgleich sehen?) ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Verschlechtert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Aktivierungsfähigkeit_Verschlechtert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Zentralnervös/.., Muskelfasern...verbessert. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Muskelstatus_Steigerung {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Muskelstatus_Steigerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Zentralnervös/.., Muskelfasern...unverändert ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Muskelstatus_Unverändert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Muskelstatus_Unverändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Zentralnervös/.., Muskelfasern...verschlechtert. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Muskelstatus_Verschlechtert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Muskelstatus_Verschlechtert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge .. und SPANNUNGSFÄHIGKEIT bessergestellt. //..'Kein Test durch MAT, kein  Abgleich möglich.&lt;br /&gt;Bitte führen Sie unser rechnergestützes Leistungsanalyseverfahren durch, um Ihren derzeitigen Leistungszustand zu dokumentieren. (einfügen, § menschen denken so, mensch will gern im Abgleich sehen?) ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Steigerung {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Steigerung", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge .. und SPANNUNGSFÄHIGKEIT - ist unverändert geblieben. //..'Kein Test durch MAT, kein  Abgleich möglich.&lt;br /&gt;Bitte führen Sie unser rechnergestützes Leistungsanalyseverfahren durch, um Ihren derzeitigen Leistungszustand zu dokumentieren. (einfügen, § menschen denken so, mensch will gern im Abgleich sehen?) (Übergang zum Schlusssatz.) ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Unverändert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Unverändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge .. und SPANNUNGSFÄHIGKEIT verschlechtert. //..'Kein Test durch MAT, kein  Abgleich möglich.&lt;br /&gt;Bitte führen Sie unser rechnergestützes Leistungsanalyseverfahren durch, um Ihren derzeitigen Leistungszustand zu dokumentieren. (einfügen, § menschen denken so, mensch will gern im Abgleich sehen?) ab.
        /// </summary>
        public static string ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Verschlechtert {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Haupttext_Spannungsfähigkeit_Verschlechtert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge &lt;br /&gt;Questo changierendes Ergebnis ist im Probetraining erwartungsgemäß.&lt;br /&gt;//.. 1.Durch die Testergebnisgewinnung ca. 30 Min vor oder nach einem Training sind die Testergebnisse im Bereich um den Gesamtmittelwert, d.h. reproduzierbar nah an der Realität.&lt;br /&gt;//.. 2.Das Keine-Training-Ergebnis egal, da Sie bisher nach diesem Modell nicht &quot;gearbeitet&quot; haben und   //..3.Bei Keine Berücksichtigung der einmaligen Anfangsbelastung von 81 Trainings- und Wettkampftagendurch Anfangsstress von Umgebunsveränderung, Trai-ningsgruppenveränderung etc. nicht klar wird. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Der ist Ihr erster Test. Für einen Vergleich mit dem vorigen Mal sollten Sie darüber nachdenken. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_FirstTest {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_FirstTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine hohe bzw. noch leicht gesteigerte Leistungsfähigkeit auf. Sie zeigen sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine hohe Trainingskapazität. Nutzen Sie damit voll das, was man für Ihr altergemäßes Niveau erwarten konnte. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine kaum nutzbare bzw. geringe Leistungsfähigkeit auf. Sie zeigen sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine deutlich niedrige Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine noch nutzbare bzw. leicht sinkende Leistungsfähigkeit auf. Bei einer hohen Aktivierungsbereitschaft zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine hohe Trainingskapazität, die durch eine hohe nervale Instabilität immer wieder in Frage gestellt wird. Der Nutzeffekt ist geringer und die Gefahr der Übertrainiertheit größer. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine nur noch kaum nutzbare Leistungsfähigkeit auf. Bei einer hohen Aktivierungsbereitschaft zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine niedrige Trainingskapazität, die durch eine temporäre bzw. anhaltende nervale Instabilität weiter abfallen kann. Der Nutzeffekt ist bestenfalls noch gering und die Gefahr der Übertrainiertheit hoch. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Sie zeigen derzeit also eine sehr nutzbare, d.h. sehr hohe Leistungsfähigkeit. Neben einer hohen nervalen Aktivierungsfähigkeit sind zahlreiche Ihrer Zellen in den Muskelfasern in der Lage, ein hohes Spannungspotential vorzuhalten. Zugleich zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Sie zeigen derzeit wegen einer bloß noch normalen bzw. bedingt noch nutzbaren Leistungsfähigkeit eine geringere Trainingskapazität. Neben einer hohen nervalen Aktivierungsfähigkeit sind zumindest einige Ihrer Zellen in den Muskelfasern in der Lage, zumindest ein noch durchschnittliches Spannungspotential vorzuhalten.  ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine hohe bzw. noch leicht gesteigerte Leistungsfähigkeit im Bereich der Ausdauer, jedoch eine nicht in gleicher Weise ausgebildete Kraft. Vielleicht haben Sie in der letzten Zeit präferiert Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine sinkende Leistungsfähigkeit im Bereich der Ausdauer, die von einer nicht in gleicher Weise ausgebildeten Kraft abhängt. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine geringe Trainingskapazität.  ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine hohe bzw. noch leicht gesteigerte Leistungsfähigkeit im Bereich der Ausdauer, jedoch eine nicht in gleicher Weise ausgebildete Kraft. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine hohe Trainingskapazität. Allerdings bei nun hoch instabiler Aktivierungsfähigkeit, die zu unwirtschaftlichem Ausdauertraining führt. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine sinkende Leistungsfähigkeit im Bereich der Ausdauer, allerdings bei einer aktuell gut trainierten Kraft. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine geringe Trainingskapazität. Zudem ist Ihre Aktivierungsfähigkeit nun instabil, weswegen der Nutzeffekt gering bleibt. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine hohe bzw. noch leicht gesteigerte Leistungsfähigkeit im Bereich der Ausdauer, allerdings bei einer aktuell ungenügend trainierten Kraft. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie im umfassenden Ausdauer-Kraft-Training-eine hohe Trainingskapazität, während das Ausdauertraining gut machbar ist. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine mäßig bzw. leicht sinkende Leistungsfähigkeit im Bereich der Ausdauer, allerdings bei einer aktuell kaum ausreichend vorhandenen Kraft. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie im umfassenden Ausdauer-Kraft-Training eine niedrigere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine hohe bzw. noch deutlich gesteigerte Leistungsfähigkeit im Bereich der Kraft, allerdings nicht in gleicher Weise ausgebildete Ausdauer. Vielleicht haben Sie in der letzten Zeit kraftbetont trainiert, jedenfalls zeigen Sie sowohl bei kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine mäßig bzw. deutlich sinkende Leistungsfähigkeit im Bereich der Kraft, die von einer nicht ausreichend ausgebildeten Ausdauer abhängt. Vielleicht haben Sie in der letzten Zeit nur kraftbetont trainiert und vernachlässigten das Ausdauertraining. Jedenfalls zeigen Sie sowohl bei kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine geringere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine noch hohe Leistungsfähigkeit im Bereich der Kraft, allerdings bei fehlender Ausdauer und geringer Aktivierungsfähigkeit. Vielleicht haben Sie in der letzten Zeit kraftbetont trainiert, gleichwohl zeigen Sie im umfassenden Ausdauer-Kraft-Training eine hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine deutlich gesteigerte Leistungsfähigkeit im Bereich der Kraft, allerdings fehlt koordinative Ausdauer und die Aktivierungsbereitschaft ist derzeit gering. Vielleicht haben Sie in der letzten Zeit kraftbetont trainiert, gleichwohl zeigen Sie im umfassenden Ausdauer-Kraft-Training eine geringere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine noch reichlich nutzbare Leistungsfähigkeit im Bereich der Kraft, allerdings bei deutlich sinkender Ausdauer und hoch instabiler Aktivierungsfähigkeit. Vielleicht haben Sie in der letzten Zeit übertrainiert, haben jedenfalls weitgehend vergessen ausdauerorientiert zu trainieren, gleichwohl zeigen Sie im umfassenden Ausdauer-Kraft-Training eine sehr hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine leicht bzw. deutlich nutzbare Leistungsfähigkeit im Bereich der Kraft, allerdings bei deutlich sinkender Ausdauer und hoch instabiler Aktivierungsfähigkeit. Vielleicht haben Sie in der letzten Zeit übertrainiert, und vergessen ausdauerorientiert zu trainieren. Jedenfalls zeigen Sie im umfassenden Ausdauer-Kraft-Training eine deutlich geringere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusGleich_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Probetraining nach unserem Modell. Obwohl für diesen Test die Zeit sehr kurz vor dem Test lag, also hinreichend ausgeglichen, liegt ein leicht sinkendes Anforderungsprofil vor, d.h. Störungsfreiheit ist gewährleistet. Die Art der Veränderungen lassen auf kein spezielles Training bzw. eine einseitige Pathologie schließen. Es ist ein Test mit der Fragestellung, ob Sie nach dieser Testmethode auf geeignete Weise Ihre Leistungsfähigkeit erfassen können. Der Übergang zum Schlusssatz entspricht Einleitung für nachfolgende Testanalysen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die lokalisierte Zeichenfolge für diesen Schlusstext ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die lokalisierte Zeichenfolge für diesen Schlusstext ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die lokalisierte Zeichenfolge für diesen Schlusstext ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine deutlich bzw. immerhin eine noch mäßig nutzbare Leistungsfähigkeit auf. Bei nur leicht nachlassender Ausdauer, die in geringerem Umfang temporär bzw. anhaltend nervale Instabilität entwickelt, zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine doch noch deutlich beachtenswerte Trainingskapazität. Es gilt dringend, die nervale Instabilität zu entwickeln und im Leistungsniveau zu stabilisieren. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine kaum nutzbare bzw. geringe Leistungsfähigkeit auf. Bei einer allenfalls noch mäßig nutzbaren Ausdauer und nur leicht nachlassender Aktivierungsbereitschaft, die allerdings ohne Leistungsinstabilität bleibt, zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassend Ausdauer-Kraft-Training -eine deutlich niedrige Trainingskapazität. Die Aktivierungsfähigkeit ist weiter auszuprägen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine kaum nutzbare bzw. geringe Leistungsfähigkeit auf. Bei einer allenfalls noch mäßig nutzbaren Ausdauer und nur leicht nachlassender Aktivierungsbereitschaft, die allerdings ohne Leistungsinstabilität bleibt, zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassend Ausdauer-Kraft-Training -eine niedrige Trainingskapazität, die möglicherweise durch die nachlassende Ausdauer weiter sinken wird. Die Aktivierungsfähigkeit ist mit gezielter Ausprägung wieder zu gewinnen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine deutlich bzw. immerhin eine noch mäßig nutzbare Leistungsfähigkeit auf. Bei einer leicht nachlassenden Ausdauer, somit nachlassender Kraft und aufgenommener nervaler Instabilität zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine gewisse Trainingskapazität. Es gilt dringend, die nervale Instabilität zu entwickeln und im  Leistungsniveau zu stabilisieren. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine kaum nutzbare bzw. geringe Leistungsfähigkeit auf. Bei einer allenfalls noch mäßig nutzbaren Ausdauer, somit fallender Kraft und aufgenommener nervaler Instabilität zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine niedrige Trainingskapazität, die möglicherweise durch die nachlassende Ausdauer weiter sinken wird. Es gilt dringend, die nervale Instabilität zu entwickeln und im Leistungsniveau zu stabilisieren. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine mäßig bzw. sehr begrenzt nutzbare Leistungsfähigkeit auf. Bei nachlassender Aktivierungsbereitschaft zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine deutlich niedrige Trainingskapazität, die bei Leistungsdruck immer wieder durch Instabilität gefährdet wird. Die nervale Aktivierungsbereitschaft ist spürbar gefallen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine kaum nutzbare bzw. geringe Leistungsfähigkeit auf. Bei nachlassender Aktivierungsbereitschaft zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine sehr niedrige Trainingskapazität, die bei Leistungsdruck immer wieder durch Instabilität gefährdet wird. Die nervale Aktivierungsbereitschaft ist wieder anzuheben. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine noch reichlich bzw. nur mäßig abnehmende nutzbare Leistungsfähigkeit auf. Allerdings ist zu beachten, dass mit der sinkenden Ausdauer zugleich die Kraft negativ beeinflusst wird. Vielleicht haben Sie in der letzten Zeit eher zu wenig Ausdauer entwickelt, jedenfalls zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine niedrigere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine geradeso noch reichlich bzw. nur mäßig abnehmende nutzbare Leistungsfähigkeit auf. Allerdings ist zu beachten, dass ebenso auch die Kraft negativ beeinflusst wird. Gleichwohl zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training - noch eine hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusMinus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand zwischen gut und maximal auf. Sie zeigen zahlreiche günstige Parameter verschiedener Gradationsmöglichkeiten bzw. unterschiedlicher Leistungszustände. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand von mindestens unzureichend bis leicht eingeschränkt &quot;&quot;.auf. Sie zeigen bei der Mehrheit der Belastungserfordernisse eine niedrigere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand zwischen gut und maximal auf. Sie zeigen zahlreiche günstige Parameter verschiedener Gradationsmöglichkeiten bzw. unterschiedlicher Leistungszustände. Die sehr hohe Aktivierungsbereitschaft kann mitunter ihrerseits instabil werden. Stabilisieren Sie die motorische Aktivierung durch zusätzliche Aktivierungserfordernisse. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand von mindestens unzureichend bis leicht eingeschränkt &quot;&quot;.auf. Sie zeigen bei der Mehrheit der Belastungserfordernisse eine hohe Trainingskapazität. Die sehr hohe Aktivierungsbereitschaft kann mitunter ihrerseits instabil werden. Stabilisieren Sie die motorische Aktivierung durch zusätzliche Aktivierungserfordernisse. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine hohe bzw. leicht gesteigerte Leistungsfähigkeit und Aktivierungsbereitschaft mit einer reichlich nutzbaren Leistungsfähigkeit auf. Allerdings ist zu beachten, dass mit der sinkenden Ausdauer zugleich die Kraft negativ beeinflusst wird. Vielleicht haben Sie in der letzten Zeit eher zu wenig Ausdauer entwickelt, jedenfalls zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training -eine sehr hohe Trainingskapazität, die bei Leistungsdruck möglicherweise nachlässt. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine leicht eingeschränkte, aber noch ausreichend nutzbare Leistungsfähigkeit und Aktivierungsbereitschaft auf. Allerdings ist zu beachten, dass mit der mäßig bzw. deutlich sinkenden Ausdauer zugleich die Kraft negativ beeinflusst wird. Vielleicht haben Sie in der letzten Zeit eher zu wenig Ausdauer entwickelt, jedenfalls zeigen Sie eine hohe Trainingskapazität bei Kraftbelastungen und zudem im umfassenden Ausdauer-Kraft-Training, nicht aber bei ausdauerbetonten Belastungen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitGleich_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine hohe bzw. leicht gesteigerte Leistungsfähigkeit im Bereich der Ausdauer, jedoch eine nicht in gleicher Weise ausgebildete Kraft. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine hohe Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine mäßig bzw. spürbar sinkende Leistungsfähigkeit im Bereich der Ausdauer, die von einer nicht in gleicher Weise ausgebildeten Kraft abhängt. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine geringere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt besitzt aktuell eine hohe bzw. leicht gesteigerte Leistungsfähigkeit im Bereich der Ausdauer, jedoch eine nicht in gleicher Weise ausgebildete Kraft. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine hohe Trainingskapazität. Allerdings bei nun hoch instabiler Aktivierungsfähigkeit, die zu unwirtschaftlichem Ausdauertraining führt. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist aktuell eine mäßig bzw. spürbar sinkende Leistungsfähigkeit im Bereich der Ausdauer, allerdings mit einer Aktivierungsfähigkeit, die zu weniger wirtschaftlichem Ausdauertraining führt. Vielleicht haben Sie in der letzten Zeit Ausdauertraining betrieben, jedenfalls zeigen Sie sowohl bei ausdauerbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training eine geringe Trainingskapazität. Zudem ist Ihre Aktivierungsfähigkeit nun weniger stabil. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine nun mäßig bzw. noch spürbar sinkende Leistungsfähigkeit im Bereich der Ausdauer auf, allerdings ist Ihre Kraft gut im umfassenden Ausdauer-Kraft-Training einsetzbar. Sie zeigen eine hohe Trainingskapazität bei kraftbetonten Belastungen, jedoch eine deutlich niedrigere im umfassenden Ausdauer-Kraft-Training. Hinzu kommt eine nach wie vor hohe Aktivierungsfähigkeit, die als Robustheit in der Motorik erscheint. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine nunmehr eher mäßig nutzbare Leistungsfähigkeit im Bereich der Ausdauer, zugleich allerdings eine gute Kraft im umfassenden Ausdauer-Kraft-Training einsetzbare Leistungsfähigkeit auf. Sie zeigen eine hohe Trainingskapazität bei kraftbetonten Belastungen, jedoch bei nachlassender Ausdauer ist derzeit auch die verstärkt Kraftentwicklung negativ beeinflusst. Die Aktivierungsfähigkeit ist weiterhin als robust anzusprechen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitMinus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand von maximal leicht eingeschränkt bis zumindest ausreichend auf. Während sowohl Ihre Spannungsfähigkeit wie Aktivierungsfähigkeit zumindest ausreichend sind, besteht ein mäßig bzw. zumindest leicht sinkender Leistungszustand in der Ausdauer, woraus derzeit auch die Kraft negativ beeinflusst wird. Vielleicht haben Sie in der letzten Zeit kraftbetonten Ausdauerstörungen die Bearbeitung der Ausdauer verweigert, jedenfalls zeigen Sie sowohl bei ausdaueroder kraftbetonten Belastungen als auch im umfassenden Ausdauer-Kraft-Training - nur eine geringere Trainingskapazität. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand von maximal leicht eingeschränkt bis zumindest ausreichend auf. Während sowohl Ihre Spannungsfähigkeit wie Aktivierungsfähigkeit zumindest ausreichend sind, besteht ein mäßig bzw. zumindest leicht sinkender Leistungszustand in der Ausdauer. Allerdings wird bislang durch die Kraft kompensiert - jedoch trainieren Sie in den ausdauerbetonten Belastungen und im umfassenden Ausdauer-Kraft-Training derzeit bei nur einer geringeren Trainingskapazität. Das kann möglicherweise schlimme gesundheitliche Folgen haben, Sie sollten Ihr Ausdauerprobleme angehen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitGleich_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand zwischen gut und maximal auf. Sie zeigen zahlreiche günstige Parameter verschiedener Gradationsmöglichkeiten bzw. unterschiedlicher Leistungszustände. Die sehr hohe Aktivierungsbereitschaft kann mitunter ihrerseits instabil werden. Stabilisieren Sie die motorische Aktivierung durch zusätzliche Aktivierungserfordernisse. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist einen kombinierten Leistungszustand von maximal leicht eingeschränkt bis zumindest leicht eingeschränkt auf. Sie zeigen zahlreiche nur mäßig problematische Parameter verschiedener Gradationsmöglichkeiten bzw. unterschiedlicher Leistungszustände. Dennoch geht die sehr hohe Aktivierungsbereitschaft infolge der instabilen nervalen Verhältnisse der Motorik verloren. Die Motorik gerät aufgrund der gesteigerten hohen Regelprozesse je nach Dosis unter Belastung aus dem Takt. Stabilisieren Sie die motorische Aktivierung durch zusätzliche Aktivierungserfordernisse. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitMinus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr getestetes Trainingsprodukt weist eine nun mäßig bzw. noch spürbar sinkende Leistungsfähigkeit im Bereich der Ausdauer auf, ohne dass Ihre Kraft dadurch gleich im umfassenden Ausdauer-Kraft-Training beeinträchtigt wird. Sie zeigen eine hohe Trainingskapazität bei kraftbetonten Belastungen, jedoch bei nachlassender Ausdauer spürbar geringere Kraftentwicklung in Ausdauer-Kraft-Belastungen. Die Aktivierungsfähigkeit ist weiterhin als robust anzusprechen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätÜber75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihr getestetes Trainingsprodukt weist eine nunmehr eher mäßig nutzbare Leistungsfähigkeit im Bereich der Ausdauer, zugleich allerdings eine gute Kraft im umfassenden Ausdauer-Kraft-Training einsetzbare Leistungsfähigkeit auf. Sie zeigen eine hohe Trainingskapazität bei kraftbetonten Belastungen, jedoch bei nachlassender Ausdauer ist derzeit auch die verstärkt Kraftentwicklung negativ beeinflusst. Die Aktivierungsfähigkeit ist weiterhin als robust anzusprechen. ab.
        /// </summary>
        public static string ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75 {
            get {
                return ResourceManager.GetString("ProfessorText_Dosis_Schluß_MuskelstatusPlus_SpannungsfähigkeitPlus_AktivierungsfähigkeitPlus_TrainingskapazitätUnter75", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge &quot;Sie haben zum Erste Mal mit Hilfe des MAT getestet.&quot; &quot;Dies ist  richtungsweisend!&quot;&quot; ab.
        /// </summary>
        public static string ProfessorText_Kompaß_Einleitung_FirstTest {
            get {
                return ResourceManager.GetString("ProfessorText_Kompaß_Einleitung_FirstTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr letzter Test war mehr als 4 Monate her.&lt;/br&gt;Messen Sie, bevor Sie - wenn möglich - Ihren Trainingszeitplan fest legen.&lt;br/&gt;Die Dosisaussage wird auf Ihrer vergangenen Mess-Leistungsfeststellung bzw. unserem standardisierten Leistungs- bzw. physiologischen Profil basieren. ab.
        /// </summary>
        public static string ProfessorText_Kompaß_Einleitung_LetzterTestVierMonateHer {
            get {
                return ResourceManager.GetString("ProfessorText_Kompaß_Einleitung_LetzterTestVierMonateHer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihre Anteilsverteilung ist gleich geblieben - Sie haben sie deutlich optimiert. ab.
        /// </summary>
        public static string ProfessorText_Kompaß_Einleitung_VerteilungGleich {
            get {
                return ResourceManager.GetString("ProfessorText_Kompaß_Einleitung_VerteilungGleich", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Lokalisierte Zeichenfolge Ihre Anteilsverteilung scheint sich verändert zu haben. Dies geht ggf. zu Lasten Ihrer Leistungssicherheit. Wir überprüfen in unserer Testauswertung spezielle Auffälligkeiten Ihrer Anteilsverteilung. ab.
        /// </summary>
        public static string ProfessorText_Kompaß_Einleitung_VerteilungVerändert {
            get {
                return ResourceManager.GetString("ProfessorText_Kompaß_Einleitung_VerteilungVerändert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr Anteil von x % lag im gewünschten Bereich. Der fehlende x % Ausdaueranteil fehlt, um den Zielzustand zu erreichen. Sie müssen zusätzlich Ausdaueranteil aufbauen, um den Zielzustand zu erreichen.  (Umfang nach MAT. ab.
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer25Bis50 {
            get {
                return ResourceManager.GetString("ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer25Bis50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ruft die Zeichenfolge Ihr Anteil von x % lag im gewünschten Bereich. Der fehlende x % Ausdaueranteil an Ihrer Belastung müssen Sie zusätzlich entwickeln, um den Zielzustand zu erreichen. . ab.
        /// </summary>
        public static string ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer50Bis75 {
            get {
                return ResourceManager.GetString("ProfessorText_Kompaß_Hauptteil_AltOderNeu_Ausdauer50Bis75", resourceCulture);
            }
        }
    }
}
