/*
 * Picks the DataTemplate for a ColumnViewModel by finding the resource named after its Settings
 * value plus "Template", searched from the container.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.ViewModels
{
    public class MyColumnTemplateSelector : DataTemplateSelector
    {

        public MyColumnTemplateSelector()
        {
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var viewModel = (ColumnViewModel)item;
            return (DataTemplate)((Control)container).FindResource(viewModel.Settings.ToString() + "Template");
        }
    }
}
