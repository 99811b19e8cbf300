/*
 * Turns a mouse event on a DevExpress grid shown as a card view into a command parameter. It
 * returns the group row's string value when the hit test matches one of three looked-up codes.
 * Otherwise it returns the clicked row as person data, or null.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using System.Windows.Input;
using ObraNex.Data.ORM;
using MAT;

namespace ObraNex.MAT.ViewModels
{
    public class DoubleClickEventArgsConverter : EventArgsConverterBase<MouseEventArgs>
    {
        protected override object Convert(object sender, MouseEventArgs args)
        {
            args.Handled = OutlineSettings.SelectWindow(25180) != default;
            var g = (GridControl)sender;
            var g2 = (CardView)g.View;
            var pointInTable = g2.CalcHitInfo(args.GetPosition(g2));
            var rowHandle = g.View.GetRowHandleByMouseEventArgs(args);

            // A group row whose value is not a string falls through to the row lookup below.
            if ((int)pointInTable.HitTest == OutlineSettings.SelectWindow(25184) || (int)pointInTable.HitTest == OutlineSettings.SelectWindow(25188) || (int)pointInTable.HitTest == OutlineSettings.SelectWindow(25192))
              if (g.GetGroupRowValue(rowHandle) is string x) return x;

            // A row handle equal to the looked-up sentinel yields null instead of casting a row.
            return rowHandle != OutlineSettings.SelectWindow(25196) ? (AthletPersonData)g.GetRow(rowHandle) : null;
        }
    }
}
