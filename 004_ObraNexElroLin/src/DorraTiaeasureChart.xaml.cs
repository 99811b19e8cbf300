/*
 * Draws a force-curve chart onto the DrawingArea canvas of a WPF user control. Any change to the
 * four dependency properties runs one static callback that clears the canvas and rebuilds
 * everything in order: four coloured marker bands sized from MarkerData, then axis labels, then
 * polylines from GraphData chosen by CurveSelect. Nothing is drawn unless a marker is set and
 * DrawingArea has an explicit Width and Height larger than the borders. The other static helpers
 * each add one kind of shape or brush to the canvas. GraphData and MarkerData are plain property
 * bags that callers fill before assigning them.
 */
namespace ObraNex.ElroLin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// Interaction logic for DorraTiaeasureChart.xaml
    /// </summary>
    public partial class DorraTiaeasureChart
    {
        /// <summary>
        /// Margins around the plot area, in canvas units. The area used for bands and curves is
        /// DrawingArea's size minus these, so a 470 by 200 canvas leaves 400 by 160.
        /// </summary>
        private const double TOP_BORDER = 10;

        private const double BOTTOM_BORDER = 30;

        private const double LEFT_BORDER = 45;

        private const double RIGHT_BORDER = 25;

        /// <summary>
        /// All four properties share ChartPropertyChanged, so setting any one of them redraws the
        /// whole chart. Only assigning a different object raises the callback; changing a property
        /// inside the existing GraphData or MarkerData does not.
        /// </summary>
        private static readonly DependencyProperty ForceCurveDataProperty = DependencyProperty.Register(
            "ForceCurveData",
            typeof(GraphData),
            typeof(DorraTiaeasureChart),
            new PropertyMetadata(ChartPropertyChanged));

        private static readonly DependencyProperty ForceCurveMarkerProperty = DependencyProperty.Register(
            "ForceCurveMarker",
            typeof(MarkerData),
            typeof(DorraTiaeasureChart),
            new PropertyMetadata(ChartPropertyChanged));

        /// <summary>
        /// Chooses which curves are drawn with FirstCurve: 1 adds LeftCurve and RightCurve, 2 adds
        /// FrontCurve and BackCurve, and 3 adds the three self-scaled series. 0 or any other value
        /// draws FirstCurve alone. The value also picks the rotated y-axis caption.
        /// </summary>
        private static readonly DependencyProperty CurveSelectProperty = DependencyProperty.Register(
            "CurveSelect",
            typeof(int),
            typeof(DorraTiaeasureChart),
            new PropertyMetadata(ChartPropertyChanged));

        private static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title",
            typeof(string),
            typeof(DorraTiaeasureChart),
            new PropertyMetadata(ChartPropertyChanged));

        public DorraTiaeasureChart()
        {
            this.InitializeComponent();
        }

        public GraphData ForceCurveData
        {
            get
            {
                return (GraphData)this.GetValue(ForceCurveDataProperty);
            }
            set
            {
                this.SetValue(ForceCurveDataProperty, value);
            }
        }

        public MarkerData ForceCurveMarker
        {
            get
            {
                return (MarkerData)this.GetValue(ForceCurveMarkerProperty);
            }
            set
            {
                this.SetValue(ForceCurveMarkerProperty, value);
            }
        }

        public int CurveSelect
        {
            get
            {
                return (int)this.GetValue(CurveSelectProperty);
            }
            set
            {
                this.SetValue(CurveSelectProperty, value);
            }
        }

        public string Title
        {
            get
            {
                return (string)this.GetValue(TitleProperty);
            }
            set
            {
                this.SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// Rebuilds the chart from the current property values in a fixed order: marker bands, then
        /// axis texts, then curves. Children added later to the canvas draw on top, so the bands
        /// form the background.
        /// </summary>
        private static void ChartPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var pane = sender as DorraTiaeasureChart;

            if (pane == null)
            {
                return;
            }

            // Without a marker nothing is drawn, not even the curve. The previous canvas contents
            // also stay, because Clear has not run yet.
            if (pane.ForceCurveMarker == null)
            {
                return;
            }

            var markerData = pane.ForceCurveMarker;

            // Uses Height and Width rather than the rendered size. These are NaN unless set
            // explicitly, and in that case the check below leaves the canvas untouched.
            double lengthY = pane.DrawingArea.Height - TOP_BORDER - BOTTOM_BORDER;
            double lengthX = pane.DrawingArea.Width - LEFT_BORDER - RIGHT_BORDER;
            if (double.IsNaN(lengthX) || double.IsNaN(lengthY) || (lengthX <= 0) || (lengthY <= 0))
            {
                return;
            }

            // Cleared before the marker total is checked, so a marker whose lengths sum to zero
            // leaves an empty canvas.
            pane.DrawingArea.Children.Clear();

            // draw marker
            Color colorMain = new Color() { R = 250, G = 149, B = 55, A = 255 };
            Color colorShiftBar = new Color() { R = 240, G = 76, B = 73, A = 255 };
            Color colorShiftShift = new Color() { R = 76, G = 114, B = 237, A = 255 };
            var br = new SolidColorBrush();
            br.Color = Colors.Gold;
            // Only the absolute sizes matter, and only relative to each other: together the four
            // bands always fill lengthX.
            double marker = Math.Abs(markerData.Marker1Length) + Math.Abs(markerData.Marker2Length)
                                                     + Math.Abs(markerData.Marker3Length) + Math.Abs(markerData.Marker4Length);

            if (marker <= 0)
            {
                return;
            }

            // Example: lengthX 400 and lengths 1, 2, 1, 0 give marker 4 and xStep 100. The bands
            // are then 100, 200, 100 and 0 wide, starting at 45, 145, 345 and 445.
            double xStep = (lengthX - 0) / marker;

            double xStart = LEFT_BORDER;

            double width = Math.Abs(markerData.Marker1Length) * xStep;
            Label lab = null;
            DrawRectangle(pane, Brushes.LightBlue, lengthY, width, TOP_BORDER, xStart);
            // The first band shows its text once it is more than 10 units wide; the other bands
            // need more than 40.
            if (width > 10)
            {
                DrawLabel(pane, pane.ForceCurveMarker.Marker1Text, width, TOP_BORDER, xStart);
            }

            // Each band starts where the previous one ended, so xStart accumulates the widths.
            xStart += width;
            width = Math.Abs(markerData.Marker2Length) * xStep;
            DrawRectangle(
                pane,
                CreateLinearGradientBrush(colorMain, colorShiftBar),
                lengthY,
                width,
                TOP_BORDER,
                xStart);
            if (width > 40)
            {
                DrawLabel(pane, pane.ForceCurveMarker.Marker2Text, width, TOP_BORDER, xStart);
            }

            xStart += width;
            width = Math.Abs(markerData.Marker3Length) * xStep;
            // Dotted separators mark the starts of the third and fourth bands; the boundary
            // between the first and second bands has none.
            DrawDottedVerticalLine(pane, lengthY, TOP_BORDER, xStart);
            DrawRectangle(
                pane,
                CreateLinearGradientBrush(colorShiftBar, colorShiftShift),
                lengthY,
                width,
                TOP_BORDER,
                xStart);
            if (width > 40)
            {
                DrawLabel(pane, pane.ForceCurveMarker.Marker3Text, width, TOP_BORDER, xStart);
            }

            xStart += width;
            width = Math.Abs(markerData.Marker4Length) * xStep;
            DrawDottedVerticalLine(pane, lengthY, TOP_BORDER, xStart);
            DrawRectangle(pane, new SolidColorBrush(colorShiftShift), lengthY, width, TOP_BORDER, xStart);
            if (width > 40)
            {
                DrawLabel(pane, pane.ForceCurveMarker.Marker4Text, width, TOP_BORDER, xStart);
            }

            // draw axis
            var forceCurveData = pane.ForceCurveData;
            if (forceCurveData == null)
            {
                return;
            }

            // Y-Max
            lab = new Label { Content = forceCurveData.ScaleMaxText, Width = LEFT_BORDER, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center };
            Canvas.SetTop(lab, TOP_BORDER);
            Canvas.SetLeft(lab, 5);
            pane.DrawingArea.Children.Add(lab);

            // Y-Min
            lab = new Label { Content = forceCurveData.ScaleMinText, Width = LEFT_BORDER, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center };
            Canvas.SetTop(lab, lengthY + TOP_BORDER);
            Canvas.SetLeft(lab, 5);
            pane.DrawingArea.Children.Add(lab);

            // Y-Mitte
            lab = new Label { Content = (pane.CurveSelect == 0) || (pane.CurveSelect == 3) ? Strings.DorraTiaeasureChart_Gesamtkraft : Strings.DorraTiaeasureChart_Teilkräfte, Width = lengthY / 2, FontSize = 16, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center };
            // The label is rotated a quarter turn anticlockwise around its top-left corner, so it
            // extends upward by its width, lengthY / 2, from the anchor at lengthY * 0.75. With
            // lengthY 160 it spans 40 to 120.
            lab.RenderTransform = new RotateTransform(-90);
            Canvas.SetTop(lab, lengthY * 0.75);
            Canvas.SetLeft(lab, 18.5);
            pane.DrawingArea.Children.Add(lab);

            lab = new Label { Content = forceCurveData.ScaleXText, Width = lengthX, FontSize = 16, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center };
            Canvas.SetTop(lab, pane.DrawingArea.Height - BOTTOM_BORDER - 2);
            Canvas.SetLeft(lab, LEFT_BORDER);
            pane.DrawingArea.Children.Add(lab);

            // At least two samples are needed because the horizontal step below divides by Length
            // - 1.
            if ((forceCurveData.FirstCurve == null) || (forceCurveData.FirstCurve.Length < 2))
            {
                lab = new Label { Content = Strings.DorraTiaeasureChart_NoData, Width = lengthX, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center };
                Canvas.SetTop(lab, TOP_BORDER + 10);
                Canvas.SetLeft(lab, LEFT_BORDER);
                pane.DrawingArea.Children.Add(lab);

                return;
            }

            double x0 = LEFT_BORDER;
            double y0 = lengthY + TOP_BORDER;
            // Spreads the samples evenly so the first lands on the left border and the last on the
            // right edge; 5 samples over 400 give a step of 100, with the last sample at x = 445.
            // Every other series below uses this same per-index step.
            xStep = lengthX / (forceCurveData.FirstCurve.Length - 1);
            double scale_Range_y = forceCurveData.ScaleMax - forceCurveData.ScaleMin;
            // A zero or inverted scale range would give an infinite or negative y step. In that
            // case the axis texts stay but no curve is drawn.
            if (scale_Range_y <= 0)
            {
                return;
            }

            double y_step = lengthY / scale_Range_y;

            // In views 1 and 2 the total curve is drawn grey behind the two part curves; otherwise
            // it is white.
            pane.DrawingArea.Children.Add(CreatePolyline(pane.CurveSelect == 1 || pane.CurveSelect == 2 ? Brushes.Gray : Brushes.White, forceCurveData.FirstCurve, x0, xStep, y0, y_step, forceCurveData));
            if (pane.CurveSelect == 1)
            {
                pane.DrawingArea.Children.Add(CreatePolyline(Brushes.White, forceCurveData.LeftCurve, x0, xStep, y0, y_step, forceCurveData));
                pane.DrawingArea.Children.Add(CreatePolyline(Brushes.Black, forceCurveData.RightCurve, x0, xStep, y0, y_step, forceCurveData));
            }

            if (pane.CurveSelect == 2)
            {
                pane.DrawingArea.Children.Add(CreatePolyline(Brushes.White, forceCurveData.FrontCurve, x0, xStep, y0, y_step, forceCurveData));
                pane.DrawingArea.Children.Add(CreatePolyline(Brushes.Black, forceCurveData.BackCurve, x0, xStep, y0, y_step, forceCurveData));
            }

            if (pane.CurveSelect == 3)
            {
                // The three series in view 3 use the overload that scales each one to its own
                // range. They therefore ignore ScaleMin and ScaleMax, and their heights cannot be
                // compared with FirstCurve. Each series is skipped when null.
                if (forceCurveData.Geschwindigkeit != null)
                {
                    pane.DrawingArea.Children.Add(CreatePolyline(Brushes.Gray, forceCurveData.Geschwindigkeit, x0, xStep, y0, lengthY));
                }

                if (forceCurveData.Weg != null)
                {
                    pane.DrawingArea.Children.Add(CreatePolyline(Brushes.Black, forceCurveData.Weg, x0, xStep, y0, lengthY));
                }

                if (forceCurveData.Leistung != null)
                {
                    pane.DrawingArea.Children.Add(CreatePolyline(Brushes.Yellow, forceCurveData.Leistung, x0, xStep, y0, lengthY));
                }
            }
        }

        /// <summary>
        /// Maps sample i to x = x0 + i * dx and clamps each value into ScaleMin..ScaleMax before
        /// scaling, so out-of-range samples flatten onto the top or bottom edge. Example: ScaleMin
        /// 0, ScaleMax 200 and lengthY 160 give dy 0.8; a sample of 250 is clamped to 200 and lands
        /// at y = 170 - 160 = 10, the top border.
        /// </summary>
        private static Polyline CreatePolyline(Brush brush, IEnumerable<double> data, double x0, double dx, double y0, double dy, GraphData forceCurveData)
        {
            var polyline = new Polyline { StrokeThickness = 4, Stroke = brush, Points = new PointCollection(data.Select((d, i) => new Point(x0 + (i * dx), y0 - ((Math.Max(forceCurveData.ScaleMin, Math.Min(d, forceCurveData.ScaleMax)) - forceCurveData.ScaleMin) * dy)))) };
            return polyline;
        }

        /// <summary>
        /// The curve is stretched to its own value range, and that range is shown as a tooltip.
        /// The maximum is multiplied by 1.05, and the minimum only when that lowers it, so the
        /// range always covers the samples below max. An empty array throws in Max(). A constant
        /// all-zero array gives a zero divisor and NaN points.
        /// </summary>
        private static Polyline CreatePolyline(Brush brush, IReadOnlyList<double> data, double x0, double dx, double y0, double lengthY)
        {
            // Example: samples from 2 to 10 give max 10.5 and min 2, since 2.1 is higher; samples
            // from -4 to 10 give min -4.2. The highest sample therefore sits a little below the
            // top of the plot.
            double max = data.Max() * 1.05;
            double min = Math.Min(data.Min() * 1.05, data.Min());
            var polyline = new Polyline { StrokeThickness = 4, Stroke = brush, Points = new PointCollection(data.Select((d, i) => new Point(x0 + (i * dx), y0 - ((d - min) * lengthY / (max - min))))), ToolTip = $"{min:0.00} ... {max:0.00}" };
            return polyline;
        }

        /// <summary>
        /// Adds white, centred text at the top of the band, shifted 5 units right of the band start
        /// and as wide as the band.
        /// </summary>
        private static void DrawLabel(DorraTiaeasureChart pane, string text, double labelWidth, double borderTop, double xd)
        {
            var lab = new Label { Content = text, Width = labelWidth, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center, Foreground = Brushes.White };
            Canvas.SetTop(lab, borderTop);
            Canvas.SetLeft(lab, xd + 5);
            pane.DrawingArea.Children.Add(lab);
        }

        /// <summary>
        /// Builds the line from 5-unit segments stacked downward, alternating white and
        /// transparent, so every second segment is visible. The loop runs while the offset is below
        /// height, so height 160 gives 32 segments, and a height that is not a multiple of 5
        /// overshoots by less than 5.
        /// </summary>
        private static void DrawDottedVerticalLine(DorraTiaeasureChart pane, double height, double borderTop, double xd)
        {
            double y = 0;
            int i = 0;

            while (y < height)
            {
                var line = new Line();

                line.X1 = 0;
                line.Y1 = 0;

                line.X2 = 0;
                line.Y2 = 5;

                if ((i % 2) == 0)
                {
                    line.Stroke = new SolidColorBrush(Colors.White);
                }
                else
                {
                    line.Stroke = new SolidColorBrush(Colors.Transparent);
                }

                line.StrokeThickness = 2;

                Canvas.SetLeft(line, xd);
                Canvas.SetTop(line, borderTop + y);

                pane.DrawingArea.Children.Add(line);

                y += 5;
                i++;
            }
        }

        private static void DrawRectangle(DorraTiaeasureChart pane, Brush brush, double height, double width, double borderTop, double xd)
        {
            // The extra unit makes consecutive bands, which start at exact cumulative offsets,
            // overlap by one unit instead of just touching.
            double realWidth = width + 1;
            var rect = new Rectangle { Height = height, Width = realWidth, Fill = brush };

            Canvas.SetLeft(rect, xd);
            Canvas.SetTop(rect, borderTop);
            pane.DrawingArea.Children.Add(rect);
        }

        private static LinearGradientBrush CreateLinearGradientBrush(Color colorLeft, Color colorRight)
        {
            // The start and end points are relative to the filled shape, so the colour runs from
            // its left edge to its right edge whatever the band's width.
            return new LinearGradientBrush(new GradientStopCollection(new[] { new GradientStop(colorLeft, 0), new GradientStop(colorRight, 1) }), new Point(0, 0), new Point(1, 0));
        }

        /// <summary>
        /// Draws an x axis along the plot bottom, from 5 units left of the border to the right end,
        /// and a y axis from the top border to 5 units below the bottom. Both lines overhang at the
        /// origin.
        /// </summary>
        private static void ZeichneAchsenkreuze(DorraTiaeasureChart pane, Brush brush, double lengthY, double borderTop, double borderLeft, double lengthX)
        {
            double yTop = lengthY + borderTop;

            // x-Achse
            var line = new Line { X1 = borderLeft - 5, X2 = lengthX + borderLeft, Y1 = yTop, Y2 = yTop, Stroke = brush, StrokeThickness = 2 };
            pane.DrawingArea.Children.Add(line);
            line = new Line { X1 = borderLeft, X2 = borderLeft, Y1 = borderTop, Y2 = yTop + 5, Stroke = brush, StrokeThickness = 2 };
            pane.DrawingArea.Children.Add(line);
        }

        /// <summary>
        /// Input for the curves: FirstCurve and the four part curves are plotted against ScaleMin
        /// and ScaleMax, while Geschwindigkeit, Weg and Leistung are each scaled on their own. The
        /// three text properties are shown as axis labels.
        /// </summary>
        public class GraphData
        {
            public GraphData()
            {
            }

            public double[] FirstCurve { get; set; }

            public double[] LeftCurve { get; set; }

            public double[] RightCurve { get; set; }

            public double[] FrontCurve { get; set; }

            public double[] BackCurve { get; set; }

            public double[] Geschwindigkeit { get; set; }

            public double[] Weg { get; set; }

            public double[] Leistung { get; set; }

            /// <summary>
            /// ScaleMax must be greater than ScaleMin for any curve to be drawn.
            /// </summary>
            public double ScaleMin { get; set; }

            public double ScaleMax { get; set; }

            public string ScaleMinText { get; set; }

            public string ScaleMaxText { get; set; }

            public string ScaleXText { get; set; }
        }

        /// <summary>
        /// Four consecutive chart bands, each with a length and a caption. Lengths are used as
        /// absolute values, and only their share of the total sets each band's width.
        /// </summary>
        public class MarkerData
        {
            private double _marker1Length;

            private string _marker1Text;

            private double _marker2Length;

            private string _marker2Text;

            private double _marker3Length;

            private string _marker3Text;

            private double _marker4PLength;

            private string _marker4Text;

            public MarkerData()
            {
            }

            public double Marker1Length
            {
                get
                {
                    return this._marker1Length;
                }

                set
                {
                    this._marker1Length = value;
                }
            }

            public string Marker1Text
            {
                get
                {
                    return this._marker1Text;
                }

                set
                {
                    this._marker1Text = value;
                }
            }

            public double Marker2Length
            {
                get
                {
                    return this._marker2Length;
                }

                set
                {
                    this._marker2Length = value;
                }
            }

            public string Marker2Text
            {
                get
                {
                    return this._marker2Text;
                }

                set
                {
                    this._marker2Text = value;
                }
            }

            public double Marker3Length
            {
                get
                {
                    return this._marker3Length;
                }

                set
                {
                    this._marker3Length = value;
                }
            }

            public string Marker3Text
            {
                get
                {
                    return this._marker3Text;
                }

                set
                {
                    this._marker3Text = value;
                }
            }

            public double Marker4Length
            {
                get
                {
                    return this._marker4PLength;
                }

                set
                {
                    this._marker4PLength = value;
                }
            }

            public string Marker4Text
            {
                get
                {
                    return this._marker4Text;
                }

                set
                {
                    this._marker4Text = value;
                }
            }
        }
    }
}
