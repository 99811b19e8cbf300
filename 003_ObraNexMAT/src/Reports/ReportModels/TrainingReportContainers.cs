/*
 * Declares report containers: an empty TrainingReportContainers class and
 * TrainingReportHeaderContainer, which stores a time range label, a summary text and three logo
 * byte arrays behind plain get/set properties.
 */
namespace ObraNex.MAT.Reports.ReportModels
{
    /// <summary>
    /// Enthält Objekt, um die Primärdaten-Objekte in einer Liste lesbarer zu halten
    /// </summary>
    public class TrainingReportContainers
    {
        public TrainingReportContainers()
        {
        }
    }

    public class TrainingReportHeaderContainer
    {
        #region Pflichtparameter
        #region StaticDataMembers
        #endregion StaticDataMembers

        #region MemberAttributes
        /// <summary>
        /// Empty-string defaults mean the getters return a non-null string unless null is assigned.
        /// </summary>
        private string _timeRangeString = string.Empty; // Zeitraum-Bezeichnung
        private string _timeRangeSummary = string.Empty; // Zusammenfassung über den Zeitraum
        #endregion MemberAttributes
        #endregion Pflichtparameter

        #region Optionalparameter
        #region StaticDataMembers
        #endregion StaticDataMembers

        #region MemberAttributes
        /// <summary>
        /// The logo arrays are preallocated with configured lengths; the setters replace the whole
        /// array rather than copying into it.
        /// </summary>
        private byte[] _userLogo1 = new byte[global::MAT.OutlineSettings.SelectWindow(95500)];
        private byte[] _userLogo2 = new byte[global::MAT.OutlineSettings.SelectWindow(95504)];
        private byte[] _obranexLogo = new byte[global::MAT.OutlineSettings.SelectWindow(95508)];
        #endregion MemberAttributes
        #endregion Optionalparameter

        public TrainingReportHeaderContainer() { }

        public string TimeRangeString { get => _timeRangeString; set => _timeRangeString = value; }
        public string TimeRangeSummary { get => _timeRangeSummary; set => _timeRangeSummary = value; }
        public byte[] UserLogo1 { get => _userLogo1; set => _userLogo1 = value; }
        public byte[] UserLogo2 { get => _userLogo2; set => _userLogo2 = value; }
        public byte[] ObranexLogo { get => _obranexLogo; set => _obranexLogo = value; }
    }
}
