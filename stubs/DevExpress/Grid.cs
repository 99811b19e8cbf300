// Stand-in for DevExpress.Xpf.Grid and DevExpress.Data.DataController: plain WPF classes whose rows are the items of ItemsSource.
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Xpf.Grid
{
    public class GridControl : System.Windows.Controls.Control
    {
        public const int InvalidRowHandle = int.MinValue + 1;

        private DataViewBase _view;

        public IEnumerable ItemsSource { get; set; }

        public DataViewBase View
        {
            get => _view;
            set
            {
                _view = value;
                if (value != null)
                    value.Grid = this;
            }
        }

        public object GetRow(int rowHandle)
            => rowHandle >= 0 && ItemsSource != null ? ItemsSource.Cast<object>().ElementAtOrDefault(rowHandle) : null;

        /// <summary>
        /// Always null in this stub, unlike DevExpress, which returns the grouped value of a group
        /// row.
        /// </summary>
        public object GetGroupRowValue(int rowHandle) => null;

        internal int GetRowHandle(object item)
        {
            int index = ItemsSource == null ? -1 : ItemsSource.Cast<object>().ToList().IndexOf(item);
            return index < 0 ? InvalidRowHandle : index;
        }
    }

    public abstract class DataViewBase : System.Windows.Controls.Control
    {
        public GridControl Grid { get; internal set; }

        public int GetRowHandleByMouseEventArgs(MouseEventArgs e)
            => Grid == null || !(e.OriginalSource is FrameworkElement element) ? GridControl.InvalidRowHandle : Grid.GetRowHandle(element.DataContext);
    }

    public enum TableViewHitTest { None, ColumnHeader, ColumnHeaderGlyph, Row }

    public enum CardViewHitTest { None, Card, CardHeader, GroupRow }

    public class TableViewHitInfo
    {
        public TableViewHitInfo(TableViewHitTest hitTest, GridColumn column)
        {
            HitTest = hitTest;
            Column = column;
        }

        public TableViewHitTest HitTest { get; }
        public GridColumn Column { get; }
    }

    public class CardViewHitInfo
    {
        public CardViewHitInfo(CardViewHitTest hitTest) { HitTest = hitTest; }
        public CardViewHitTest HitTest { get; }
    }

    public class TableView : DataViewBase
    {
        /// <summary>
        /// Only ever reports a column header or nothing, unlike DevExpress, which also reports rows
        /// and other grid parts.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            for (var current = element; current != null; current = LogicalTreeHelper.GetParent(current))
                if (current is GridColumn column)
                    return new TableViewHitInfo(TableViewHitTest.ColumnHeader, column);
            return new TableViewHitInfo(TableViewHitTest.None, null);
        }
    }

    public class CardView : DataViewBase
    {
        public CardViewHitInfo CalcHitInfo(Point point)
            => new CardViewHitInfo(InputHitTest(point) is FrameworkElement element && Grid?.GetRowHandle(element.DataContext) >= 0 ? CardViewHitTest.Card : CardViewHitTest.None);
    }

    public class GridColumn : FrameworkContentElement { }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(object row) { Row = row; }
        public object Row { get; }
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(object row) { Row = row; }
        public object Row { get; }
    }

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }
}

namespace DevExpress.Data
{
    public class DataController
    {
        public DataController(IEnumerable rows) { Rows = rows; }
        public IEnumerable Rows { get; }
        /// <summary>
        /// Gives the rows in their given order with no filter or sort, unlike DevExpress, which
        /// applies the grid's current filter and sorting.
        /// </summary>
        public IEnumerable GetAllFilteredAndSortedRows() => Rows ?? new object[0];
    }
}
