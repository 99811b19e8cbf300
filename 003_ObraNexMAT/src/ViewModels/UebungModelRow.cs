/*
 * Wraps one exercise model as a bindable row with a category colour brush, a popup flag and a
 * selection flag. SetValue raises change notification only when the value differs. Assigning
 * UebungModel does not refresh the colour, so callers assign it first and then call update, which
 * derives the brush from the template category.
 */
using DevExpress.Mvvm;
using System.Windows;
using System.Windows.Media;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    public class UebungModelRow: ViewModelBase
    {
        private UEbungModel _uebungModel;
         public SolidColorBrush KategorieColor
        {
            get
            {
                return _kategorieColor;
            }
            set
            {
                SetValue(ref _kategorieColor, value);
            }
        }
        
        public UEbungModel UebungModel
        {
            get
            {
                return _uebungModel;
            }
            set
            {
                SetValue(ref _uebungModel, value);
            }
        }
        private bool _showPopUp;
        public bool ShowPopUp
        {
            get
            {
                return _showPopUp;
            }
            set
            {
                SetValue(ref _showPopUp, value);
            }
        }

        private bool _isSelected;
        /// <summary>
        /// Starts gray, so a row shows the fallback colour until syncColor runs.
        /// </summary>
        private SolidColorBrush _kategorieColor = new SolidColorBrush(Colors.Gray);

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // The flag is mirrored into the wrapped model, so UebungModel must be assigned
                // before this setter runs or the access throws.
                _uebungModel.IsSelected = value;
                RaisePropertyChanged(nameof(_uebungModel));
            }
        }

        public UebungModelRow()
        {
        }

        public void syncColor()
        {
            // Any missing link among model, template and category yields gray.
            if (_uebungModel != null )
            {
                if (_uebungModel.VorlageModel != null && _uebungModel.VorlageModel.Kategorie != null)
                {
                    KategorieColor = ViewModelTools.IntToColorBrush(_uebungModel.VorlageModel.Kategorie.Farbe);
                }
                else
                {
                    KategorieColor = new SolidColorBrush(Colors.Gray);
                }
            }
            else
            {
                KategorieColor = new SolidColorBrush(Colors.Gray);
            }
        }

        public void update()
        {
            syncColor();

        }
    }
}
