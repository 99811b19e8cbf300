/*
 * Holds a caption, detail text and an error flag as bindable properties. Each setter goes through
 * SetValue, which stores the new value and raises a property-changed notification so that bound
 * views update.
 */
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    public class UploadWaitIndicator : BindableBase
    {
        private string _details;
        private string _caption;
        private bool _isError;

        public string Caption
        {
            get { return _caption; }
            set { SetValue(ref _caption, value); }
        }
        public string Details
        {
            get { return _details; }
            set { SetValue(ref _details, value); }
        }
        public bool IsError
        {
            get { return _isError; }
            set { SetValue(ref _isError, value); }
        }

    }
}
