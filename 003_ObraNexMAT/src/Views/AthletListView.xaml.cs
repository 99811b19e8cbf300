/*
 * Code-behind that passes the athlete list's UI events to the SelectionTableViewModel in
 * DataContext. Search text sets a filter on each subgroup's Personen view, tree selection sets
 * SelectedItem, and a double-clicked calendar entry runs TerminDoppelklickCommand. Every handler
 * casts DataContext directly, so any other context type throws InvalidCastException.
 */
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
            InitializeComponent();
        }

        // The search box filters the athletes of every subgroup through FilterAthletsCommand.
        private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            var vm = (ViewModels.SelectionTableViewModel)DataContext;
            foreach (var subgruppe in System.Linq.Enumerable.SelectMany(vm.Gruppen, x => x.SubGroups))
                System.Windows.Data.CollectionViewSource.GetDefaultView(subgruppe.Personen).Filter = person =>
                {
                    // The box's text is read each time the filter runs, and the command decides by
                    // setting args.Accepted.
                    var args = new DevExpress.Xpf.Accordion.AccordionCustomItemFilterEventArgs(person, ((TextBox)sender).Text);
                    vm.FilterAthletsCommand.Execute(args);
                    return args.Accepted;
                };
        }

        private void OnSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
            => ((ViewModels.SelectionTableViewModel)DataContext).SelectedItem = e.NewValue;

        // A double-click on a day-calendar entry hands it to the view model as the scheduler did.
        private void OnTerminDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Nothing happens with no selection or a non-StartSeiteTerminViewModel item. Only the
            // entry's ID is passed on.
            if (((ListBox)sender).SelectedItem is ViewModels.StartSeiteTerminViewModel termin)
                ((ViewModels.SelectionTableViewModel)DataContext).TerminDoppelklickCommand.Execute(
                    new DevExpress.Xpf.Scheduling.AppointmentWindowShowingEventArgs(null, new DevExpress.Xpf.Scheduling.AppointmentItem { Id = termin.ID }, null));
        }
    }
}
