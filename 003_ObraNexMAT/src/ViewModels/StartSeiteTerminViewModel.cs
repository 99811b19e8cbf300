/*
 * Adapts calendar appointments and executed tests into start-page calendar entries. Each entry has
 * times, a display name optionally prefixed with a person or subgroup name, a category ID, a
 * status text and flags. The appointment constructor branches on the appointment type and, for
 * training units, reads name, description and flags from the cached training unit. Derived
 * properties compute a completion flag and a week/day duration text on every read.
 */
using DevExpress.Mvvm;
using System;
using ObraNex.Data.ORM;
using System.Collections.Generic;
using ObraNex.MAT.Models;
using ObraNex.Data.DBInterface;
using MAT;

namespace ObraNex.MAT.ViewModels
{
    public class StartSeiteTerminViewModel : BindableBase
    {
        private DateTime _anfang;
        private DateTime _ende;
        private string _name;
        private AspectSelectionViewModel _athletViewModel;
        private int _terminType;
        private string _beschreibung;
        private bool _professor;
        private bool _manuell;
        private Guid _kategorie;
        private object _testIcon;

        /// <summary>
        /// Leaves every field at its default: minimal dates, null name, empty category and type 0.
        /// </summary>
        public StartSeiteTerminViewModel() { }

        public StartSeiteTerminViewModel(Termin termin, TEMCacheModel temCacheModel, IReadOnlyDictionary<Guid, Personendaten> allePersonen, IReadOnlyDictionary<Guid, MLDSubGroup> alleSubgruppen, bool personenPräfix)
        {
            ID = termin.ID;
            PersonID = termin.PersonenID;
            _anfang = termin.Anfang;
            _ende = termin.Ende;
            _terminType = termin.TerminType;
            // A person prefix wins when the flag is set and the person exists. Otherwise a
            // subgroup prefix is used under the same flag, else the plain appointment name. The
            // person lookup runs before the flag is checked.
            _name = allePersonen.TryGetValue(termin.PersonenID, out var x) && personenPräfix ? x.DisplayText + GroupSettings.BatchBuildMenu(274208) + termin.Name : (personenPräfix && alleSubgruppen.TryGetValue(termin.PersonenID, out var y)) ? y.Name + GroupSettings.BatchBuildMenu(274208) + termin.Name : termin.Name;
            DatenID = termin.DatenID;
            IsGruppentermin = termin.TerminProperty == OutlineSettings.SelectWindow(25252);

            // Four type codes are tested in order. An unmatched type leaves Status null and the
            // category empty.
            if (termin.TerminType == OutlineSettings.SelectWindow(25256))
            {
                Status = GroupSettings.BatchBuildMenu(183830);
                _kategorie = CycDBConstants.GeplanterTestKategorie;
                IsGeplanterTest = OutlineSettings.SelectWindow(25260) != default;
                _testIcon = CycDBConstants.GetTestSuiteIcon(termin.DatenID);
            }
            else if (termin.TerminType == OutlineSettings.SelectWindow(25264))
            {
                Status = GroupSettings.BatchBuildMenu(183839);
                // The Extra1 value picks a general category cyclically. Example: Extra1 = 7 with 5
                // categories selects index 2.
                _kategorie = CycDBConstants.AllgemeinKategorien[termin.Extra1 % CycDBConstants.AllgemeinKategorien.Count];
            }
            else if (termin.TerminType == OutlineSettings.SelectWindow(25268))
            {
                // A missing cached unit keeps the appointment name and only sets the default
                // training category. No description or flags are set.
                var e = temCacheModel.getTrainingEinheitModelById(termin.DatenID);
                if (e == null) _kategorie = CycDBConstants.TrainingseinheitKategorie;
                else
                {
                    _name = allePersonen.TryGetValue(termin.PersonenID, out var pers) && personenPräfix ? pers.DisplayText + GroupSettings.BatchBuildMenu(274208) + e.Name : personenPräfix && alleSubgruppen.TryGetValue(termin.PersonenID, out var subgr) ? subgr.Name + GroupSettings.BatchBuildMenu(274208) + e.Name : e.Name;
                    // When the unit has no exercise list, a looked-up count is shown instead.
                    Beschreibung = string.Format(Strings.StartSeiteTerminViewModel_Trainingseinheit_Description, e.UebungsListe?.Count ?? OutlineSettings.SelectWindow(25272), e.WertEinheit);
                    // For non-calculated units the flag is a fixed looked-up value. For calculated
                    // units it depends on the competition flag, taken as 0/1 and compared with a
                    // looked-up number. The next line mirrors this with Berechnet inverted.
                    _professor = !e.Berechnet ? OutlineSettings.SelectWindow(25280) != default : (e.Wettkampf ? 1 : 0) == OutlineSettings.SelectWindow(25276);
                    _manuell = e.Berechnet ? OutlineSettings.SelectWindow(25288) != default : (e.Wettkampf ? 1 : 0) == OutlineSettings.SelectWindow(25284);
                    IsWettkampf = e.Wettkampf;
                    // Competition units always get the competition category. Other units get their
                    // main category ID, falling back to the generic training category.
                    _kategorie = e.Wettkampf ? CycDBConstants.WettkampfKategorie : (e.HauptKategorie?.ID ?? CycDBConstants.TrainingseinheitKategorie);
                }
            }
            else if (termin.TerminType == OutlineSettings.SelectWindow(25292))
            {
                Status = GroupSettings.BatchBuildMenu(183858);
                _kategorie = termin.DatenID;
                ShowAsAllDay = OutlineSettings.SelectWindow(25296) != default;
            }
        }

