using System.Configuration;

namespace ObraNex.MAT
{
    public static class Consts
    {
        /// <summary>The licence service address comes from App.config.</summary>
        public static string LicenseServer => ConfigurationManager.AppSettings["LicenseServer"];
        public const string SERIAL_NUMBER = "SerialNumber";
        public const string OBRANEX_HASH_SALT = "ObraNex";
    }

    public static class Constants
    {
        // Indices of the result filter list in the order VorlageFilterViewModel fills it.
        public const int AUSFUEHRUNG_RESULTATE_ALLE = 0;
        public const int AUSFUEHRUNG_RESULTATE_OHNE = 1;
        public const int AUSFUEHRUNG_RESULTATE_KONTROLLE = 2;
        public const int AUSFUEHRUNG_RESULTATE_TEST = 3;
        public const string MAT_FEEDBACK_FOLLOW_PARAMETER = "MatFeedbackFollowParameter";
    }

    /// <summary>Keys of the local settings file.</summary>
    public static class res
    {
        public const string DBClass = "DefaultProvider";
        public const string DBName = "DefaultConnectionString";
    }

    public static class TimeSpans
    {
        /// <summary>Seconds during which a further error message is not shown.</summary>
        public const double LastErrorShowTimeOut = 5;
    }

    /// <summary>Value-unit types (Kategorien.WertEinheitType/TEDarstellung), load divisions and display kinds.</summary>
    public static class Defines
    {
        public const int WERTEINHEIT_TYPE_Weight_Frequency = 1;
        public const int WERTEINHEIT_TYPE_Spped_Frequency = 2;
        public const int WERTEINHEIT_TYPE_Weight_Spped_Frequency = 3;
        public const int WERTEINHEIT_TYPE_Weight_Number = 4;
        public const int WERTEINHEIT_TYPE_Speed_Number = 5;
        public const int WERTEINHEIT_TYPE_Number = 6;

        // Load zones 1..4 (Belastungsbereich.BereichID) fill the four resistance slots.
        public const int WERTEINHEIT_DIVISIONS = 4;
        public const int WERTEINHEIT_FIRST_BELASTUNG_DIVISION = 1;
        public const int WERTEINHEIT_BELASTUNG_ZIEHEN = 0;
        public const int WERTEINHEIT_BELASTUNG_HALTEN = WERTEINHEIT_DIVISIONS - 1;

        public const int DARSTELLUNG_SETS = 0;
        public const int DARSTELLUNG_TWOD_NUMBER = WERTEINHEIT_TYPE_Weight_Number;
    }
}

namespace ObraNex.MAT
{
    // Termin.TerminType values as AthletTermineModel reads them: 0 general, 2 training unit, 3 test.

    public static class TrainingConstants
    {
        public const int TerminTypeTrainigseinheit = (int)DorraTiaATTerminType.Trainingseinheit;
    }

    public enum DorraTiaATTerminType
    {
        Allgemein = 0,
        Trainingseinheit = 2,
        Wettkampf = 3
    }

    public static class CalendarAthletenBezugOfGroupTermin
    {
        public const int TerminUndefiniert = (int)DorraTiaATTerminType.Allgemein;
        public const int TerminEntwicklungsphase = 1;
        public const int TerminBerechneteTrainingseinheit = (int)DorraTiaATTerminType.Trainingseinheit;
    }
}
