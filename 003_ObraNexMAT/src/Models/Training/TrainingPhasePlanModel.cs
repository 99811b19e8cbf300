/*
 * Wraps one stored training phase, reached through its ID, and derives what a view shows for it: a
 * name, a kind with its color, text, abbreviation and compass angle, a date range and a summary
 * text. syncORMToModel and syncModelToORM copy values between the TrainingPhasePlanTab row and the
 * private fields. initFromDB loads the row and then calls update(), which reloads the week records
 * linked to this phase ID, takes the dates from them and calls updateProperties to recompute the
 * values that depend on the kind. Setting PhaseKind also reruns updateProperties. saveToDB writes
 * the row and then removes or writes target shares depending on KategorieVerteilung, and
 * deleteFromDB unlinks the weeks before it deletes the row.
 */
using MAT;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.Models.Training
{
    public class TrainingPhasePlanModel : TrainingBaseDataModel
    {
        #region Konstruktor / Destruktor
        /// <summary>
        /// Konstruktor für neuen Datensatz
        /// </summary>
        /// <param name="commonData"></param>
        /// <param name="mFactory"></param>
        /// <param name="athletTermineModel"></param>
        public TrainingPhasePlanModel(TrainingCommonDataModel commonData, ModelFactory mFactory, AthletTermineModel athletTermineModel)
        {
            // The palette is indexed by the numeric value of PhaseKindEnum in getPhaseColor:
            // Transfer (0) gets the first entry, Wettkampf (3) the fourth and keine (4) Silver.
            phaseColorList = new List<Color>()
            {
                Color.FromRgb(128, 229, 254),
                Color.FromRgb(100, 218, 253),
                Color.FromRgb(72, 207, 253),
                Color.FromRgb(41, 191, 251),
                Colors.Silver
            };

            CommonDataModel = commonData;
            MFactory = mFactory;
            _athletTermineModel = athletTermineModel;
            // A new record gets a fresh ID and loads nothing, so the week list, dates and display
            // values keep their defaults until update() or the PhaseKind setter runs.
            _iD = Guid.NewGuid();
        }

        /// <summary>
        /// Konstruktor, der Datensatz vorbelegt mit Sportler
        /// </summary>
        /// <param name="commonData"></param>
        /// <param name="mFactory"></param>
        /// <param name="athletTermineModel"></param>
        /// <param name="id"></param>
        public TrainingPhasePlanModel(TrainingCommonDataModel commonData, ModelFactory mFactory, AthletTermineModel athletTermineModel, Guid id)
        {
            // Same slot scheme as the other constructor, with different first four shades; slot 4
            // is still Silver.
            phaseColorList = new List<Color>()
            {
                Color.FromRgb(178, 234, 254),
                Color.FromRgb(158, 231, 254),
                Color.FromRgb(139, 228, 254),
                Color.FromRgb(110, 223, 254),
                Colors.Silver
            };

            CommonDataModel = commonData;
            MFactory = mFactory;
            _athletTermineModel = athletTermineModel;
            _iD = id;

            // noch nachladen der daten aus der database!
            var result = initFromDB(id);
        }
        #endregion

        #region Properties
        public TrainingPhasePlanTab DataTab
        {
            get { return _dataTab; }
            set { _dataTab = value; }
        }

        public Guid ID
        {
            get => _iD;
            set => _iD = value;
        }

        public Guid PersonID
        {
            get => _personID;
            set => _personID = value;
        }

        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public PhaseKindEnum PhaseKind
        {
            get => _phaseKind;
            // Recomputes color, texts, angle, Summary and TimeRange from the current
            // StartDate/EndDate, which only update() sets, so the kind alone does not move the
            // date range.
            set 
            { 
                _phaseKind = value;
                updateProperties();
            }
        }

        /// <summary>
        /// Stays true until update() finds at least one linked week.
        /// </summary>
        public bool EmptyPhase => _emptyPhase;

        public DateTime StartDate => _startDate;

        public DateTime EndDate => _endDate;

        public Color PhaseColor => _phaseColor;

        public string PhaseKindText => _phaseKindText;

        public string PhaseApriviation => _phaseApriviation;

        public double KompassWinkel => _kompassWinkel;

        public List<TrainingPhaseWeekPlanModel> PhaseWeekList => _phaseWeekList;

        /// <summary>
        /// Counts week records, not the calendar span: three linked records give 3. It is 0 while
        /// the list is null, for example before update() or when no provider was available.
        /// </summary>
        public int LengthInWeeks 
        {
            get 
            {
                if (_phaseWeekList != null)
                    _lengthInWeeks = _phaseWeekList.Count;
                else
                    _lengthInWeeks = 0;

                return _lengthInWeeks;
            }
        }

        public string Description => _description;

        public string Summary { get; private set; }
        #endregion

        #region TrainingBaseDataModel

        /// <summary>
        /// When no row exists, a blank tab with kind keine is created so the copy below has a
        /// source. PhaseKind is cast without a check, unlike intToKind, so an undefined stored
        /// number stays undefined here.
        /// </summary>
        public override void syncORMToModel()
        {
            if(_dataTab == null)
            {
                _dataTab = new TrainingPhasePlanTab();
                _dataTab.PhaseKind = (int)PhaseKindEnum.keine;
            }
            _iD = _dataTab.ID;
            _personID = _dataTab.PersonID;
            _name = _dataTab.Name.Trim();
            _phaseKind = (PhaseKindEnum)_dataTab.PhaseKind;
        }

        /// <summary>
        /// Mirrors syncORMToModel; the name is trimmed on both paths.
        /// </summary>
        public override void syncModelToORM()
        {
            if (_dataTab == null)
                _dataTab = new TrainingPhasePlanTab();
            _dataTab.ID = _iD;
            _dataTab.PersonID = _personID;
            _dataTab.Name = _name.Trim();
            _dataTab.PhaseKind = (int)_phaseKind;
        }

        public override bool saveToDB()
        {
            if (DBSet == false)
                initDB();

            if (DatabaseProvider?.TrTDataProvider == null)
                return false;

            // Daten ablegen
            syncModelToORM();
            // The fields must be copied into the row first, otherwise the provider would receive
            // stale values.
            DatabaseProvider.TrTDataProvider.updateTrainingsPhasePlan(_dataTab);

            // ggf. Sollvorgaben anlegen
            if (KategorieVerteilung == null)
            {
                // also Frei-Type! => etwaige wieder löschen!
                var re1 = DatabaseProvider.TrTDataProvider.removeSollvorgabenFromTo(this.ID,
                    new DateTime(2000, 1, 1), new DateTime(2100, 1, 1), false);
            }
            else
            {
                // vorhandenen Eintrag holen!
                var soll = DatabaseProvider.TrTDataProvider.getSollTrainingsVorgabenByPersonID(this.ID,
                    new DateTime(1900, 1, 1), new DateTime(2000, 1, 1)).FirstOrDefault();

                // Reuses the ID of an existing entry if one is found, otherwise a new one. Each
                // share getter also returns a Guid via out, but only the extra category's Guid is
                // stored, as SollExtraKatID.
                var re2 = DatabaseProvider.TrTDataProvider.updateSollTrainingsVorgaben(new SollTrainingsVorgabenTab()
                {
                    ID = soll?.ID ?? Guid.NewGuid(),
                    PersonID = this.ID,
                    SollAGTAnteil = KategorieVerteilung.GetAGTAnteil(out Guid sumFromSharesAgTime),
                    SollAusdauerAnteil = KategorieVerteilung.GetAusdauerAnteil(out Guid sumFromSharesEnduTime),
                    SollKAAnteil = KategorieVerteilung.GetKAAnteil(out Guid sumFromSharesKaTime),
                    SollKraftAnteil = KategorieVerteilung.GetKraftAnteil(out Guid sumFromSharesKrafTime),
                    SollExtraAnteil = KategorieVerteilung.GetExtraAnteil(out Guid sumFromSharesExtraTime),
                    SollExtraKatID = sumFromSharesExtraTime
                });
            }
            // True once the phase row has been handed to the provider; the results of the
            // target-share calls do not change it.
            return true;
        }

        public override bool deleteFromDB()
        {
            // A record that was never stored, with no tab or an empty ID, counts as deleted.
            if (_dataTab == null || _dataTab.ID == Guid.Empty)
                return true;

            if (DBSet == false)
                initDB();

            if (DatabaseProvider?.TrTDataProvider == null)
                return false;

            // also Verknüpfung zu jeder betroffenen Woche entfernen!
            bool temp1 = removePhaseIDFromWeeks();

            return DatabaseProvider.TrTDataProvider.deleteTrainingsPhasePlan(_dataTab.ID);
        }

        public override bool initFromDB(Guid id)
        {
            DataLoaded = false;

            if (DBSet == false)
                initDB();

            // Without a provider, the model is filled from a blank tab and reported as loaded, and
            // the weeks are not fetched.
            if (DatabaseProvider?.TrTDataProvider == null)
            {
                _dataTab = null;
                syncORMToModel();
                DataLoaded = true;
                return DataLoaded;
            }

            // DataLoaded then only tells whether the row was found; update() runs in both cases,
            // using the ID set by syncORMToModel.
            _dataTab = DatabaseProvider.TrTDataProvider.getTrainingsPhasePlanByID(id);
            syncORMToModel();

            if (_dataTab != null)
                DataLoaded = true;
            else
                DataLoaded = false;

            // wochenliste holen!
            update();

            return DataLoaded;
        }
        #endregion

        #region private
        private Color getPhaseColor(PhaseKindEnum kind)
        {
            // The modulo keeps any non-negative kind value inside the list; for example,
            // Entwicklung (1) maps to index 1.
            return phaseColorList[(int)kind % phaseColorList.Count];
        }
        #endregion

        #region public static methods
        /// <summary>
        /// liefert aus der Liste der Wochenstruktur die PhaseIDs heraus, die für irgendeine
        /// Woche ausgewählt worden sind. Die Wochen mit Phasen-ID = <null> bleiben unberücksichtigt
        /// </summary>
        /// <param name="weekList"></param>
        /// <returns></returns>
        public static List<Guid> extractPhaseIDsFromWeeks(List<TrainingPhaseWeekPlanModel> weekList)
        {
            // Null or empty input returns null, not an empty list. A non-empty list with only
            // unlinked weeks returns an empty list. Each phase ID appears once: weeks A, A, empty,
            // B give A and B. The counts are kept but not returned.
            List<Guid> lg = null;

            if (weekList == null || weekList.Count < 1)
                return lg;

            Dictionary<Guid, int> phaseIds = new Dictionary<Guid, int>();
            foreach(var w in weekList)
            {
                if (w == null)
                    continue;

                if (w.PhaseID == Guid.Empty)
                    continue;

                if (phaseIds.ContainsKey(w.PhaseID))
                    phaseIds[w.PhaseID] += 1;
                else
                    phaseIds.Add(w.PhaseID, 1);
            }

            lg = phaseIds.Keys.ToList();
            return lg;
        }

        /// <summary>
        /// keine and any undefined number fall through to the no-phase texts; Entwicklungsphase
        /// shares Entwicklung's value, so it takes that branch.
        /// </summary>
        public static string getPhaseText(PhaseKindEnum kind, out string initialen)
        {
            if (kind == PhaseKindEnum.Frei)
            {
                initialen = Strings.TrainingPhasePlanModel_getPhaseText_Short_Trainingsfrei;
                return Strings.General_Phase_Trainingsfrei;
            }

            if (kind == PhaseKindEnum.Transfer)
            {
                initialen = Strings.TrainingPhasePlanModel_getPhaseText_Short_Transfer;
                return Strings.General_Phase_Transfer;
            }

            if (kind == PhaseKindEnum.Entwicklung)
            {
                initialen = Strings.TrainingPhasePlanModel_getPhaseText_Short_Entwicklung;
                return Strings.General_Phase_Entwicklung;
            }

            if (kind == PhaseKindEnum.Wettkampf)
            {
                initialen = Strings.TrainingPhasePlanModel_getPhaseText_Short_Wettkampf;
                return Strings.General_Phase_Wettkampf;
            }

            initialen = Strings.TrainingPhasePlanModel_getPhaseText_Short_KeinePhase;
            return Strings.TrainingPhasePlanModel_getPhaseText_Name_KeinePhase;
        }

        /// <summary>
        /// Frei 0, Transfer 90, Entwicklung 180, Wettkampf 270; every other value, including keine,
        /// gives 360.
        /// </summary>
        public static double getKompassWinkel(PhaseKindEnum kind)
        {
            if (kind == PhaseKindEnum.Frei)
            {
                return 0.0;
            }

            if (kind == PhaseKindEnum.Transfer)
            {
                return 90.0;
            }

            if (kind == PhaseKindEnum.Entwicklung)
            {
                return 180.0;
            }

            if (kind == PhaseKindEnum.Wettkampf)
            {
                return 270;
            }

            return 360.0;
        }
        #endregion

        #region public methods

        /// <summary>
        /// aktualisiert die Zusammenfassung und die Wochenliste
        /// </summary>
        public void update()
        {
            // Reloaded from the database on each call; it is null without a provider and empty
            // when no week is linked.
            _phaseWeekList = getWeekPlanListForPhaseID();

            if(_phaseWeekList != null && _phaseWeekList.Count > 0)
            {
                // The range runs from the first week's start to the last week's end, so it depends
                // on the order in which the provider returns the weeks.
                _startDate = _phaseWeekList[0].StartDate;
                _endDate = _phaseWeekList.Last().EndDate;

                int days = (_endDate - _startDate).Days;

                // The description shows the name and the number of week records.
                _description = string.Format(Strings.TrainingPhasePlanModel_Description, _name, _phaseWeekList.Count);
                _emptyPhase = false;
            }
            else
            {
                _description = Strings.TrainingPhasePlanModel_Description_NoPhase;
                _emptyPhase = true;
                // With no weeks the kind is forced to keine, which makes updateProperties clear
                // Summary and TimeRange; the previous dates stay in the fields.
                _phaseKind = PhaseKindEnum.keine;
            }
            updateProperties();
        }

        /// <summary>
        /// The values that depend on the kind are set before the early return, so they are valid
        /// even for keine. The summary part needs the dates from update() and a non-null
        /// _athletTermineModel.
        /// </summary>
        private void updateProperties()
        {
            _kompassWinkel = getKompassWinkel(_phaseKind);
            _phaseKindText = getPhaseText(_phaseKind, out _phaseApriviation);
            _phaseColor = getPhaseColor(_phaseKind);

            if (_phaseKind == PhaseKindEnum.keine)
            {
                this.Summary = null;
                this.TimeRange = null;
                return;
            }

            this.TimeRange = string.Format(Strings.TrainingPhasePlanModel_TimeRange, StartDate, EndDate);
            // The calendar span is rounded up to whole weeks: a span of 6 days gives 1 and one of
            // 15 days gives 3. The singular format is used for 1 or less, including 0 when start
            // and end fall on the same date.
            var lenWeeks = (int)Math.Ceiling((this.EndDate.Date - this.StartDate.Date).TotalDays / 7.0);

            string summary = lenWeeks > 1 ? string.Format(Strings.TrainingPhasePlanModel_Summary_Weeks, lenWeeks) :
                string.Format(Strings.TrainingPhasePlanModel_Summary_Week, lenWeeks);
            summary += "\r\n";

            IEnumerable<(string t1, string t2, string t3)> summaryDetails = Enumerable.Empty<(string t1, string t2, string t3)>();
            // Collects the athlete's training units from start to end. "0.#" prints at most one
            // decimal, so 12.5 stays "12.5" and 12.0 becomes "12".
            var aggrTermine = _athletTermineModel.getTrainingEinheitAggregatorFromTo(_startDate, _endDate);
            if (aggrTermine.Einheiten.Count == 0)
            {
                summary += Strings.TrainingPhasePlanModel_Summary_KeineTrainingseinheiten;
            }
            else
            {
                summary += string.Format(Strings.TrainingPhasePlanModel_Summary_Trainingseinheiten, aggrTermine.SummeWE.ToString("0.#"), aggrTermine.Einheiten.Count);
            }
            Summary = summary;
            SummaryDetails = summaryDetails;
        }

        public IEnumerable<(string t1, string t2, string t3)> SummaryDetails { get; set; }
        public string TimeRange { get; private set; }
        #endregion

        /// <summary>
        /// When null, saveToDB removes the stored target shares for this phase; otherwise its
        /// shares are written.
        /// </summary>
        public LineToken KategorieVerteilung { get; set; }

        #region private methods
        /// <summary>
        /// holt eine gefilterte liste von allen wochen, die der Phasen-ID zugewiesen sind
        /// </summary>
        /// <returns></returns>
        private List<TrainingPhaseWeekPlanModel> getWeekPlanListForPhaseID()
        {
            // Returns null only when no provider is available; update() treats that the same as an
            // empty list.
            List<TrainingPhaseWeekPlanModel> lw = null;

            if (DBSet == false)
                initDB();

            if (DatabaseProvider?.TrTDataProvider == null)
                return lw;

            lw = new List<TrainingPhaseWeekPlanModel>();

            var wochen = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanByPhaseID(this.ID);
            if (wochen == null || wochen.Count < 1)
            {
                return lw;
            }
            foreach (var w in wochen)
            {
                if (w == null)
                    continue;

                // Each row is wrapped in a new week model that shares this phase's CommonDataModel
                // and MFactory.
                var model = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, w);
                lw.Add(model);
            }
            return lw;
        }
        #endregion

        #region public variablen / properties
        /// <summary>
        /// Any number not defined in the enum maps to keine: 7 gives keine, 2 gives Frei.
        /// </summary>
        public static PhaseKindEnum intToKind(int i)
        {
            PhaseKindEnum pe = PhaseKindEnum.keine;
            if (Enum.IsDefined(typeof(PhaseKindEnum), i))
                pe = (PhaseKindEnum)i;

            return pe;
        }
        /// <summary>
        /// The numeric values are what the row stores and what indexes the palette, so reordering
        /// them changes stored data and colors.
        /// </summary>
        public enum PhaseKindEnum
        {
            Transfer = 0,
            Entwicklung = 1,
            Frei = 2,
            Wettkampf = 3,
            keine = 4,
            Entwicklungsphase = Entwicklung
        }

        /// <summary>
        /// Alle Wochen (phaseWeek), die mit dieser Phaseninstanz (Phase) verknüpft sind, werden 
        /// aus dieser Verknüpfung gelöst und deshalb entpreche aktualisiert
        /// </summary>
        /// <returns>true, wenn alles ohne Fehler (also auch wenn es nichts zu lösen gab) funktioniert hat</returns>
        public bool removePhaseIDFromWeeks()
        {
            if (DBSet == false)
                initDB();

            if (DatabaseProvider?.TrTDataProvider == null)
                return false;

            var wochen = DatabaseProvider.TrTDataProvider.getPhaseWeekPlanByPhaseID(ID);
            if (wochen == null || wochen.Count < 1)
            {
                return true;
            }
            foreach (var w in wochen)
            {
                if (w == null)
                    continue;

                var model = new TrainingPhaseWeekPlanModel(CommonDataModel, MFactory, w);
                model.PhaseID = Guid.Empty;
                bool re = model.saveToDB();
            } 
            return true;
        }


        #endregion

        #region private variablen
        /// <summary>
        /// Source of the training-unit totals for Summary; it is set in both constructors.
        /// </summary>
        private readonly AthletTermineModel _athletTermineModel;
        private List<Color> phaseColorList;

        private TrainingPhasePlanTab _dataTab = null;
        private Guid _iD;
        private Guid _personID;
        private string _name = string.Empty;
        /// <summary>
        /// Starts as keine, so a new object shows the no-phase texts and Silver once
        /// updateProperties runs.
        /// </summary>
        private PhaseKindEnum _phaseKind = PhaseKindEnum.keine;
        private bool _emptyPhase = true;
        private DateTime _startDate;
        private DateTime _endDate;
        private Color _phaseColor;
        private string _phaseKindText;
        private string _phaseApriviation;
        private double _kompassWinkel;

        private List<TrainingPhaseWeekPlanModel> _phaseWeekList;
        /// <summary>
        /// Rewritten from the week list each time LengthInWeeks is read.
        /// </summary>
        private int _lengthInWeeks;
        private string _description;
        #endregion
    }
}
