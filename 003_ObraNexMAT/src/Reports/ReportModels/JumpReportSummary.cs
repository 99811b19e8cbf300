/*
 * Holds preformatted text for a jump report summary: three values each for Fmax, EsDiff and SPos,
 * namely an athlete value, a reference value and a ZielWert value. All nine are plain strings with
 * public getters and setters and no logic, so any number formatting has to be done by the caller
 * before assignment.
 */
namespace ObraNex.MAT.Reports.ReportModels
{
    public class JumpReportSummary
    {
        /// <summary>
        /// These fields stay null until set, so a consumer reading an unset value gets null rather
        /// than an empty string.
        /// </summary>
        private string _fmaxAthlet;
        private string _fmaxReference;
        private string _fmaxZielWert;
        private string _esDiffAthlet;
        private string _esDiffReference;
        private string _esDiffZielWert;
        private string _sPosAthlet;
        private string _sPosReference;
        private string _sPosZielWert;

        public string FmaxAthlet
        {
            get => _fmaxAthlet;
            set => _fmaxAthlet = value;
        }

        public string FmaxReference
        {
            get => _fmaxReference;
            set => _fmaxReference = value;
        }

        public string FmaxZielWert
        {
            get => _fmaxZielWert;
            set => _fmaxZielWert = value;
        }

        public string EsDiffAthlet
        {
            get => _esDiffAthlet;
            set => _esDiffAthlet = value;
        }

        public string EsDiffReference
        {
            get => _esDiffReference;
            set => _esDiffReference = value;
        }

        public string EsDiffZielWert
        {
            get => _esDiffZielWert;
            set => _esDiffZielWert = value;
        }

        public string SPosAthlet
        {
            get => _sPosAthlet;
            set => _sPosAthlet = value;
        }

        public string SPosReference
        {
            get => _sPosReference;
            set => _sPosReference = value;
        }

        public string SPosZielWert
        {
            get => _sPosZielWert;
            set => _sPosZielWert = value;
        }
    }
}
