/*
 * Turns a mouse-button event on a DevExpress GridControl into the ColumnViewModel of the clicked
 * column header, or null. It copies the event's click count onto that view model. A click anywhere
 * other than a header or its glyph yields null.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using ObraNex.MAT.Models;

namespace ObraNex.MAT.ViewModels
{
    internal class GetColumnConverter : EventArgsConverterBase<MouseButtonEventArgs>
    {
        protected override object Convert(object sender, MouseButtonEventArgs args)
        {
            GridControl grid = sender as GridControl;
            if (grid == null)
            {
                return null;
            }

            // Assumes the grid's view is a TableView; any other view type makes this cast throw.
            TableViewHitInfo hitInfo = ((TableView)grid.View).CalcHitInfo(args.OriginalSource as DependencyObject);

            //Ensure that the user did not click on the border of a column header:
            if (hitInfo != null && (hitInfo.HitTest == TableViewHitTest.ColumnHeader ||
                                    hitInfo.HitTest == TableViewHitTest.ColumnHeaderGlyph))
            {
                // A column whose DataContext is not a ColumnViewModel gives null here, and null is
                // returned.
                var columnViewModel = (hitInfo.Column.DataContext as ColumnViewModel);
                if (columnViewModel != null)
                    columnViewModel.ClickCount = args.ClickCount;
                return columnViewModel;
            }

            return null;
        }
    }
}