        /// <summary>
        /// Executed tests last a looked-up number of minutes from their date. Only a person prefix
        /// is possible here, never a subgroup one, and TestID repeats ID.
        /// </summary>
        public StartSeiteTerminViewModel(MldTest test, TEMCacheModel mFactoryTrTemCache, Dictionary<Guid, Personendaten> allePersonen, Dictionary<Guid, MLDSubGroup> alleSubgruppen, bool personenPräfix)
        {
            ID = test.TestExecutedID;
            PersonID = test.PersonID;
            _anfang = test.Datum;
            _ende = test.Datum + TimeSpan.FromMinutes(OutlineSettings.UncheckContext(25300));
            _terminType = OutlineSettings.SelectWindow(25308);
            _name = allePersonen.TryGetValue(test.PersonID, out var x) && personenPräfix ? x.DisplayText + GroupSettings.BatchBuildMenu(274208) + CycDBConstants.GetTestSuiteName(test.TestSuiteID) : CycDBConstants.GetTestSuiteName(test.TestSuiteID);
            IsGruppentermin = OutlineSettings.SelectWindow(25312) != default;
            _kategorie = CycDBConstants.TestKategorie;
            IsTest = OutlineSettings.SelectWindow(25316) != default;
            _testIcon = CycDBConstants.GetTestSuiteIcon(test.TestSuiteID);
            TestID = test.TestExecutedID;
        }

        public string Beschreibung
        {
            get { return _beschreibung; }
            set { var equal = SetValue(ref _beschreibung, value, GroupSettings.BatchBuildMenu(180775)); }
        }

        public Guid ID { get; }
        public Guid PersonID { get; }
        public Guid TestID { get; }
        public bool IsGruppentermin { get; }
        public bool Professor => _professor;
        public bool Manuell => _manuell;
        /// <summary>
        /// Training units count as done once their end is earlier than the current local time,
        /// evaluated on each read. All other entries use a fixed looked-up value.
        /// </summary>
        public bool Erledigt => IsTrainingseinheit ? _ende < DateTime.Now : OutlineSettings.SelectWindow(25200) != default;
        public bool IsTest { get; }
        public bool IsGeplanterTest { get; }
        public bool IsWettkampf { get; }
        public object TestIcon => _testIcon;
        public bool ShowAsAllDay { get; }

        public DateTime Anfang => _anfang;
        public DateTime Ende => _ende;
        public Guid Kategorie => _kategorie;
        public string Name => _name;
        /// <summary>
        /// Total days are truncated to whole numbers, so 1.9 days counts as 1. Weeks come from
        /// dividing by one looked-up divisor, and remaining days subtract weeks times a separately
        /// looked-up factor.
        /// </summary>
        public string Dauer
        {
            get
            {
                var dauer = _ende - _anfang;
                var wochen = (int)(dauer.TotalDays / OutlineSettings.UncheckContext(25204));
                var tage = (int)dauer.TotalDays - wochen * OutlineSettings.SelectWindow(25212);

                // Two week thresholds choose between days only, the single-week format and the
                // multi-week format. In the week formats, the day part is appended after a
                // looked-up separator only when the remainder exceeds a threshold.
                return wochen <= OutlineSettings.SelectWindow(25216) ? wochen <= OutlineSettings.SelectWindow(25220) ? GetTageString(tage) :
                    string.Format(Strings.StartSeiteTerminViewModel_Dauer_Woche, wochen, tage > OutlineSettings.SelectWindow(25224) ? GroupSettings.BatchBuildMenu(183279) + GetTageString(tage) : string.Empty) :
                    string.Format(Strings.StartSeiteTerminViewModel_Dauer_Wochen, wochen, tage > OutlineSettings.SelectWindow(25228) ? GroupSettings.BatchBuildMenu(183279) + GetTageString(tage) : string.Empty);
            }
        }
        /// <summary>
        /// A count above one looked-up threshold uses the plural format, and a count equal to
        /// another uses the singular format. Any other count gives empty text.
        /// </summary>
        private static string GetTageString(int tage) => tage > OutlineSettings.SelectWindow(25232) ? string.Format(Strings.StartSeiteTerminViewModel_Dauer_Tage, tage) : tage == OutlineSettings.SelectWindow(25236) ? string.Format(Strings.StartSeiteTerminViewModel_Dauer_Tag, tage) : string.Empty;

        public Guid DatenID { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// These flags compare the stored type with looked-up codes. They are computed from the
        /// type, not set by the constructors.
        /// </summary>
        public bool IsTrainingseinheit => _terminType == OutlineSettings.SelectWindow(25240);
        public bool IsAllgemeinerTermin => _terminType == OutlineSettings.SelectWindow(25244);
        public bool IsPhase => _terminType == OutlineSettings.SelectWindow(25248);
    }
}
