using System.Windows.Controls;


namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for AthletListView.xaml
    /// </summary>
    public partial class AthletListView : UserControl
    {
        public AthletListView()
        {
            // Builds the control from its XAML; bindings resolve from the inherited data context.
            InitializeComponent();
        }

        private void OnSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
            => ((ViewModels.SelectionTableViewModel)DataContext).SelectedItem = e.NewValue;

        // A double-click on a day-calendar entry hands it to the view model as the scheduler did.
        private void OnTerminDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (((ListBox)sender).SelectedItem is ViewModels.StartSeiteTerminViewModel termin)
                ((ViewModels.SelectionTableViewModel)DataContext).TerminDoppelklickCommand.Execute(
                    new DevExpress.Xpf.Scheduling.AppointmentWindowShowingEventArgs(null, new DevExpress.Xpf.Scheduling.AppointmentItem { Id = termin.ID }, null));
        }
    }
}
