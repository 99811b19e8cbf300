/*
 * Start-up window with a wait indicator whose text and visibility callers control through
 * DisplayText and ShowWait.
 */
using System.Windows;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für InitScreen.xaml
    /// </summary>
    public partial class InitScreen : Window
    {
        private string _displayText = Strings.InitScreen_DisplayText_Default;

        public InitScreen()
        {
            InitializeComponent();
        }

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                _displayText = value;
                // Writes the text straight to the indicator; no change notification is raised.
                MainWaitIndicator.Content = _displayText;
            }
        }

        public void ShowWait(bool show)
        {
            // Hidden keeps the indicator's layout space, unlike Collapsed.
            MainWaitIndicator.Visibility = show ? Visibility.Visible: Visibility.Hidden;
        }
    }
}
