/*
 * Holds the title text, its brush and the info of one legend entry for binding. Each setter goes
 * through SetValue, so a change notification is raised only when the new value differs from the
 * old one.
 */
using System.Windows.Media;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    public class KategorieVerteilungLegendItemViewModel : ViewModelBase
    {
        private string _titleText;
        private SolidColorBrush _titleTextBrush;
        private string _info;

        #region Properties

        public string TitleText
        {
            get => _titleText;
            set => SetValue(ref _titleText, value);
        }

        public SolidColorBrush TitleTextBrush
        {
            get => _titleTextBrush;
            set => SetValue(ref _titleTextBrush, value);
        }

        public string Info
        {
            get => _info;
            set => SetValue(ref _info, value);
        }

        #endregion
    }
}
