/*
 * Wraps a stored appointment for the scheduler and maps its type to a status, category, icon and
 * all-day flag, while tracking unsaved changes. The constructor and Update(TrainingEinheitModel)
 * fill these display fields from the Termin and from a cached training session.
 * CreateDetailViewModel later picks the detail view model that matches the stored type. Changes to
 * Name, Beschreibung, Anfang, Ende and Kategorie mark the appointment dirty; the other settable
 * fields do not. After construction, IsDirty and IsNew can only be raised from outside, and
 * ResetDirtyAndNew clears them.
 */
using System;
using DevExpress.Mvvm;
using ObraNex.Data.DBInterface;
using ObraNex.Data.ORM;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    // https://www.devexpress.com/Support/Center/Question/Details/T365885/universal-appointments-with-traditional-mvvm-pattern
    public partial class TerminViewModel : BindableBase
    {
        private bool _isDirty;
        private DateTime _anfang;
        private DateTime _ende;
        private bool _isNew;
        private string _name;
        /// <summary>
        /// Used to build the test detail view model. It may be null, in which case test
        /// appointments are treated as planned tests.
        /// </summary>
        private AspectSelectionViewModel _athletViewModel;
        private int _terminType;
        private string _beschreibung;
        private bool _professor;
        private bool _manuell;
        private Guid _kategorie;
        private object _testIcon;
        private bool _showAsAllDay;
        private bool _hasKommentar;
        private string _kommentar;
        /// <summary>
        /// The training session applied last, which Update() applies again. It stays null for other
        /// appointment types and when the cache has no entry.
        /// </summary>
        private TrainingEinheitModel _tem;

        /// <summary>
        /// Leaves all other fields at their defaults; both flags start false.
        /// </summary>
        public TerminViewModel()
        {
            _isDirty = false;
            _isNew = false;
        }

        /// <summary>
        /// Builds the view model from a stored Termin; TerminType follows TerminModel's IS_*
        /// constants (0 general appointment, 1 phase, 2 training session, 3 test, 4 planned test).
        /// </summary>
        public TerminViewModel(Termin termin, AspectSelectionViewModel athletViewModel, TEMCacheModel temCacheModel)
        {
            _athletViewModel = athletViewModel;
            ID = termin.ID;
            _anfang = termin.Anfang;
            _ende = termin.Ende;
            _terminType = termin.TerminType;
            Name = termin.Name;
            _beschreibung = termin.Beschreibung;
            DatenID = termin.DatenID;
            IsGruppentermin = termin.TerminProperty == 2;
            VorlagenID = termin.VorlageTermin;
            switch (termin.TerminType)
            {
                case TerminModel.IS_TEST:
                case TerminModel.IS_PLANNED_TEST:
                    Status = "Test";
                    // If there is no athlete view model, or its data has no executed test with
                    // this DatenID, the appointment is shown as a planned test. In that case
                    // DatenID is passed to GetTestSuiteIcon where a test suite ID goes.
                    MldTest test = athletViewModel?.AthletDataM.getTest(termin.DatenID);
                    if (test != null)
                    {
                        Kategorie = CycDBConstants.TestKategorie;
                        IsTest = true;
                        TestIcon = CycDBConstants.GetTestSuiteIcon(test.TestSuiteID);
                        TestID = termin.DatenID;
                    }
                    else
                    { 
                        Kategorie = CycDBConstants.GeplanterTestKategorie;
                        IsGeplanterTest = true;
                        TestIcon = CycDBConstants.GetTestSuiteIcon(termin.DatenID);
                    }
                    break;
                case TerminModel.IS_KALENDERTERMIN:
                    Status = "Aussentermin";
                    // The remainder keeps the index inside the list: with Extra1 7 and five
                    // categories, index 2 is used.
                    Kategorie = CycDBConstants.AllgemeinKategorien[termin.Extra1 % CycDBConstants.AllgemeinKategorien.Count];
                    // An appointment is shown as all-day only when it both starts and ends exactly
                    // at midnight.
                    if (termin.Anfang.TimeOfDay == new TimeSpan(0, 0, 0, 0))
                        if (termin.Ende.TimeOfDay == new TimeSpan(0, 0, 0, 0))
                            ShowAsAllDay = true;
                    break;
                case TerminModel.IS_TRAINING:
                    // The session is looked up in the cache by DatenID. Without a hit, the default
                    // training category is used and Status stays unset.
                    _tem = temCacheModel.getTrainingEinheitModelById(termin.DatenID);
                    if (_tem == null)
                        Kategorie = CycDBConstants.TrainingseinheitKategorie;
                    else
                    {
                        Update(_tem);
                    }

                    break;
                case TerminModel.IS_PHASE:
                    Status = "Phase";
                    // For phases, DatenID itself serves as the category.
                    Kategorie = termin.DatenID;
                    ShowAsAllDay = true;
                    break;
            }
            // Setting Name and Kategorie through their properties above marks the object dirty, so
            // the flag is cleared once construction is done.
            _isDirty = false;
        }

        public bool IsNew
        {
            get { return _isNew; }
            // This is an or-assignment: once true, IsNew stays true until ResetDirtyAndNew, and
            // assigning false has no effect.
            set { _isNew |= value; }
        }

        public string Beschreibung
        {
            get { return _beschreibung; }
            set
            {
                if (SetValue(ref _beschreibung, value))
                {
                    _isDirty = true;
                }
            }
        }

        public Guid ID { get; set; }

        public Guid TestID { get; set; }

        public bool IsGruppentermin { get; set; }

        public Guid VorlagenID { get; set; }

        public bool Professor
        {
            get { return _professor; }
            set { SetValue(ref _professor, value); }
        }

        public bool Manuell
        {
            get { return _manuell; }
            set { SetValue(ref _manuell, value); }
        }

        /// <summary>
        /// Only training sessions can be done. Their end must lie in the past, and a group session
        /// additionally counts as done only when it is a competition.
        /// </summary>
        public bool Erledigt => IsTrainingseinheit ? _ende < DateTime.Now && (IsGruppentermin ? IsWettkampf : true) : false;

        public bool IsTest { get; set; }
        public bool IsGeplanterTest { get; set; }

        public bool IsWettkampf { get; set; }

        public object TestIcon
        {
            get { return _testIcon; }
            set { SetValue(ref _testIcon, value); }
        }

        public bool ShowAsAllDay
        {
            get { return _showAsAllDay; }
            set { SetValue(ref _showAsAllDay, value); }
        }

        public bool IsDirty
        {
            get { return _isDirty; }
            // As with IsNew, assigning false is ignored here.
            set { _isDirty |= value; }
        }

        public object CreateDetailViewModel(ObraNex.MAT.Models.Training.AthletTrainingMainModel trainingMainModel, IDBTrTInterface trainingDatabase, IHasStatusText ansicht, ITrainingViewModel trainingViewModel)
        {
            // Returns null when no detail view model applies: a training session missing from the
            // cache, a general appointment with an empty ID, or an unknown type.
            switch (_terminType)
            {
                case TerminModel.IS_TRAINING:
                    var tem = trainingMainModel.TEMCache.getTrainingEinheitModelById(DatenID);
                    if (tem == null)
                        return null;
                    return new TrainingseinheitTerminDetailViewModel(tem, trainingMainModel, ansicht, trainingViewModel, trainingMainModel.CommonDataModel, trainingMainModel.MFactory, IsGruppentermin, this, trainingDatabase.getTermin(ID));
                case TerminModel.IS_TEST:
                case TerminModel.IS_PLANNED_TEST:
                    // Planned tests get the planned-test view, including test appointments whose
                    // executed test was not found in the constructor. All other tests load their
                    // test actions by DatenID.
                    if (IsGeplanterTest)
                        return new GeplanterTestDetailViewModel(this, trainingDatabase, trainingMainModel.CommonDataModel);
                    var testAction = trainingMainModel.AthletData.getTestAction(DatenID);
                    return new TestTerminDetailViewModel(testAction, _athletViewModel);
                case TerminModel.IS_KALENDERTERMIN:
                    if (ID == Guid.Empty)
                        break;
                    return new AllgemeinerTerminDetailViewModel(this, trainingMainModel, trainingViewModel);
                case TerminModel.IS_PHASE:
                    return new PhasenterminDetailViewModel(this, trainingDatabase, IsGruppentermin, trainingViewModel, trainingMainModel);
            }
            return null;
        }

        public DateTime Anfang
        {
            get { return _anfang; }
            set
            {
                if (SetValue(ref _anfang, value))
                {
                    _isDirty = true;
                }
            }
        }

        public DateTime Ende
        {
            get { return _ende; }
            set
            {
                if (SetValue(ref _ende, value))
                {
                    _isDirty = true;
                }
            }
        }

        public Guid Kategorie
        {
            get { return _kategorie; }
            set
            {
                if (SetValue(ref _kategorie, value))
                {
                    _isDirty = true;
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (SetValue(ref _name, value))
                {
                    _isDirty = true;
                }
            }
        }

        public string Dauer
        {
            get
            {
                // Splits the span into whole weeks and the remaining whole days; the int casts
                // drop partial days. For 10 days, week is 1 and tage is 3, giving the week format
                // followed by ", " and the day text. For 40 days, week is 5 and tage is 5, giving
                // the plural format. A single day gives only the singular day text.
                var dauer = _ende - _anfang;
                var week = (int)(dauer.TotalDays / 7);
                var tage = (int)dauer.TotalDays - week * 7;
                // Under 1 week only days are shown; 1 to 4 weeks use the singular-week format,
                // and more use the plural one.
                if (week <= 4)
                {
                    if (week < 1)
                    {
                        return GetTageString(tage);
                    }

                    return string.Format(Strings.StartSeiteTerminViewModel_Dauer_Woche, week, tage > 0 ? ", " + GetTageString(tage) : string.Empty);
                }

                return string.Format(Strings.StartSeiteTerminViewModel_Dauer_Wochen, week, tage > 0 ? ", " + GetTageString(tage) : string.Empty);
            }
        }

        public bool HasKommentar
        {
            get { return _hasKommentar ; }
            set { SetValue(ref _hasKommentar, value); }
        }

        public string Kommentar
        {
            get { return _kommentar ; }
            set { SetValue(ref _kommentar, value); }
        }

        private static string GetTageString(int tage)
        {
            // Two or more days use the plural format and one day uses the singular. Zero or fewer
            // days give an empty string.
            if (tage > 1)
            {
                return string.Format(Strings.StartSeiteTerminViewModel_Dauer_Tage, tage);
            }
            if (tage == 1)
            {
                return string.Format(Strings.StartSeiteTerminViewModel_Dauer_Tag, tage);
            }

            return string.Empty;
        }

        public Guid DatenID { get; set; }

        public void ResetDirtyAndNew()
        {
            _isDirty = false;
            _isNew = false;
            // Only ID is re-announced; the two flags themselves raise no notification.
            RaisePropertyChanged("ID");
        }

        public string Status { get; set; }

        public bool IsTrainingseinheit
        {
            get => _terminType == TerminModel.IS_TRAINING;
        }

        public bool IsAllgemeinerTermin
        {
            get => _terminType == TerminModel.IS_KALENDERTERMIN;
        }

        public bool IsPhase
        {
            get => _terminType == TerminModel.IS_PHASE;
        }

        public void Update()
        {
            // Does nothing when no training session has been applied.
            if (_tem != null)
                Update(_tem);
        }

        /// <summary>
        /// Takes name, description, category and planning flags from the training session; the
        /// appointment itself does not become dirty by this.
        /// </summary>
        public void Update(TrainingEinheitModel tem)
        {
            var isDirty = _isDirty;
            _tem = tem;
            Status = "Training";
            Name = tem.Name;
            // The description counts the exercises in the session's list, using 0 when the list is
            // null, and includes WertEinheit.
            Beschreibung = string.Format(Strings.StartSeiteTerminViewModel_Trainingseinheit_Description, tem.UebungsListe?.Count ?? 0, tem.WertEinheit);
            Professor = tem.Berechnet;
            Manuell = !tem.Berechnet;
            IsWettkampf = tem.Wettkampf;
            // The competition category takes precedence over the main category. Without a main
            // category, the default training category is used.
            Kategorie = tem.Wettkampf ? CycDBConstants.WettkampfKategorie : (tem.HauptKategorie?.ID ?? CycDBConstants.TrainingseinheitKategorie);
            _isDirty = isDirty;
        }
    }
}
