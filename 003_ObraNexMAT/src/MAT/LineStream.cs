/*
 * Holds a training plan as an array of day slots, each a DialogOptions entry holding training
 * sessions, and loads and saves it through the training data provider. The header values (ID,
 * owner, name, description) live in a TrainingsPlanTab that the properties read from and write to.
 * The day array is kept separately: initFromDB rebuilds it from plan list rows, and saveToDB turns
 * it back into rows. Days can be addressed by index, by weekday relative to startDatum, or by
 * calendar date. MergeAt, the Remove passes and the copy constructor call UpdateSummary to refresh
 * the cached angle, total and distributions from an aggregate of all days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace MAT {
    public class LineStream : TrainingBaseDataModel {
        /// <summary>
        /// Backing record for the header properties. While it is non-null, the property getters
        /// overwrite the matching private fields from it, so it is the source of truth over those
        /// fields.
        /// </summary>
        private TrainingsPlanTab planTab = new TrainingsPlanTab();
        private Guid id;
        private Guid ownerID = Guid.Empty;
        private string name = "";
        private string beschreibung = "";
        /// <summary>
        /// Day slots; a null slot means no entry for that day. AddToTag creates entries lazily, and
        /// initFromDB nulls out entries without enough sessions.
        /// </summary>
        private DialogOptions[] tage;
        private int tageAnzahl = OutlineSettings.SelectWindow(112673);
        /// <summary>
        /// Last value computed by the RebuildCommand getter; it is recomputed on every read.
        /// </summary>
        private int queryDisposed;
        /// <summary>
        /// winkel, summeWE, verteilung and katVerteilung are copies taken from the aggregate in
        /// UpdateSummary; their setters let callers overwrite them independently of the days.
        /// </summary>
        private double winkel;
        private double summeWE;
        private DirectoryService verteilung;
        private LineToken katVerteilung;
        private bool filterAvailable;
        private TEMCacheModel temCache;
        private DayOfWeek startTag = (DayOfWeek)OutlineSettings.SelectWindow(112677);
        /// <summary>
        /// Anchor for the date and weekday overloads. It is DateTime.Now by default, so it carries
        /// a time of day that affects date differences.
        /// </summary>
        private DateTime startDatum = DateTime.Now;

        /// <summary>
        /// Calling InitTage before the ID setter matters only for the array; the ID setter also
        /// writes the new Guid into the fresh planTab.
        /// </summary>
        public LineStream() {
            InitTage();
            ID = Guid.NewGuid();
        }

        /// <summary>
        /// Tries to load the plan with the given ID. If loading reports failure, the day array is
        /// reset to empty and the ID is still assigned, so the object can later be saved under that
        /// ID.
        /// </summary>
        public LineStream(TrainingCommonDataModel queryHandle, ModelFactory colorToken, Guid containerSet) {
            this.planTab = new TrainingsPlanTab();
            this.ownerID = Guid.Empty;
            name = "";
            beschreibung = "";
            tageAnzahl = OutlineSettings.SelectWindow(112681);
            startTag = (DayOfWeek)OutlineSettings.SelectWindow(112685);
            startDatum = DateTime.Now;
            CommonDataModel = queryHandle;
            MFactory = colorToken;
            // initFromDB may replace planTab with the loaded record or with a new one carrying
            // containerSet as its ID.
            if (!initFromDB(containerSet)) {
                InitTage();
                ID = containerSet;
            }
        }

        /// <summary>
        /// Copy constructor. The ID comes from the source, but OwnerID comes from containerSet, so
        /// copying without an owner argument writes the default Guid as owner. A null source only
        /// yields an empty plan.
        /// </summary>
        public LineStream(LineStream queryHandle, bool colorToken, Guid containerSet = default) {
            this.planTab = new TrainingsPlanTab();
            this.ownerID = Guid.Empty;
            name = "";
            beschreibung = "";
            tageAnzahl = OutlineSettings.SelectWindow(112689);
            startTag = (DayOfWeek)OutlineSettings.SelectWindow(112693);
            startDatum = DateTime.Now;

            if (queryHandle == null) {
                // Only the null-source path raises the day count to a configured minimum before
                // allocating.
                if (tageAnzahl < OutlineSettings.SelectWindow(112697)) {
                    tageAnzahl = OutlineSettings.SelectWindow(112701);
                }

                InitTage();
                return;
            }

            this.planTab = new TrainingsPlanTab();

            // These go through the property setters, so the new planTab receives the same ID, name
            // and description as the source.
            ID = queryHandle.ID;
            OwnerID = containerSet;

            Name = queryHandle.Name;
            Beschreibung = queryHandle.Beschreibung;

            tageAnzahl = queryHandle.TageAnzahl;

            // The StartTag getter recomputes the weekday from startDatum, so this assignment is
            // only kept until the next read.
            startTag = queryHandle.StartTag;
            startDatum = queryHandle.StartDatum;

            filterAvailable = queryHandle.ListDisk;

            // InitTage runs after tageAnzahl is copied, so the array matches the source length
            // unless InitTage raises it to its minimum.
            InitTage();

            for (int a = OutlineSettings.SelectWindow(112705); a < queryHandle.Tage.Length; a += OutlineSettings.SelectWindow(112713)) {
                if (queryHandle.Tage[a] != null) {
                    if (colorToken) {
                        // When the flag is set, each day gets its own copy through Copy.
                        // Otherwise the same day objects are shared between both plans, and
                        // changes show up in both.
                        tage[a] = queryHandle.Tage[a].Copy(OutlineSettings.SelectWindow(112709) != 0);
                    } else {
                        tage[a] = queryHandle.Tage[a];
                    }
                }
            }

            // The cached summary fields are only refreshed here and by the other mutators that
            // call UpdateSummary. Direct writes through the add methods leave them stale.
            UpdateSummary();
        }

        /// <summary>
        /// Allocates a fresh, empty day array and discards any existing days. A count at or below
        /// the configured threshold is replaced by a configured default before allocation.
        /// </summary>
        public void InitTage() {
            if (tageAnzahl <= OutlineSettings.SelectWindow(112161)) {
                tageAnzahl = OutlineSettings.SelectWindow(112165);
            }
            tage = new DialogOptions[tageAnzahl];
        }

        public TrainingsPlanTab PlanTab {
            get { return planTab; }
            set { planTab = value; }
        }

        /// <summary>
        /// ID, OwnerID, Name and Beschreibung share one pattern: reading refreshes the field from
        /// planTab, and writing updates both. With planTab null, only the field is used.
        /// </summary>
        public Guid ID {
            get {
                if (planTab != null)
                    id = planTab.ID;
                return id;
            }
            set {
                id = value;
                if (planTab != null)
                    planTab.ID = id;
            }
        }
        public Guid OwnerID {
            get {
                if (planTab != null)
                    ownerID = planTab.OwnerID;
                return ownerID;
            }
            set {
                ownerID = value;
                if (planTab != null)
                    planTab.OwnerID = ownerID;
            }
        }
        public string Name {
            get {
                if (planTab != null)
                    name = planTab.Name;
                return name;
            }
            set {
                name = value;
                if (planTab != null)
                    planTab.Name = name;
            }
        }
        public string Beschreibung {
            get {
                if (planTab != null)
                    beschreibung = planTab.Beschreibung;
                return beschreibung;
            }
            set {
                beschreibung = value;
                if (planTab != null)
                    planTab.Beschreibung = beschreibung;
            }
        }
        /// <summary>
        /// Resizing keeps the existing day entries up to the smaller of the old and new lengths.
        /// Entries past the new length are dropped, and growing adds null slots. A value at or
        /// below the threshold is replaced by a configured default.
        /// </summary>
        public int TageAnzahl {
            get { return tageAnzahl; }
            set {
                if (value <= OutlineSettings.SelectWindow(112169)) {
                    tageAnzahl = OutlineSettings.SelectWindow(112173);
                } else {
                    tageAnzahl = value;
                }

                if (tage == null) {
                    tage = new DialogOptions[tageAnzahl];
                } else {
                    DialogOptions[] tempOpts = new DialogOptions[tageAnzahl];
                    int currentOptsLen = tage.Length;
                    if (currentOptsLen > tageAnzahl) {
                        currentOptsLen = tageAnzahl;
                    }
                    for (int a = OutlineSettings.SelectWindow(112177); a < currentOptsLen; a += OutlineSettings.SelectWindow(112181)) {
                        tempOpts[a] = tage[a];
                    }
                    tage = tempOpts;
                }
            }
        }
        /// <summary>
        /// Returns the live array, not a copy; writes through it bypass UpdateSummary and the
        /// bounds checks of SetTag and AddToTag.
        /// </summary>
        public DialogOptions[] Tage {
            get { return tage; }
        }
        /// <summary>
        /// Always derived from startDatum, so changing StartDatum changes StartTag.
        /// </summary>
        public DayOfWeek StartTag {
            get {
                startTag = startDatum.DayOfWeek;
                return startTag;
            }
        }
        public DateTime StartDatum {
            get { return startDatum; }
            set {
                startDatum = value;
            }
        }
        /// <summary>
        /// Counts the days whose SummeWE exceeds a configured threshold and caches the count in
        /// queryDisposed. A null or too-short array gives a configured value instead.
        /// </summary>
        public int RebuildCommand {
            get {
                if (tage == null || tage.Length < OutlineSettings.SelectWindow(112185)) {
                    queryDisposed = OutlineSettings.SelectWindow(112189);
                } else {
                    int results = OutlineSettings.SelectWindow(112193);
                    foreach (DialogOptions p in tage) {
                        if (p != null) {
                            if (p.SummeWE > OutlineSettings.UncheckContext(112201)) {
                                results += OutlineSettings.SelectWindow(112209);
                            }
                        }
                    }
                    queryDisposed = results;
                }
                return queryDisposed;
            }
        }
        public double Winkel {
            get { return winkel; }
            set { winkel = value; }
        }

        public double SummeWE {
            get { return summeWE; }
            set { summeWE = value; }
        }
        public DirectoryService Verteilung {
            get { return verteilung; }
            set { verteilung = value; }
        }
        public LineToken KatVerteilung {
            get { return katVerteilung; }
            set { katVerteilung = value; }
        }

        public bool ListDisk {
            get { return filterAvailable; }
            set { filterAvailable = value; }
        }
        public TEMCacheModel TEMCache {
            get { return temCache; }
            set { temCache = value; }
        }

        /// <summary>
        /// Replaces the whole entry at the index, unlike AddToTag, which merges into it.
        /// Out-of-range indexes and a missing array return the failure flag without writing.
        /// </summary>
        public bool SetTag(int tag, DialogOptions option) {
            if (tage == null || tag < OutlineSettings.SelectWindow(112217) ||
                tage.Length <= tag
            ) { return OutlineSettings.SelectWindow(112221) != 0; }

            tage[tag] = option;
            return OutlineSettings.SelectWindow(112225) != 0;
        }

        public bool SetTag(DayOfWeek wochentag, DialogOptions option) {
            if (tage == null) { return OutlineSettings.SelectWindow(112229) != 0; }
            // Maps the weekday to a slot relative to the day index of startDatum. Because the
            // result is a remainder, a weekday can only address slots below the modulus, never
            // later repeats of that weekday.
            int num = ((int)wochentag + OutlineSettings.SelectWindow(112233) - ModelTools.getDayIndex(startDatum)) %
                      OutlineSettings.SelectWindow(112237);

            if (num < OutlineSettings.SelectWindow(112241) || tage.Length <= num)
                return OutlineSettings.SelectWindow(112245) != 0;

            tage[num] = option;
            return OutlineSettings.SelectWindow(112249) != 0;
        }

        public bool SetTag(DateTime datum, DialogOptions option) {
            if (tage == null) { return OutlineSettings.SelectWindow(112253) != 0; }
            // TimeSpan.Days counts whole days and truncates toward zero. A datum 3 days and 5
            // hours after startDatum gives 3, and a datum 10 hours before startDatum gives 0
            // rather than a negative value.
            int num = (datum - startDatum).Days;
            if (num < OutlineSettings.SelectWindow(112257) || tage.Length <= num)
                return OutlineSettings.SelectWindow(112261) != 0;

            tage[num] = option;
            return OutlineSettings.SelectWindow(112265) != 0;
        }

        /// <summary>
        /// Each AddToTag overload resolves the slot the same way as the matching SetTag, creates an
        /// empty entry when the slot is null, and adds to it, so existing sessions in that day are
        /// kept.
        /// </summary>
        public bool AddToTag(int tag, TrainingEinheitModel te) {
            if (tage == null || tag < OutlineSettings.SelectWindow(112269) ||
                tage.Length <= tag
            ) { return OutlineSettings.SelectWindow(112273) != 0; }

            if (tage[tag] == null)
                tage[tag] = new DialogOptions();

            tage[tag].Add(te);
            return OutlineSettings.SelectWindow(112277) != 0;
        }

        public bool AddToTag(int tag, DialogOptions option) {
            if (tage == null || tag < OutlineSettings.SelectWindow(112281) ||
                tage.Length <= tag
            ) { return OutlineSettings.SelectWindow(112285) != 0; }

            if (tage[tag] == null)
                tage[tag] = new DialogOptions();

            tage[tag].Add(option);
            return OutlineSettings.SelectWindow(112289) != 0;
        }

        public bool AddToTag(DayOfWeek wochentag, TrainingEinheitModel te) {
            if (tage == null) { return OutlineSettings.SelectWindow(112293) != 0; }
            int num = ((int)wochentag + OutlineSettings.SelectWindow(112297) - ModelTools.getDayIndex(startDatum)) %
                      OutlineSettings.SelectWindow(112301);

            if (num < OutlineSettings.SelectWindow(112305) || tage.Length <= num)
                return OutlineSettings.SelectWindow(112309) != 0;

            if (tage[num] == null)
                tage[num] = new DialogOptions();

            tage[num].Add(te);
            return OutlineSettings.SelectWindow(112313) != 0;
        }

        public bool AddToTag(DayOfWeek wochentag, DialogOptions option) {
            if (tage == null) { return OutlineSettings.SelectWindow(112317) != 0; }
            int num = ((int)wochentag + OutlineSettings.SelectWindow(112321) - ModelTools.getDayIndex(startDatum)) %
                      OutlineSettings.SelectWindow(112325);

            if (num < OutlineSettings.SelectWindow(112329) || tage.Length <= num)
                return OutlineSettings.SelectWindow(112333) != 0;

            if (tage[num] == null)
                tage[num] = new DialogOptions();

            tage[num].Add(option);
            return OutlineSettings.SelectWindow(112337) != 0;
        }

        public bool AddToTag(DateTime datum, TrainingEinheitModel te) {
            if (tage == null) { return OutlineSettings.SelectWindow(112341) != 0; }
            int num = (datum - startDatum).Days;
            if (num < OutlineSettings.SelectWindow(112345) || tage.Length <= num)
                return OutlineSettings.SelectWindow(112349) != 0;

            if (tage[num] == null)
                tage[num] = new DialogOptions();

            tage[num].Add(te);
            return OutlineSettings.SelectWindow(112353) != 0;
        }

        public bool AddToTag(DateTime datum, DialogOptions option) {
            if (tage == null) { return OutlineSettings.SelectWindow(112357) != 0; }
            int num = (datum - startDatum).Days;
            if (num < OutlineSettings.SelectWindow(112361) || tage.Length <= num)
                return OutlineSettings.SelectWindow(112365) != 0;

            if (tage[num] == null)
                tage[num] = new DialogOptions();

            tage[num].Add(option);
            return OutlineSettings.SelectWindow(112369) != 0;
        }

        /// <summary>
        /// Returns the stored entry itself, so changes to it show up in the plan. A missing array
        /// or an out-of-range index gives null, just like an empty slot.
        /// </summary>
        public DialogOptions GetTag(int tag) {
            if (tage == null || tag < OutlineSettings.SelectWindow(112373) ||
                tage.Length <= tag
            ) { return null; }

            return tage[tag];
        }

        /// <summary>
        /// Returns the day's own Einheiten list rather than a copy. It returns null when the day
        /// has no entry.
        /// </summary>
        public List<TrainingEinheitModel> GetEinheiten(int tag) {
            DialogOptions tOptions = GetTag(tag);

            if (tOptions != null)
                return tOptions.Einheiten;

            return null;
        }

        public DialogOptions GetTag(DayOfWeek wochentag) {
            if (tage == null) { return null; }
            int num = ((int)wochentag +
                       OutlineSettings.SelectWindow(112377) -
                       ModelTools.getDayIndex(startDatum)) %
                      OutlineSettings.SelectWindow(112381);

            if (num < OutlineSettings.SelectWindow(112385) || tage.Length <= num) {
                return null;
            }

            return tage[num];
        }

        public DialogOptions GetTag(DateTime datum) {
            if (tage == null) { return null; }
            int num = (datum - startDatum).Days;
            if (num < OutlineSettings.SelectWindow(112389) || tage.Length <= num) {
                return null;
            }

            return tage[num];
        }

        /// <summary>
        /// Merges another plan's days into this one, shifted by colorToken slots. The end index is
        /// capped at this plan's length. For example, with 14 own slots, a 10-day source and offset
        /// 7, the end is 17, capped to 14, so source days from index 7 on are not merged.
        /// </summary>
        public void MergeAt(LineStream queryHandle, int colorToken) {
            if (queryHandle == null || queryHandle.Tage == null || tage == null)
                return;

            // An offset below the configured lower bound is replaced before it is used both as the
            // loop start and as the shift.
            if (colorToken < OutlineSettings.SelectWindow(112393)) {
                colorToken = OutlineSettings.SelectWindow(112397);
            }

            int a = colorToken;

            if (a < OutlineSettings.SelectWindow(112401)) {
                a = OutlineSettings.SelectWindow(112405);
            }

            int b = queryHandle.Tage.Length + colorToken;

            if (b > tage.Length) {
                b = tage.Length;
            }

            for (int c = a; c < b; c += OutlineSettings.SelectWindow(112409)) {
                // The source index counts from the offset, so target slot c receives source day c
                // minus the offset. It is merged with Add, so existing sessions in
                // the target slot are kept.
                int source = c - colorToken;
                if (source >= 0 && queryHandle.Tage[source] != null) {
                    if (tage[c] == null) {
                        tage[c] = new DialogOptions();
                    }

                    tage[c].Add(queryHandle.Tage[source]);
                }
            }

            UpdateSummary();
        }

        /// <summary>
        /// Derives the merge offset from the distance between the two start dates, taken as a
        /// remainder, so the days line up by position in the repeating block.
        /// </summary>
        public void MergeWeekAligned(LineStream queryHandle) {
            if (queryHandle == null || queryHandle.Tage == null || tage == null)
                return;

            int a = (queryHandle.StartDatum - startDatum).Days %
                    OutlineSettings.SelectWindow(112413);

            // In C#, % keeps the sign of the left operand, so a source that starts before this
            // plan gives a negative remainder. This check adds to such values before they are used
            // as an offset.
            if (a < OutlineSettings.SelectWindow(112417)) {
                a += OutlineSettings.SelectWindow(112421);
            }

            MergeAt(queryHandle, a);
        }

        /// <summary>
        /// Returns the first day whose entry matches the session, or the fallback constant when
        /// none does. The match test itself belongs to Contains.
        /// </summary>
        public int IndexOfEinheit(TrainingEinheitModel queryHandle) {
            if (tage == null || tage.Length < OutlineSettings.SelectWindow(112425) ||
                queryHandle == null
            )
                return OutlineSettings.SelectWindow(112429);

            for (int a = OutlineSettings.SelectWindow(112433); a < tage.Length; a += OutlineSettings.SelectWindow(112437)) {
                if (tage[a] != null) {
                    if (tage[a].Contains(queryHandle)) {
                        return a;
                    }
                }
            }

            return OutlineSettings.SelectWindow(112441);
        }
        /// <summary>
        /// Compares entries with ==, which for a class without an overloaded operator means the
        /// same instance. An equal but separate entry is not found.
        /// </summary>
        public int IndexOfTag(DialogOptions queryHandle) {
            if (tage == null || tage.Length < OutlineSettings.SelectWindow(112445) ||
                queryHandle == null
            )
                return OutlineSettings.SelectWindow(112449);

            for (int a = OutlineSettings.SelectWindow(112453); a < tage.Length; a += OutlineSettings.SelectWindow(112457)) {
                if (tage[a] != null && tage[a] == queryHandle) {
                    return a;
                }
            }

            return OutlineSettings.SelectWindow(112461);
        }

        /// <summary>
        /// Computes one aggregate over all days and copies its angle, total and distributions into
        /// the cached fields; katVerteilung is wrapped in a new LineToken each time.
        /// </summary>
        public void UpdateSummary() {
            DialogOptions a = AggregateTage();

            winkel = a.Winkel;
            summeWE = a.SummeWE;
            verteilung = a.Verteilung;
            katVerteilung = new LineToken(a.CalcKatVerteilung());
        }

        /// <summary>
        /// Adds every non-null day into a new DialogOptions and recalculates it. A null or empty
        /// array still returns a recalculated, empty aggregate.
        /// </summary>
        public DialogOptions AggregateTage() {
            DialogOptions results = new DialogOptions();
            if (tage != null)
                if (tage.Length != 0) {
                    foreach (DialogOptions p in tage) {
                        if (p != null) results.Add(p);
                    }
                }

            results.Recalculate(OutlineSettings.SelectWindow(112473) != 0);
            return results;
        }

        /// <summary>
        /// Takes each day's sessions through CopyEinheiten, whereas GetEinheitenBefore and
        /// GetEinheitenFrom add the items of the day's Einheiten list directly.
        /// </summary>
        public List<TrainingEinheitModel> GetAllEinheiten() {
            List<TrainingEinheitModel> tEinheiten = new List<TrainingEinheitModel>();

            if (tage != null)
                if (tage.Length != 0) {
                    foreach (DialogOptions p in tage) {
                        if (p != null) tEinheiten.AddRange(p.CopyEinheiten());
                    }
                }

            return tEinheiten;
        }

        /// <summary>
        /// Collects sessions of the days with index strictly below queryHandle; the day at
        /// queryHandle is excluded. With queryHandle 3, only days below 3 are included.
        /// </summary>
        public List<TrainingEinheitModel> GetEinheitenBefore(int queryHandle) {
            List<TrainingEinheitModel> tEinheiten = new List<TrainingEinheitModel>();

            if (tage == null || tage.Length < OutlineSettings.SelectWindow(112485) ||
                queryHandle < OutlineSettings.SelectWindow(112489)
            ) return tEinheiten;

            for (int intI = OutlineSettings.SelectWindow(112493);
                 intI < tage.Length;
                 intI += OutlineSettings.SelectWindow(112501)
            ) {
                if (intI < queryHandle && tage[intI] != null)
                    if (tage[intI].Einheiten != null)
                        if (tage[intI].Einheiten.Count >
                            OutlineSettings.SelectWindow(112497)
                        ) {
                            tEinheiten.AddRange(tage[intI].Einheiten);
                        }
            }

            return tEinheiten;
        }

        /// <summary>
        /// Collects sessions from queryHandle to the end, including that day. An index below the
        /// lower bound is raised to a configured start, and an index past the end gives an empty
        /// list.
        /// </summary>
        public List<TrainingEinheitModel> GetEinheitenFrom(int queryHandle) {
            List<TrainingEinheitModel> tEinheiten = new List<TrainingEinheitModel>();

            if (tage == null ||
                tage.Length < OutlineSettings.SelectWindow(112505)) {
                return tEinheiten;
            }

            if (queryHandle < OutlineSettings.SelectWindow(112509)) {
                queryHandle = OutlineSettings.SelectWindow(112513);
            }

            for (int intI = queryHandle; intI < tage.Length; intI += OutlineSettings.SelectWindow(112521)) {
                if (tage[intI] != null)
                    if (tage[intI].Einheiten != null)
                        if (tage[intI].Einheiten.Count >
                            OutlineSettings.SelectWindow(112517)
                        ) {
                            tEinheiten.AddRange(tage[intI].Einheiten);
                        }
            }

            return tEinheiten;
        }

        /// <summary>
        /// Applies RemoveBerechnet to each day from the index onward and then refreshes the cached
        /// summaries. Indexes out of range do nothing.
        /// </summary>
        public void UpdateTreeNode(int queryHandle) {
            if (tage == null) return;

            if (tage.Length <= queryHandle ||
                queryHandle < OutlineSettings.SelectWindow(112525)) return;

            DialogOptions tOptions = null;

            for (int a = queryHandle; a < tage.Length; a += OutlineSettings.SelectWindow(112529)) {
                tOptions = tage[a];
                if (tOptions != null) {
                    tOptions.RemoveBerechnet();
                }
            }

            UpdateSummary();
        }

        /// <summary>
        /// Counterpart of UpdateTreeNode: it applies RemoveNotBerechnet instead of RemoveBerechnet
        /// to each day from the index onward, then refreshes the summaries. Out-of-range indexes do
        /// nothing.
        /// </summary>
        public void FormatActivator(int queryHandle) {
            if (tage == null) return;

            if (tage.Length <= queryHandle ||
                queryHandle < OutlineSettings.SelectWindow(112533)) return;

            DialogOptions tOptions = null;

            for (int a = queryHandle; a < tage.Length; a += OutlineSettings.SelectWindow(112537)) {
                tOptions = tage[a];
                if (tOptions != null) {
                    tOptions.RemoveNotBerechnet();
                }
            }

            UpdateSummary();
        }

        /// <summary>
        /// Loads the header record and its plan list rows for the ID, then rebuilds the day array,
        /// with one slot per row's Tag index. An empty ID, a missing provider, a missing header, a
        /// missing session cache and an empty row list each return early with a configured flag.
        /// </summary>
        public override bool initFromDB(Guid id) {
            if (id == Guid.Empty) {
                return OutlineSettings.SelectWindow(112541) != 0;
            }

            // The database connection is set up lazily on first use.
            if (!DBSet) {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) {
                DataLoaded = OutlineSettings.SelectWindow(112545) != 0;
                return OutlineSettings.SelectWindow(112549) != 0;
            }

            planTab = DatabaseProvider.TrTDataProvider.getTrainingsPlanByID(id);

            // Runs before the null check; syncORMToModel itself returns without changes when
            // planTab is null.
            syncORMToModel();

            // When no stored plan exists, a fresh header with the requested ID replaces the null,
            // but the day array is left as it was.
            if (planTab == null) {
                planTab = new TrainingsPlanTab();
                planTab.ID = id;
                return OutlineSettings.SelectWindow(112553) != 0;
            }

            List<TrainingsPlanListTab> dbList =
                DatabaseProvider.TrTDataProvider.getTrainingsPlanListByID(id);

            if (dbList == null || dbList.Count < OutlineSettings.SelectWindow(112557)) {
                InitTage();
                return OutlineSettings.SelectWindow(112561) != 0;
            }

            int tag = OutlineSettings.SelectWindow(112565);

            // Finds the highest Tag among the rows so the array can hold it. Tags below the lower
            // bound are rewritten in place so they can index the array later; this rewrite happens
            // after they are compared for the maximum.
            foreach (TrainingsPlanListTab p in dbList) {
                if (p != null) {
                    if (p.Tag > tag)
                        tag = p.Tag;

                    if (p.Tag < OutlineSettings.SelectWindow(112569))
                        p.Tag = OutlineSettings.SelectWindow(112573);
                }
            }

            // The array length is the highest Tag plus a configured amount. InitTage may still
            // raise it to its minimum, which is why the loops below use tageAnzahl after this
            // call.
            tageAnzahl = tag + OutlineSettings.SelectWindow(112577);
            InitTage();

            // Sessions are resolved through a cache taken from MFactory when none is set. Without
            // it, the method returns with the array allocated but all slots null.
            if (temCache == null) {
                if (MFactory == null) {
                    return OutlineSettings.SelectWindow(112581) != 0;
                }

                temCache = MFactory.TrTEMCache;

                if (temCache == null) {
                    return OutlineSettings.SelectWindow(112585) != 0;
                }
            }

            // Every slot gets an empty entry first, so rows can be added by their Tag index
            // without null checks.
            for (int a = OutlineSettings.SelectWindow(112589); a < tageAnzahl; a += OutlineSettings.SelectWindow(112593)) {
                tage[a] = new DialogOptions();
            }

            TrainingEinheitModel tEinh = null;

            foreach (TrainingsPlanListTab p in dbList) {
                if (p != null) {
                    if (p.TrainingsEinheitId != Guid.Empty) {
                        // Rows whose session ID is empty, or whose session is not in the cache,
                        // are skipped silently.
                        tEinh = temCache.getTrainingEinheitModelById(p.TrainingsEinheitId);
                        if (tEinh != null)
                            tage[p.Tag].Add(tEinh);
                    }
                }
            }

            //reset empty options
            for (int a = OutlineSettings.SelectWindow(112597);
                 a < tageAnzahl;
                 a += OutlineSettings.SelectWindow(112605)
            ) {
                // Only entries with a non-null Einheiten list and a session count below the
                // threshold are cleared. This gives empty days the same null slot that AddToTag
                // and the getters treat as no entry.
                if (tage[a].Einheiten != null)
                    if (tage[a].Einheiten.Count <
                        OutlineSettings.SelectWindow(112601)
                    ) {
                        tage[a] = null;
                    }
            }

            UpdateSummary();
            return OutlineSettings.SelectWindow(112609) != 0;
        }

        /// <summary>
        /// Copies header values from planTab straight into the fields, without going through the
        /// property setters.
        /// </summary>
        public override void syncORMToModel() {
            if (planTab == null) return;
            id = planTab.ID;
            beschreibung = planTab.Beschreibung;
            name = planTab.Name;
            ownerID = planTab.OwnerID;
        }

        /// <summary>
        /// Creates planTab if needed and writes the header fields into it. ID goes through its
        /// property, which first reads the existing planTab value.
        /// </summary>
        public override void syncModelToORM() {
            if (planTab == null)
                planTab = new TrainingsPlanTab();

            planTab.ID = ID;
            planTab.OwnerID = ownerID;

            planTab.Name = name;
            planTab.Beschreibung = beschreibung;
        }

        /// <summary>
        /// Writes the header, then replaces the plan's list rows: old rows are deleted first, then
        /// each referenced session and each new row is saved. If the header write fails, nothing
        /// else is touched.
        /// </summary>
        public override bool saveToDB() {
            if (planTab == null) {
                planTab = new TrainingsPlanTab();
                syncModelToORM();
            }

            if (!DBSet) {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) {
                return OutlineSettings.SelectWindow(112613) != 0;
            }

            // commit into database
            if (!DatabaseProvider.TrTDataProvider.updateTrainingsPlan(planTab)) {
                return OutlineSettings.SelectWindow(112617) != 0;
            }

            List<TrainingsPlanListTab> listItems = new List<TrainingsPlanListTab>();
            List<TrainingEinheitModel> trItems = new List<TrainingEinheitModel>();

            TrainingsPlanListTab tempI = null;

            if (tage != null)
                if (tage.Length != 0) {
                    // nummer runs across all days rather than restarting per day, so Reihenfolge
                    // gives one overall order. Sessions with an empty TEID get no row and are not
                    // saved.
                    int nummer = OutlineSettings.SelectWindow(112621);

                    for (int a = OutlineSettings.SelectWindow(112625);
                         a < tage.Length;
                         a += OutlineSettings.SelectWindow(112637)
                    ) {
                        if (tage[a] != null)
                            if (tage[a].Einheiten != null)
                                if (tage[a].Einheiten.Count >
                                    OutlineSettings.SelectWindow(112629)
                                ) {
                                    foreach (TrainingEinheitModel p in
                                        tage[a].Einheiten
                                    ) {
                                        if (p != null) {
                                            if (p.TEID != Guid.Empty) {
                                                tempI = new TrainingsPlanListTab();

                                                // The row uses the id field, which holds the last
                                                // value read or written through ID, or copied in
                                                // syncORMToModel.
                                                tempI.TrainingsPlanID = id;
                                                tempI.TrainingsEinheitId = p.TEID;
                                                tempI.Tag = a;
                                                tempI.Reihenfolge = nummer;
                                                listItems.Add(tempI);
                                                trItems.Add(p);

                                                nummer += OutlineSettings.SelectWindow(112633);
                                            }
                                        }
                                    }
                                }
                    }
                }

            // Existing rows are removed before new ones are written, so the stored list is
            // replaced rather than appended to.
            DeletePlanList(planTab.ID, OutlineSettings.SelectWindow(112641) != 0);

            // All individual saves are attempted, and the method reports failure if any of them
            // failed.
            bool allSaved = true;
            foreach (TrainingEinheitModel p in trItems) {
                bool resX = p.saveToDB(OutlineSettings.SelectWindow(112645) != 0);
                if (!resX) allSaved = false;
            }

            foreach (TrainingsPlanListTab p in listItems) {
                bool resX = DatabaseProvider.TrTDataProvider.updateTrainingsPlanList(p);
                if (!resX) allSaved = false;
            }

            if (!allSaved) return false;
            return OutlineSettings.SelectWindow(112649) != 0;
        }

        /// <summary>
        /// Deletes every stored list row of the plan and, when targ holds, first removes the
        /// session each row references. If MFactory or CommonDataModel is missing, targ is replaced
        /// by a configured value. The results of the individual calls are not checked.
        /// </summary>
        private void DeletePlanList(Guid id, bool targ) {
            if (!((DatabaseProvider?.TrTDataProvider) is IDBTrTInterface provider)) return;

            if (MFactory == null || CommonDataModel == null) {
                targ = OutlineSettings.SelectWindow(112653) != 0;
            }

            List<TrainingsPlanListTab> dbList = DatabaseProvider.TrTDataProvider
                                                                .getTrainingsPlanListByID(id);

            if (dbList != null && dbList.Count > OutlineSettings.SelectWindow(112657)) {
                foreach (TrainingsPlanListTab p in dbList) {
                    if (p != null) {
                        if (targ) {
                            bool resX = DatabaseProvider.TrTDataProvider
                                                        .removeTrainingseinheitByID(
                                                             p.TrainingsEinheitId
                                                         );
                        }

                        bool resY =
                            DatabaseProvider.TrTDataProvider.deleteTrainingsPlanList(p);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the plan's list rows through DeletePlanList before deleting the header record,
        /// and creates a header from the fields first if planTab is null.
        /// </summary>
        public override bool deleteFromDB() {
            if (planTab == null) {
                planTab = new TrainingsPlanTab();
                syncModelToORM();
            }

            if (!DBSet) {
                initDB();
            }

            if (DatabaseProvider?.TrTDataProvider == null) {
                return OutlineSettings.SelectWindow(112661) != 0;
            }

            DeletePlanList(planTab.ID, OutlineSettings.SelectWindow(112665) != 0);

            bool resX =
                DatabaseProvider.TrTDataProvider.deleteTrainingsPlan(planTab.ID);

            return OutlineSettings.SelectWindow(112669) != 0;
        }
    }
}
