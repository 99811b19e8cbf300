/*
 * Summarizes the actions of one MldTest. It records the lowest and highest LastinProzent among
 * elasto and stato actions, decides whether the set is analysable, and splits the actions into
 * lists by execution type and a load threshold. The constructor with arguments and the ActionList
 * setter run doUpdate at once. The cached getters run it again only while the update flag is set,
 * which happens only with the parameterless constructor before ActionList is assigned. Assigning
 * Test or changing the list in place does not mark the results stale, so doUpdate has to be called
 * afterwards. The list methods read _ActionList directly and never use the cached loads.
 */
namespace ObraNex.Data.ORM {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class MldTestActions {

        /// <summary>
        /// A sentinel value. Minima start at +1e15 and maxima at -1e15, so the first matching
        /// action always replaces them. A type with no actions keeps min 1e15 and max -1e15.
        /// </summary>
        public const double INVALID_MIN_LOAD = (double)1e15;
        private List<MldAction> _ActionList;
        private MldTest _test;
        /// <summary>
        /// True means the cached loads and IsAnalyseable must be recomputed before they are read.
        /// doUpdate is the only place that clears it.
        /// </summary>
        private bool update = true;
        private double _elastomaxLoad = -1 * INVALID_MIN_LOAD;
        private double _elastominLoad = INVALID_MIN_LOAD;
        private double _statominLoad = INVALID_MIN_LOAD;
        private double _statomaxLoad = -1 * INVALID_MIN_LOAD;
        // für einbeinsprünge wird die maximale Last für elasto und stato auf 140% gesetzt
        private const double VirtualSingleLegLoad = 140;

        /// <summary>
        /// Leaves the test and the list null. The first cached getter then runs doUpdate, which
        /// finds no data, returns the sentinels and leaves IsAnalyseable false.
        /// </summary>
        public MldTestActions() {
            update = true;
        }

        public MldTestActions(MldTest test, List<MldAction> actions) {
            this._test = test;
            this._ActionList = actions;
            this.update = true;
            this.doUpdate();
        }

        public List<MldAction> ActionList {
            get { return this._ActionList; }
            // Assigning recomputes at once and overwrites any values written earlier through the
            // load setters.
            set {
                this.update = true;
                this._ActionList = value;
                this.doUpdate();

            }
        }
        public MldTest Test {
            get { return this._test; }
            set { this._test = value; }
        }

        public double ElastomaxLoad {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._elastomaxLoad;
            }
            // The load setters write the cached value without touching the update flag. The next
            // doUpdate, from ActionList or an explicit call, replaces the value.
            set { this._elastomaxLoad = value; }
        }

