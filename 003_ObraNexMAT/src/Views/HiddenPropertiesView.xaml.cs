/*
 * Window code-behind whose buttons run view-model commands. A button's Tag holds an ICommand,
 * which runs with a DataController over UEbungsVorlageModelList. The copy button wraps the
 * selected UEbungModel in an UebungModelRow for CopyUebungCommand. Attached lets XAML attach any
 * sequence to an element as Values.
 */
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for HiddenPropertiesView.xaml
    /// </summary>
    public partial class HiddenPropertiesView : Window
    {
        public HiddenPropertiesView()
        {
            InitializeComponent();
        }

        // The bulk changes apply to the listed exercise templates, as the grid's rows did.
        private void OnChangeAll(object sender, RoutedEventArgs e)
            => ((System.Windows.Input.ICommand)((Button)sender).Tag).Execute(new DevExpress.Data.DataController(((HiddenPropertiesViewModel)DataContext).UEbungsVorlageModelList));

        private void OnCopyUebung(object sender, RoutedEventArgs e)
        {
            // Nothing is copied with no selection or a non-UEbungModel item.
            if (Uebungen.SelectedItem is Models.UEbungModel uebung)
                ((HiddenPropertiesViewModel)DataContext).CopyUebungCommand(new UebungModelRow { UebungModel = uebung });
        }
    }

    public class Attached : DependencyObject
    {
        /// <summary>
        /// Defaults to null, so GetValues returns null where Values was never set.
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.RegisterAttached("Values", typeof(System.Collections.IEnumerable), typeof(Attached), new FrameworkPropertyMetadata(null));

        public static void SetValues(UIElement element, System.Collections.IEnumerable value)
        {
            element.SetValue(ValuesProperty, value);
        }

        public static System.Collections.IEnumerable GetValues(UIElement element)
        {
            return (System.Collections.IEnumerable)element.GetValue(ValuesProperty);
        }
    }
}
