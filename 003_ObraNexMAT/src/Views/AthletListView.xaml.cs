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
    }
}