        public double ElastominLoad {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._elastominLoad;
            }
            set { this._elastominLoad = value; }
        }

        public double StatominLoad {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._statominLoad;
            }
            set { this._statominLoad = value; }
        }

        public double StatomaxLoad {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._statomaxLoad;
            }
            set { this._statomaxLoad = value; }
        }

        /// <summary>
        /// doUpdate never writes either slope. StatoSlope and ElastoSlope therefore return 0 or the
        /// last assigned value; their getters call doUpdate only for its effect on the other
        /// fields.
        /// </summary>
        private double _statoSlope;
        public double StatoSlope {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._statoSlope;
            }
            set { this._statoSlope = value; }
        }

        private double _elastoSlope;
        public double ElastoSlope {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._elastoSlope;
            }
            set { this._elastoSlope = value; }
        }

        private bool _isAnalyseable = false;
        public bool IsAnalyseable {
            get {
                if (this.update) {
                    this.doUpdate();
                }
                return this._isAnalyseable;
            }
        }

        /// <summary>
        /// True only when a test is set and it is a loaded jump or a base jump. This does not
        /// depend on the action list.
        /// </summary>
        public bool IsCycTest {
            get { return this._test != null && (this._test.IsLoadedJump || this._test.IsBaseJump); }
        }

        /// <summary>
        /// Resets all four loads to their sentinels and IsAnalyseable to false, then scans again.
        /// With no test, a null list or an empty list, it stops after the reset. The four counters
        /// are shared by the loaded-jump and base-jump blocks and are not reset between them.
        /// </summary>
        public void doUpdate() {
            this._isAnalyseable = false;
            this._elastomaxLoad = -1 * INVALID_MIN_LOAD;
            this._statomaxLoad = -1 * INVALID_MIN_LOAD;
            this._elastominLoad = INVALID_MIN_LOAD;
            this._statominLoad = INVALID_MIN_LOAD;

            if (this._test != null && this._ActionList != null && this._ActionList.Count > 0) {

                Int32 __elastoCountInRange = 0;
                Int32 __statoCountInRange = 0;

                Int32 __elastoCountOutRange = 0;
                Int32 __statoCountOutRange = 0;

                if (this._test.IsLoadedJump) {

                    foreach (MldAction ac in this._ActionList) {
                        if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto) {
                            if (ac.LastinProzent > this._elastomaxLoad) {
                                this._elastomaxLoad = ac.LastinProzent;
                            }
                            if (ac.LastinProzent < this._elastominLoad) {
                                this._elastominLoad = ac.LastinProzent;
                            }

                            // Out of range means above 110. In range means strictly between 92 and
                            // 108, from |x - 100| < 8. So 95 and 105 are in range, 115 is out of
                            // range, and 109 and 110 count for neither.
                            if (ac.LastinProzent > 110) {
                                __elastoCountOutRange++;
                            }

                            if (Math.Abs(ac.LastinProzent - 100) < 8) {
                                __elastoCountInRange++;
                            }

                        }
                        if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) {
                            if (ac.LastinProzent > this._statomaxLoad) {
                                this._statomaxLoad = ac.LastinProzent;
                            }
                            if (ac.LastinProzent < this._statominLoad) {
                                this._statominLoad = ac.LastinProzent;
                            }

                            if (ac.LastinProzent > 110) {
                                __statoCountOutRange++;
                            }

                            if (Math.Abs(ac.LastinProzent - 100) < 8) {
                                __statoCountInRange++;
                            }
                        }
                    }
                    // Needs at least one elasto and one stato action on each side. For example,
                    // elasto 95 and 120 with stato 100 and 115 is analysable, but stato 100 alone
                    // is not.
                    if ((__elastoCountOutRange > 0) && (__elastoCountInRange > 0) && (__statoCountOutRange > 0) && (__statoCountInRange > 0)) {
                        this._isAnalyseable = true;
                    }
                }
                if (this._test.IsBaseJump) {

                    // Base jumps record only the minima for elasto and stato. The maxima stay at
                    // -1e15 unless a single-leg action is present.
                    foreach (MldAction ac in this._ActionList) {
                        if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto) {
                            if (ac.LastinProzent < this._elastominLoad) {
                                this._elastominLoad = ac.LastinProzent;
                            }
                            if (Math.Abs(ac.LastinProzent - 100) < 8) {
                                __elastoCountInRange++;
                            }
                        }
                        if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) {
                            if (ac.LastinProzent < this._statominLoad) {
                                this._statominLoad = ac.LastinProzent;
                            }
                            if (Math.Abs(ac.LastinProzent - 100) < 8) {
                                __statoCountInRange++;
                            }
                        }
                        if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks || ac.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts) {
                            // für einbeinsprünge, fehlende andere Sprungart (links- oder rechtsassymetrisch wird dann auf 140% gesetzt
                            this._elastomaxLoad = VirtualSingleLegLoad;
                            this._statomaxLoad = VirtualSingleLegLoad;
                            // Each single-leg action also counts as out of range for both types,
                            // so a single left or right action meets both out-of-range conditions.
                            __elastoCountOutRange++;
                            __statoCountOutRange++;
                        }
                    }
                    // A base jump is therefore analysable with at least one elasto and one stato
                    // action strictly between 92 and 108 and at least one single-leg action.
                    if ((__elastoCountOutRange > 0) && (__elastoCountInRange > 0) && (__statoCountOutRange > 0) && (__statoCountInRange > 0)) {
                        this._isAnalyseable = true;
                    }

                }

                // Isometric and reactive tests are analysable whenever a test is set and the list
                // is non-empty, whatever the counts and loads are.
                if (this._test.IsIsometricTest) {
                    this._isAnalyseable = true;
                }
                if (this._test.IsReaktivJump) {
                    this._isAnalyseable = true;
                }
            }
            // Cleared even when nothing was scanned, so the getters do not repeat an empty scan.
            this.update = false;
        }

        /// <summary>
        /// Returns stato actions below grenze (default 110), sorted ascending by LastinProzent.
        /// Null entries are skipped, and a null or empty list gives a new empty list. Together with
        /// getStatoMKOList it splits stato actions at grenze, and a value equal to grenze goes only
        /// to the MKO list.
        /// </summary>
        public List<MldAction> getStatoSKOList(double grenze = 110) {
            List<MldAction> al = new List<MldAction>();
            if (this._ActionList == null || this._ActionList.Count < 1) {
                return al;
            }

            foreach (MldAction ac in this._ActionList) {
                if (ac != null && ac.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) {
                    if (ac.LastinProzent < grenze) {
                        al.Add(ac);
                    }
                }
            }
            return al.OrderBy(o => o.LastinProzent).ToList();
        }
        /// <summary>
        /// Same as getStatoSKOList but for elasto actions. With the default grenze, an elasto
        /// action at 110 falls into getElastoMKOList instead.
        /// </summary>
        public List<MldAction> getElastoSKOList(double grenze = 110) {
            List<MldAction> al = new List<MldAction>();
            if (this._ActionList == null || this._ActionList.Count < 1) {
                return al;
            }

            foreach (MldAction ac in this._ActionList) {
                if (ac != null && ac.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto) {
                    if (ac.LastinProzent < grenze) {
                        al.Add(ac);
                    }
                }
            }
            return al.OrderBy(o => o.LastinProzent).ToList();
        }

        /// <summary>
        /// The counterpart of getStatoSKOList for the same grenze: stato actions at or above it,
        /// sorted ascending.
        /// </summary>
        public List<MldAction> getStatoMKOList(double grenze = 110) {
            List<MldAction> al = new List<MldAction>();
            if (this._ActionList == null || this._ActionList.Count < 1) {
                return al;
            }
            foreach (MldAction ac in this._ActionList) {
                if (ac != null && ac.Ausfuehrung == MldAction.ExecutionTypeEnum.stato) {
                    if (ac.LastinProzent >= grenze) {
                        al.Add(ac);
                    }
                }
            }
            return al.OrderBy(o => o.LastinProzent).ToList();

        }
        /// <summary>
        /// Elasto actions at or above grenze, sorted ascending. Together with getElastoSKOList it
        /// covers every non-null elasto action once.
        /// </summary>
        public List<MldAction> getElastoMKOList(double grenze = 110) {
            List<MldAction> al = new List<MldAction>();
            if (this._ActionList == null || this._ActionList.Count < 1) {
                return al;
            }
            foreach (MldAction ac in this._ActionList) {
                if (ac != null && ac.Ausfuehrung == MldAction.ExecutionTypeEnum.elasto) {
                    if (ac.LastinProzent >= grenze) {
                        al.Add(ac);
                    }
                }
            }
            return al.OrderBy(o => o.LastinProzent).ToList();
        }

        /// <summary>
        /// Puts left and right single-leg actions into one list sorted by load, so the two sides
        /// are mixed.
        /// </summary>
        public List<MldAction> getSingleLegList() {
            List<MldAction> al = new List<MldAction>();
            if (this._ActionList == null || this._ActionList.Count < 1) {
                return al;
            }
            foreach (MldAction ac in this._ActionList) {
                if (ac != null) {
                    if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks || ac.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts) {
                        al.Add(ac);
                    }
                }
            }
            return al.OrderBy(o => o.LastinProzent).ToList();
        }
        /// <summary>
        /// Actions marked undefiniert, plus unbekannt actions whose ArrayData[21] is exactly 0,
        /// sorted by load.
        /// </summary>
        public List<MldAction> getUndefiniertList() {
            List<MldAction> al = new List<MldAction>();
            if (this._ActionList == null || this._ActionList.Count < 1) {
                return al;
            }
            foreach (MldAction ac in this._ActionList) {
                if (ac != null) {
                    if (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.undefiniert || (ac.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && ac.ArrayData[21] == 0)) {
                        al.Add(ac);
                    }
                }
            }
            return al.OrderBy(o => o.LastinProzent).ToList();
        }
        /// <summary>
        /// Joins the groups in a fixed order: stato below grenze, elasto below, stato at or above,
        /// elasto at or above, then reaktiv sorted by ArrayData[20]. After those come unbekannt
        /// with ArrayData[21] strictly between 60 and 80, then strictly between 90 and 110, then
        /// left single-leg, right single-leg and the undefined list. The unbekannt and single-leg
        /// groups keep their original list order. An unbekannt action whose ArrayData[21] is 85
        /// appears in no group; one with 0 appears once, through getUndefiniertList.
        /// </summary>
        public List<MldAction> getSortedActionList(double grenze) {

            List<MldAction> al = this.getStatoSKOList(grenze);
            al.AddRange(this.getElastoSKOList(grenze));
            al.AddRange(this.getStatoMKOList(grenze));
            al.AddRange(this.getElastoMKOList(grenze));
            // When _ActionList is null, the null-conditional and ?? turn each of these groups into
            // an empty sequence, so the method returns an empty list instead of throwing.
            al.AddRange(this._ActionList?.Where(x => x != null && x.Ausfuehrung == MldAction.ExecutionTypeEnum.reaktiv).OrderBy(x => x.ArrayData[20]) ?? Enumerable.Empty<MldAction>());
            al.AddRange(this._ActionList?.Where(x => x != null && x.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.ArrayData[21] - 70) < 10) ?? Enumerable.Empty<MldAction>());
            al.AddRange(this._ActionList?.Where(x => x != null && x.Ausfuehrung == MldAction.ExecutionTypeEnum.unbekannt && Math.Abs(x.ArrayData[21] - 100) < 10) ?? Enumerable.Empty<MldAction>());
            al.AddRange(this._ActionList?.Where(x => x != null && x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinLinks) ?? Enumerable.Empty<MldAction>());
            al.AddRange(this._ActionList?.Where(x => x != null && x.Ausfuehrung == MldAction.ExecutionTypeEnum.einbeinRechts) ?? Enumerable.Empty<MldAction>());
            al.AddRange(this.getUndefiniertList());

            return al;
        }

    }
}
