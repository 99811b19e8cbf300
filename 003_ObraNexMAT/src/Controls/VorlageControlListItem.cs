/*
 * Holds one template model and a flag for large display as bindable properties; each setter goes
 * through SetValue, which notifies bindings when the value changes.
 */
using DevExpress.Mvvm;
using ObraNex.MAT.Models;


namespace ObraNex.MAT.Controls
{
    public class VorlageControlListItem : ViewModelBase
    {
        public VorlageControlListItem()
        {
        }

        private UEbungsVorlageModel _vorlageModel;
        public UEbungsVorlageModel VorlageModel
        {
            get { return _vorlageModel; }
            set { this.SetValue(ref _vorlageModel, value); }
        }

        private bool _displayBig;
        public bool DisplayBig
        {
            get { return _displayBig; }
            set { this.SetValue(ref _displayBig, value); }
        }
    }
}
