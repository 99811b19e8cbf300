/*
 * Carries the header fields of a jump report as mutable properties. The text fields start null,
 * the title starts from a localized resource string, and the three logo byte arrays start
 * preallocated. Callers fill an instance by setting properties before passing it on, and no member
 * validates or formats what it is given.
 */
namespace ObraNex.MAT.Reports.ReportModels
{
    public class JumpReportHeader
    {
        /// <summary>
        /// Defaults to a resource string, so Title stays non-null unless a caller assigns null.
        /// </summary>
        private string _title = Strings.LoadedJumpReportModel_Title;
        private string _personName;
        private string _testDate;
        private string _weight;
        private string _comment;
        private string _preTest;
        private string _reference;
        /// <summary>
        /// Each logo starts as a zero-filled array of the same fixed length; the setter replaces
        /// the array reference rather than copying into the existing buffer.
        /// </summary>
        private byte[] _userLogo1 = new byte[524288];
        private byte[] _userLogo2 = new byte[524288];
        private byte[] _obranexLogo = new byte[524288];

        public string Title
        {
            get => _title;
            set => _title = value;
        }

        public string PersonName
        {
            get => _personName;
            set => _personName = value;
        }

        public string TestDate
        {
            get => _testDate;
            set => _testDate = value;
        }

        public string Weight
        {
            get => _weight;
            set => _weight = value;
        }

        public string Comment
        {
            get => _comment;
            set => _comment = value;
        }

        public string PreTest
        {
            get => _preTest;
            set => _preTest = value;
        }

        public string PreTestWeight { get; set; }

        public string PreTestComment { get; set; }

        public string Reference
        {
            get => _reference;
            set => _reference = value;
        }

        public byte[] UserLogo1
        {
            get => _userLogo1;
            set => _userLogo1 = value;
        }

        public byte[] UserLogo2
        {
            get => _userLogo2;
            set => _userLogo2 = value;
        }

        public byte[] ObranexLogo
        {
            get => _obranexLogo;
            set => _obranexLogo = value;
        }
    }
}
