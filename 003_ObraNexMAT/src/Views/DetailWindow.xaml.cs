/*
 * Window code-behind that passes its closed event on to the view model's close command.
 */
using System.Windows;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für DetailWindow.xaml
    /// </summary>
    internal partial class DetailWindow : Window
    {
        public DetailWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The DataContext must be a DetailWindowViewModel, or this cast fails.
        /// </summary>
        private void OnClosed(object sender, System.EventArgs e) => ((ViewModels.DetailWindowViewModel)DataContext).ClosedCommand.Execute(null);
    }
}
