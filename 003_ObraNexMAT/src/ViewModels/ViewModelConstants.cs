using System;
using System.Configuration;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    /// <summary>
    /// The four base categories of a target distribution, with the keys the training setup reads
    /// the distribution by.
    /// </summary>
    internal static class WerteinheitenCategoriesModel
    {
        public static readonly Guid IdKraft = Guid.Parse("86537AA1-05F7-43A9-9200-6516A2B502E2");
        public static readonly Guid IdKraftAusdauer = Guid.Parse("3716A76C-140B-46A7-B694-0AE031708BC0");
        public static readonly Guid IdAusdauer = Guid.Parse("484DFD93-32E9-47A9-BD49-8B21B5F143C0");
        public static readonly Guid IdAgt = Guid.Parse("5C3D2806-BC0B-416B-9628-7D9431F2FC0F");
    }

    internal static class Trainingstag
    {
        public const int Montag = (int)DayOfWeek.Monday;
    }

    internal static class MladuaServer
    {
        /// <summary>
        /// One-based slots of an isometric action's ArrayData (MldAction.ArrayDataIndex): the knee
        /// angle and the maximal force, of both legs or of the one leg the action measures.
        /// </summary>
        public enum TestValues
        {
            Konzentrische_20_Nendoarayindex = (int)MldAction.ArrayDataIndex.Winkel + 1,
            FmaxBeide = (int)MldAction.ArrayDataIndex.MaxKraft + 1,
            Fmax_Links = (int)MldAction.ArrayDataIndex.MaxKraft + 1,
            Fmax_Rechts = (int)MldAction.ArrayDataIndex.MaxKraft + 1
        }
    }

    internal enum TrainingLevel
    {
        TL_Anfänger,
        TL_Fortgeschritten,
        TL_unbekannt
    }

    internal enum SelectionEnum
    {
        unknown
    }

    /// <summary>
    /// Termin.TerminType values the export writes and the import reads: the kinds of TerminModel,
    /// which the calendar and the providers use.
    /// </summary>
    internal enum DorraTiaAT_AppointmentType
    {
        TestSuite = Models.TerminModel.IS_PLANNED_TEST,
        Termin = Models.TerminModel.IS_KALENDERTERMIN,
        Training = Models.TerminModel.IS_TRAINING,
        PhaseType = Models.TerminModel.IS_PHASE
    }

    /// <summary>
    /// Kategorien.Darstellung of endurance categories.
    /// </summary>
    internal enum TETypeDarstellung
    {
        AUSDAUER_ID = 1
    }

    /// <summary>
    /// The endurance exercise category (as the goal editor names it).
    /// </summary>
    internal static class Strategie
    {
        public const string AusdauerID = "f168b15f-3f62-43bc-9261-0c91154569e9";
    }

    /// <summary>
    /// The goal editor keeps the base categories out of the extra-category choice; the id of the
    /// standard endurance-sport category is not known here, so none is kept out for it.
    /// </summary>
    internal static class DBConstants
    {
        public static readonly string STANDARD_AUSDAUERSPORT_ID = Guid.Empty.ToString();
    }

    /// <summary>
    /// View index of AthletTrainingMainModel.getSprechblasenText for a selected training unit.
    /// </summary>
    internal static class DateBau
    {
        public const int Date_Time = 1;
    }

    internal static class SettingsNames
    {
        public const string MigratedSettingsKey = "MigratedFromCyc";
    }

    /// <summary>
    /// Limits and folders of exercise template images and videos; the folders come from App.config.
    /// </summary>
    internal static class CommonData
    {
        public const long Images_MaxLength = 200 * 1024;
        public static string CDNBilderÜbungsvorlageBasisordner => ConfigurationManager.AppSettings["CDNBilderUebungsvorlageBasisordner"];
        public static string CDNVideoÜbungsverlageBasisordner => ConfigurationManager.AppSettings["CDNVideoUebungsvorlageBasisordner"];
    }

    internal static class AssemblyVersion
    {
        public static string Product => typeof(AssemblyVersion).Assembly.GetName().Version.ToString();
    }

    /// <summary>
    /// Serilog message templates of the export.
    /// </summary>
    internal static class MAT_Main
    {
        public const string LogLocation_ExportService_ExportSingle_ActionleseException_1 = "Export: reading action {ActionID} of test {TestID} failed";
        public const string LogLocation_ExportService_ExportSingle_AbortEnd_1 = "Export: test {TestID} aborted";
        public const string LogLocation_ExportService_ExportSingle_EinzeltrainingOhneEinheit_1 = "Export: training appointment without training unit skipped";
        public const string LogLocation_ExportService_ExportSingle_WarnungNurDie28UebungenExportiert_1 = "Export: training unit with more than 28 exercises skipped";
        public const string LogLocation_ExportService_ExportSingle_FehlerBeimExportVonAthlet_1 = "Export of athlete {AthleteID} failed";
        public const string LogLocation_ExportService_ExportSingle_FailedParsingKonfigurationsTabDetails_1 = "Export: training configuration details of {PersonID} could not be read";
        public const string LogLocation_ExportService_ExportSingle_FailedReadingForceCurveData_1 = "Export: force curve of action {ActionID} could not be read";
    }

    internal static class TestSettings
    {
        /// <summary>
        /// Allowed deviation of an isometric action's knee angle from 70 or 100 degrees.
        /// </summary>
        public const double TestsAngleTolerance = 5;
    }
}
