/*
 * One bindable legend entry with a label, a brush and a tooltip. SetValue raises PropertyChanged
 * only when the new value differs from the stored one.
 */
using DevExpress.Mvvm;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    public class DiagramLegendItem : BindableBase
    {
        string _text;
        SolidColorBrush _color;
        string _toolTip;

        /// <summary>
        /// All three values are assigned through the property setters, so construction takes the
        /// same notification path as later edits.
        /// </summary>
        public DiagramLegendItem(
            string text,
            SolidColorBrush color,
            string toolTip)
        {
            Text = text;
            Color = color;
            ToolTip = toolTip;
        }

        public string Text
        {
            get => _text;
            set => SetValue(ref _text, value);
        }

        public SolidColorBrush Color
        {
            get => _color;
            set => SetValue(ref _color, value);
        }

        public string ToolTip
        {
            get => _toolTip;
            set => SetValue(ref _toolTip, value);
        }
    }
}
