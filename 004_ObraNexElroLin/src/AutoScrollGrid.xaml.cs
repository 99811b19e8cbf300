/*
 * A list box that scrolls each newly selected item into view after the base selection handling has
 * run.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.ElroLin
{
    public class AutoScrollListBox : ListBox
    {
        public AutoScrollListBox() { }
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            ScrollIntoView(SelectedItem);
        }
    }
}
