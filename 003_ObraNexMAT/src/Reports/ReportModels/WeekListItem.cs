/*
 * Builds the data objects behind a training report laid out by weeks and days.
 * TrainingReportModel.updateReportData steps from a start date up to To in 7-day strides and
 * creates one WeekListItemContainer per step, passing each the same AthletTrainingMainModel.
 * DayListItemContainer turns one day's Termin records into TerminItem rows. It exposes them
 * through fixed numbered properties, plus Show flags that pick a 2-, 4- or 6-slot layout from the
 * row count. The remaining classes are plain holders for session, exercise and picture data.
 */
using DevExpress.Xpf.Scheduling;
using ObraNex.MAT.Models;
using ObraNex.MAT.Models.Training;
using ObraNex.Measure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObraNex.MAT.Reports.ReportModels
{
    /// <summary>
    /// Converts the Termin records of one Date into display rows once, in the constructor. Later
    /// changes to Date do not rebuild those rows.
    /// </summary>
    public class DayListItemContainer
    {
        /// <summary>Termin.TerminType of a training session and of a general appointment.</summary>
        public const int TrtTerminType_TrainingsEinheit = 2, TrtTerminType_HoTe = 1;

        /// <summary>
        /// Used only while converting training-session appointments, to resolve them into their
        /// training-unit model.
        /// </summary>
        private readonly AthletTrainingMainModel _athletTrainingMainModel;
        /// <summary>
        /// Holds only the converted rows. Unsupported appointments are already filtered out, so
        /// index N here is the Nth shown row, not the Nth input record.
        /// </summary>
        private readonly IReadOnlyList<TerminItem> _termine;
        private string _dayName = string.Empty;
        private int _dayNumber;
        private string _dayDesription = string.Empty;
        /// <summary>
        /// Stays null until a caller assigns TeList.
        /// </summary>
        private List<TEDescriptionContainer> _teList;

        public DayListItemContainer(DateTime date, IReadOnlyList<Data.ORM.Termin> termine, AthletTrainingMainModel athletTrainingMainModel)
        {
            _athletTrainingMainModel = athletTrainingMainModel;
            // Date must be assigned before the next line. The query runs eagerly through ToArray,
            // and CreateTerminItem compares each appointment's start and end against Date.Date.
            Date = date;
            // Appointments for which CreateTerminItem returns null are dropped, so only training
            // sessions with a resolvable model and general appointments are kept.
            _termine = termine.Select(CreateTerminItem).Where(x => x != null).ToArray();
        }

        public DateTime Date { get; set; }
        /// <summary>
        /// The flags choose a layout by row count: 1 or 2 rows use the 2-slot group, 3 or 4 rows
        /// the 4-slot group, and 5 or 6 rows the 6-slot group. With 3 rows, slots 1 to 3 of the
        /// 4-slot group show and slot 4 stays hidden. With 0 rows or more than 6, every flag is
        /// false.
        /// </summary>
        public bool ShowTermin1von2 => _termine.Count == 2 || _termine.Count == 1;
        public bool ShowTermin2von2 => _termine.Count == 2;

        public bool ShowTermin1von4 => _termine.Count == 4 || _termine.Count == 3;
        public bool ShowTermin2von4 => _termine.Count == 4 || _termine.Count == 3;
        public bool ShowTermin3von4 => _termine.Count == 4 || _termine.Count == 3;
        public bool ShowTermin4von4 => _termine.Count == 4;

        public bool ShowTermin1von6 => _termine.Count == 6 || _termine.Count == 5;
        public bool ShowTermin2von6 => _termine.Count == 6 || _termine.Count == 5;
        public bool ShowTermin3von6 => _termine.Count == 6 || _termine.Count == 5;
        public bool ShowTermin4von6 => _termine.Count == 6 || _termine.Count == 5;
        public bool ShowTermin5von6 => _termine.Count == 6 || _termine.Count == 5;
        public bool ShowTermin6von6 => _termine.Count == 6;

        //2 Spalten
        public string Termin1Header => _termine.Count > 0 ? _termine[0].Header : null;
        /// <summary>
        /// Each TerminN getter returns null when fewer than N rows exist, so an empty slot binds to
        /// null instead of throwing an index error.
        /// </summary>
        public string Termin1Anfang => _termine.Count > 0 ? _termine[0].Anfang : null;
        public string Termin1Ende => _termine.Count > 0 ? _termine[0].Ende : null;
        public string Termin1Zeile1 => _termine.Count > 0 ? _termine[0].Zeile1 : null;
        public string Termin1Zeile2 => _termine.Count > 0 ? _termine[0].Zeile2 : null;

        public string Termin2Header => _termine.Count > 1 ? _termine[1].Header : null;
        public string Termin2Anfang => _termine.Count > 1 ? _termine[1].Anfang : null;
        public string Termin2Ende => _termine.Count > 1 ? _termine[1].Ende : null;
        public string Termin2Zeile1 => _termine.Count > 1 ? _termine[1].Zeile1 : null;
        public string Termin2Zeile2 => _termine.Count > 1 ? _termine[1].Zeile2 : null;


        //4 Spalten
        public string Termin3Header => _termine.Count > 2 ? _termine[2].Header : null;
        public string Termin3Anfang => _termine.Count > 2 ? _termine[2].Anfang : null;
        public string Termin3Ende => _termine.Count > 2 ? _termine[2].Ende : null;
        public string Termin3Zeile1 => _termine.Count > 2 ? _termine[2].Zeile1 : null;
        public string Termin3Zeile2 => _termine.Count > 2 ? _termine[2].Zeile2 : null;

        public string Termin4Header => _termine.Count > 3 ? _termine[3].Header : null;
        public string Termin4Anfang => _termine.Count > 3 ? _termine[3].Anfang : null;
        public string Termin4Ende => _termine.Count > 3 ? _termine[3].Ende : null;
        public string Termin4Zeile1 => _termine.Count > 3 ? _termine[3].Zeile1 : null;
        public string Termin4Zeile2 => _termine.Count > 3 ? _termine[3].Zeile2 : null;
        
        //6 Spalten
        public string Termin5Header => _termine.Count > 4 ? _termine[4].Header : null;
        public string Termin5Anfang => _termine.Count > 4 ? _termine[4].Anfang : null;
        public string Termin5Ende => _termine.Count > 4 ? _termine[4].Ende : null;
        public string Termin5Zeile1 => _termine.Count > 4 ? _termine[4].Zeile1 : null;
        public string Termin5Zeile2 => _termine.Count > 4 ? _termine[4].Zeile2 : null;

        public string Termin6Header => _termine.Count > 5 ? _termine[5].Header : null;
        public string Termin6Anfang => _termine.Count > 5 ? _termine[5].Anfang : null;
        public string Termin6Ende => _termine.Count > 5 ? _termine[5].Ende : null;
        public string Termin6Zeile1 => _termine.Count > 5 ? _termine[5].Zeile1 : null;
        public string Termin6Zeile2 => _termine.Count > 5 ? _termine[5].Zeile2 : null;

        /// <summary>
        /// Maps one appointment to a row by its TerminType. A training session whose model cannot
        /// be resolved, or any other type, yields null, and the constructor filters that out.
        /// </summary>
        private TerminItem CreateTerminItem(Data.ORM.Termin termin)
        {
            if (termin.TerminType == TrtTerminType_TrainingsEinheit)
            {
                // The start time comes from the model's planned time, but the end time is taken
                // from the appointment itself.
                var teModel = _athletTrainingMainModel.AthletTrTermin.TerminToTEM(termin);
                if (teModel != null)
                {
                    // Zeile1 and Zeile2 show the exercise count and the value-unit figure,
                    // formatted through localized templates.
                    var result = new TerminItem
                    {
                        Header = teModel.Name,
                        Anfang = teModel.PlanedDateTime.ToString(Strings.TRTTimeString),
                        Ende = termin.Ende.ToString(Strings.TRTTimeString),
                        Zeile1 = String.Format(Strings.trTUebungen_value_0, teModel.NrUEbungen),
                        Zeile2 = String.Format(Strings.trTwerteinheitp_value_0, teModel.WertEinheit)
                    };
                    return result;
                }
            }
            else if (termin.TerminType == TrtTerminType_HoTe)
            {
                // A general appointment has no Zeile2, so that slot returns null for it.
                var result = new TerminItem
                {
                    Header = termin.Name,
                    Anfang = termin.Anfang.TimeOfDay == TimeSpan.Zero && termin.Ende.TimeOfDay == TimeSpan.Zero ? "" :    //Ganztag wird als "" dargestellt
                        termin.Anfang.Date != Date.Date ? Strings.TRTUnclear_NotBeginningToday :
                        termin.Anfang.ToString(Strings.TRTTimeString),
                    Ende = termin.Anfang.TimeOfDay == TimeSpan.Zero && termin.Ende.TimeOfDay == TimeSpan.Zero ? "" :    //Ganztag wird als "" dargestellt
                        termin.Ende.Date != Date.Date ? Strings.TRTUnclear_NotEndingToday : 
                        termin.Ende.ToString(Strings.TRTTimeString),
                    Zeile1 = termin.Beschreibung
                };
                return result;
            }

            return null;
        }

        public string DayName
        {
            get => _dayName;
            set => _dayName = value;
        }

        public int DayNumber
        {
            get => _dayNumber;
            set => _dayNumber = value;
        }

        public string DayDesription
        {
            get => _dayDesription;
            set => _dayDesription = value;
        }

        public List<TEDescriptionContainer> TeList
        {
            get => _teList;
            set => _teList = value;
        }
    }

    /// <summary>
    /// One displayed appointment slot. Every value is already formatted text, ready for binding.
    /// </summary>
    public class TerminItem
    {
        public string Header { get; set; }
        public string Anfang { get; set; }
        public string Ende { get; set; }
        public string Zeile1 { get; set; }
        public string Zeile2 { get; set; }
    }

    /// <summary>
    /// Carries one training unit's name, date, time, value units and exercise list for the report.
    /// Nothing in this class fills these values.
    /// </summary>
    public class TEDescriptionContainer
    {
        public string Name { get; set; }
        public string Datum { get; set; }
        private string _teName = string.Empty;
        public DateTime Time { get; set; }
        public double Werteinheiten { get; set; }
        private TrainingEinheitModel _tEModel;
        private string _teDescription = string.Empty;
        /// <summary>
        /// Stays null until a caller assigns UebungsList.
        /// </summary>
        private List<UebungDescriptionContainer> _uebungsList;


        public string TeName
        {
            get => _teName;
            set => _teName = value;
        } 

        public string TeDescription
        {
            get => _teDescription;
            set => _teDescription = value;
        }

        public TrainingEinheitModel TEModel
        {
            get => _tEModel;
            set => _tEModel = value;
        }

        public List<UebungDescriptionContainer> UebungsList
        {
            get => _uebungsList;
            set => _uebungsList = value;
        }
    }

    /// <summary>
    /// Describes one exercise in a training unit, with two text descriptions, pause and detail
    /// text, and up to four pictures.
    /// </summary>
    public class UebungDescriptionContainer
    {
        public string Pausen { get; set; }
        public string Details { get; set; }
        private string _name = string.Empty;

        public string Name
        {
            get => _name;
            set => _name = value;
        }
        private string _param1And2 = string.Empty;
        public string Param1And2
        {
            get => _param1And2;
            set => _param1And2 = value;
        }
        private string _extraText = string.Empty;
        public string ExtraText
        {
            get => _extraText;
            set => _extraText = value;
        }
        private string _description1 = string.Empty;
        public string Description1
        {
            get => _description1;
            set => _description1 = value;
        }
        private string _description2 = string.Empty;
        public string Description2
        {
            get => _description2;
            set => _description2 = value;
        }
        /// <summary>
        /// Pictures are kept as raw byte arrays, and all four are null unless set.
        /// </summary>
        private byte[] _picture1;

        public byte[] Picture1
        {
            get => _picture1;
            set => _picture1 = value;
        }
        private byte[] _picture2;

        public byte[] Picture2
        {
            get => _picture2;
            set => _picture2 = value;
        }

        public byte[] Picture3 { get; set; }
        public byte[] Picture4 { get; set; }
    }


    /// <summary>
    /// Root object of the report. Callers set From, To and TrainingMainModel, then call
    /// updateReportData to build WeekList.
    /// </summary>
    public class TrainingReportModel
    {
        public byte[] HeaderLogo { get; set; }
        public byte[] FooterLogo { get; set; }
        public string LicenseStatus { get; set; }

        public DateTime From { get; set; }
        public DateTime To { get; set; }

        private TEMCacheModel _tEMChache;
        private TrainingCommonDataModel _trtCommonModel;
        private AthletTrainingMainModel _trainingMainModel;

        public TEMCacheModel TEMChache
        {
            get => _tEMChache;
            set => _tEMChache = value;
        }
        public TrainingCommonDataModel TrtCommonModel
        {
            get => _trtCommonModel;
            set => _trtCommonModel = value;
        }
        public AthletTrainingMainModel TrainingMainModel
        {
            get => _trainingMainModel;
            set => _trainingMainModel = value;
        }

        public List<WeekListItemContainer> WeekList { get; set; }

        /// <summary>
        /// Replaces WeekList with a new list on every call, so earlier week items are discarded,
        /// not merged.
        /// </summary>
        public void updateReportData()
        {
            WeekList = new List<WeekListItemContainer>();

            // Starts at the date ModelTools.getFirstDayOfWeek returns for From, with time
            // stripped. Weeks therefore begin on that day even when From falls mid-week.
            DateTime date = ModelTools.getFirstDayOfWeek(From).Date;
            // Only the date part of To counts, and a week starting on To's date is still included.
            // If the start is day D and To is D+13, weeks D and D+7 are built, and D+14 stops the
            // loop. If To falls before the start, the list stays empty.
            while (date <= To.Date)
            {
                // Every week receives the same _trainingMainModel reference, so it must be
                // assigned before this method runs.
                WeekListItemContainer item = new WeekListItemContainer(date, _trainingMainModel);
                WeekList.Add(item);
                date += TimeSpan.FromDays(7);
            }
        }
    }

}
