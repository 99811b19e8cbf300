// Stand-in for DevExpress.Xpf.Charts: a plain WPF control holding diagram, series and points as data; it draws nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : System.Windows.Controls.Control
    {
        public Diagram Diagram { get; set; }

        /// <summary>
        /// Always reports no series point, unlike DevExpress, which returns the point under the
        /// given location.
        /// </summary>
        public ChartHitInfo CalcHitInfo(Point point) => new ChartHitInfo(null);

        /// <summary>
        /// Only redraws here, unlike DevExpress, which rebinds the series to their data.
        /// </summary>
        public void DataBind() => InvalidateVisual();
    }

    public class ChartHitInfo
    {
        public ChartHitInfo(SeriesPoint seriesPoint) { SeriesPoint = seriesPoint; }
        public SeriesPoint SeriesPoint { get; }
    }

    public class SeriesCollection : Collection<Series> { }

    public abstract class Diagram
    {
        public SeriesCollection Series { get; } = new SeriesCollection();
    }

    public class Range
    {
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
    }

    public class AxisY2D
    {
        public Range WholeRange { get; } = new Range();
    }

    public class XYDiagram2D : Diagram
    {
        public AxisY2D AxisY { get; } = new AxisY2D();
    }

    public class SeriesPoint
    {
        public SeriesPoint(string argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public SeriesPoint(DateTime argument, double value) : this(argument.ToString(CultureInfo.CurrentCulture), value) { }

        public string Argument { get; }
        public string ActualArgument => Argument;
        public double Value { get; }
        public Brush Brush { get; set; }
    }

    public class SeriesPointCollection : Collection<SeriesPoint>
    {
        public void AddRange(IEnumerable<SeriesPoint> points)
        {
            foreach (var point in points)
                Add(point);
        }
    }

    public abstract class Series
    {
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
        public string DisplayName { get; set; }
        public Brush Brush { get; set; }
    }

    public enum ScaleType { Auto, Qualitative, Numerical, DateTime }

    public abstract class Marker2DModel { }

    public class CircleMarker2DModel : Marker2DModel { }

    public class LineSeries2D : Series
    {
        public bool MarkerVisible { get; set; }
        public Marker2DModel MarkerModel { get; set; }
        public int MarkerSize { get; set; }
        public ScaleType ArgumentScaleType { get; set; }
        public string CrosshairLabelPattern { get; set; }
    }

    public class CrosshairElement
    {
        public CrosshairElement(SeriesPoint seriesPoint) { SeriesPoint = seriesPoint; }
        public SeriesPoint SeriesPoint { get; }
    }

    public class CrosshairGroupHeaderElement
    {
        public CrosshairGroupHeaderElement(IEnumerable<SeriesPoint> seriesPoints) { SeriesPoints = seriesPoints; }
        public string Text { get; set; }
        public IEnumerable<SeriesPoint> SeriesPoints { get; }
    }

    public class CustomDrawCrosshairEventArgs : EventArgs
    {
        public CustomDrawCrosshairEventArgs(IEnumerable<CrosshairElement> elements, IEnumerable<CrosshairGroupHeaderElement> headers)
        {
            CrosshairElements = elements;
            CrosshairGroupHeaderElements = headers;
        }

        public IEnumerable<CrosshairElement> CrosshairElements { get; }
        public IEnumerable<CrosshairGroupHeaderElement> CrosshairGroupHeaderElements { get; }
    }

    public class CustomDrawSeriesPointEventArgs : EventArgs
    {
        public CustomDrawSeriesPointEventArgs(string[] labelsTexts) { LabelsTexts = labelsTexts; }
        public string[] LabelsTexts { get; }
    }
}
