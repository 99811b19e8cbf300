/*
 * Main themed window that takes its view model through a property, which also makes it the
 * DataContext. It relays two window events to that view model's commands: the window closing runs
 * ClosedCommand, and a tab closing runs TabRemoveCommand.
 */
using ObraNex.MAT.ViewModels;
using System.Windows;
using ObraNex.MAT.Workspaces;
using DevExpress.Xpf.Core;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : ThemedWindow
    {
        #region constructor

        public MainWindow()
        {
            InitializeComponent();
        }

        #endregion constructor

        public MainViewModel MainViewModel
        {
            set
            {
                // The DataContext is set together with the field, so every XAML binding switches
                // to the new view model.
                _mainViewModel = value;
                this.DataContext = _mainViewModel;
            }
            get { return _mainViewModel; }
        }
        private MainViewModel _mainViewModel;

        /// <summary>
        /// The null-conditional call means that closing the window before MainViewModel is set runs
        /// no command.
        /// </summary>
        private void OnClosed(object sender, System.EventArgs e) => _mainViewModel?.ClosedCommand.Execute(null);

        /// <summary>
        /// The sender's DataContext is the tab's item; it is wrapped in a
        /// TabControlTabHidingEventArgs so the command receives the item to remove.
        /// </summary>
        private void OnTabClose(object sender, RoutedEventArgs e)
            => _mainViewModel?.TabRemoveCommand.Execute(new TabControlTabHidingEventArgs(((FrameworkElement)sender).DataContext));
    }
}
