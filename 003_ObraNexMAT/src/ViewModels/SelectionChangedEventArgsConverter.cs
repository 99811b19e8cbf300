/*
 * Turns a selection-change event into the sending ComboBox's SelectedIndex for a bound command.
 */
using System;
using DevExpress.Mvvm.UI;
using System.Windows.Controls;

namespace ObraNex.MAT.ViewModels
{
    public class SelectionChangedEventArgsConverter : EventArgsConverterBase<SelectionChangedEventArgs> 
    { 
        protected override object Convert(object sender, SelectionChangedEventArgs args) 
        { 
            // Stays -1 when the sender is null.
            int selectedPageIndex = -1;
            ComboBox cb = (ComboBox)sender;
            if (cb != null)
            {
                selectedPageIndex = cb.SelectedIndex;
            }
            return selectedPageIndex;
        }
    }
}
