/*
 * Draws a centre-of-pressure view on the DrawingArea canvas: a platform picture, an optional trail
 * of past positions, the current point, optional side points and percentage labels. Every property
 * registered with ChartPropertyChanged clears and rebuilds the whole canvas whenever its value
 * changes. The other properties are only read during the next such rebuild. The four platform
 * pictures are decoded once when the control is built and reused on every redraw. Inside a redraw,
 * curve samples are clamped to the plate size, scaled by one common factor and mapped so that
 * positive y points up on screen.
 */
namespace ObraNex.ElroLin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;
    using ObraNex.Core.common;
    using ObraNex.ElroLin;

    /// <summary>
    /// Interaction logic for ObraNexCOP.xaml
    /// </summary>
    public partial class ObraNexCOP : UserControl
    {
        /// <summary>
        /// A dependency property only reports real changes, so setting the same COPData instance
        /// again does not redraw; a new LastPoint value, also wired to ChartPropertyChanged, does.
        /// </summary>
        private static readonly DependencyProperty LastPointProperty;
        private static readonly DependencyProperty COPDisplayDataProperty;

        private static readonly DependencyProperty ShowNumericValuesProperty;
        private static readonly DependencyProperty ShowAllCurvesProperty;
        private static readonly DependencyProperty ShowCurveTailProperty;
        /// <summary>
        /// ShowDeviation, DeviationGradient and ForceGreen have no change callback, so a new value
        /// only appears once one of the callback-backed properties triggers a redraw.
        /// </summary>
        public static readonly DependencyProperty ShowDeviationProperty;
        public static readonly DependencyProperty DeviationGradientProperty;
        public static readonly DependencyProperty ResetCommandProperty;
        /// <summary>
        /// Written by ChartPropertyChanged itself: true when there is no data or fewer than two
        /// curves, false as soon as an x and y curve exist.
        /// </summary>
        public static readonly DependencyProperty IsNotConnectedProperty;
        /// <summary>
        /// Decoded once by loadImages; the same instances are added to the canvas again on each
        /// redraw, and any that failed to load stay null and are skipped there.
        /// </summary>
        private Image Mobile;
        private Image Lab;
        private Image LabLeft;
        private Image LabRight;
        public static readonly DependencyProperty ForceGreenProperty;

        public ObraNexCOP()
        {
            this.InitializeComponent();
            this.loadImages();
        }

        /// <summary>
        /// Snapshot handed to the control: curves 0 and 1 are the x and y samples of the point,
        /// curves 2/3 and 4/5 the blue and orange side points, XSize and YSize the plate extent
        /// centred on zero, and RelativForces[0] and [1] fractions where 0.5 means balanced.
        /// </summary>
        public class COPData
        {
            int _platformConfig;

            /// <summary>
            /// ToList and ToArray give new containers, but the double[] arrays inside CopCurveList
            /// are shared with the source, so writing into a sample array shows in both; a null
            /// CopCurveList or RelativForces makes these calls throw.
            /// </summary>
            public COPData Clone()
            {
                return new COPData() {
                    PlatformConfig = this.PlatformConfig,
                    CopCurveList = this.CopCurveList.ToList(),
                    XSize = this.XSize,
                    YSize = this.YSize,
                    RelativForces = this.RelativForces.ToArray(),
                    TotalForce = this.TotalForce
                };
            }

            public int PlatformConfig { get => _platformConfig; set => _platformConfig = value; }

            List<double[]> _copCurveList;

            public List<double[]> CopCurveList { get => _copCurveList; set => _copCurveList = value; }

            double _xSize = 800;

            public double XSize { get => _xSize; set => _xSize = value; }

            double _ySize = 600;
            double[] _relativForces;

            public double YSize { get => _ySize; set => _ySize = value; }
            public double[] RelativForces { get => _relativForces; set => _relativForces = value; }
            public double TotalForce { get; set; }
        }

        static ObraNexCOP()
        {
            COPDisplayDataProperty = DependencyProperty.Register("COPDisplayData", typeof(COPData), typeof(ObraNexCOP), new PropertyMetadata(ChartPropertyChanged));
            LastPointProperty = DependencyProperty.Register("LastPoint", typeof(long), typeof(ObraNexCOP), new PropertyMetadata(ChartPropertyChanged));

            ShowNumericValuesProperty = DependencyProperty.Register("ShowNumericValues", typeof(bool), typeof(ObraNexCOP), new PropertyMetadata(ChartPropertyChanged));

            ShowAllCurvesProperty = DependencyProperty.Register("ShowAllCurves", typeof(bool), typeof(ObraNexCOP), new PropertyMetadata(ChartPropertyChanged));

            ShowCurveTailProperty = DependencyProperty.Register("ShowCurveTail", typeof(bool), typeof(ObraNexCOP), new PropertyMetadata(ChartPropertyChanged));

            ResetCommandProperty = DependencyProperty.Register("ResetCommand", typeof(ICommand), typeof(ObraNexCOP), new PropertyMetadata(null));

            IsNotConnectedProperty = DependencyProperty.Register("IsNotConnected", typeof(bool), typeof(ObraNexCOP), new PropertyMetadata(false));

            ShowDeviationProperty = DependencyProperty.Register("ShowDeviation", typeof(bool), typeof(ObraNexCOP), new PropertyMetadata(false));

            DeviationGradientProperty = DependencyProperty.Register("DeviationGradient", typeof(double), typeof(ObraNexCOP), new PropertyMetadata((double)0d));

            ForceGreenProperty = DependencyProperty.Register("ForceGreen", typeof(bool?), typeof(ObraNexCOP), new PropertyMetadata(null));
        }

        /// <summary>
        /// get the current Datatimepoint in the signal.
        /// </summary>
        public long LastPoint
        {
            get { return (long)GetValue(LastPointProperty); }
            set { SetValue(LastPointProperty, value); }
        }

        /// <summary>
        /// get or set the Data to be displayed
        /// </summary>
        public COPData COPDisplayData
        {
            get { return (COPData)this.GetValue(COPDisplayDataProperty); }
            set { this.SetValue(COPDisplayDataProperty, value); }
        }

        public bool ShowNumericValues
        {
            get { return (bool)GetValue(ShowNumericValuesProperty); }
            set { SetValue(ShowNumericValuesProperty, value); }
        }

        public bool ShowAllCurves
        {
            get { return (bool)GetValue(ShowAllCurvesProperty); }
            set { SetValue(ShowAllCurvesProperty, value); }
        }

        public bool ShowCurveTail
        {
            get { return (bool)GetValue(ShowCurveTailProperty); }
            set { SetValue(ShowCurveTailProperty, value); }
        }

        public bool ShowDeviation
        {
            get { return (bool)GetValue(ShowDeviationProperty); }
            set { SetValue(ShowDeviationProperty, value); }
        }

        public double DeviationGradient
        {
            get { return (double)GetValue(DeviationGradientProperty); }
            set { SetValue(DeviationGradientProperty, value); }
        }

        public ICommand ResetCommand
        {
            get { return (ICommand)GetValue(ResetCommandProperty); }
            set { SetValue(ResetCommandProperty, value); }
        }

        public bool IsNotConnected
        {
            get { return (bool)GetValue(IsNotConnectedProperty); }
            set { SetValue(IsNotConnectedProperty, value); }
        }

        public bool? ForceGreen
        {
            get { return (bool?)GetValue(ForceGreenProperty); }
            set { SetValue(ForceGreenProperty, value); }
        }

        /// <summary>
        /// Builds pack URIs into this assembly's Icons folder and takes the first frame of each
        /// JPEG; the loads run in order inside one try, so an exception stops the rest, is
        /// swallowed, and every image not yet assigned stays null.
        /// </summary>
        private void loadImages()
        {
            try
            {
                string basePath = @"pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Icons/";
                BitmapSource src = new JpegBitmapDecoder(new Uri(basePath + "Mobil.JPG", UriKind.Absolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
                this.Mobile = new Image();
                this.Mobile.Source = src;

                src = new JpegBitmapDecoder(new Uri(basePath + "Lab.JPG", UriKind.Absolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
                this.Lab = new Image();
                this.Lab.Source = src;

                src = new JpegBitmapDecoder(new Uri(basePath + "LabLeft.JPG", UriKind.Absolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
                this.LabLeft = new Image();
                this.LabLeft.Source = src;

                src = new JpegBitmapDecoder(new Uri(basePath + "LabRight.JPG", UriKind.Absolute), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default).Frames[0];
                this.LabRight = new Image();
                this.LabRight.Source = src;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the canvas from scratch in a fixed order: picture, trail, side points, main
        /// point, labels, so later children are painted over earlier ones.
        /// </summary>
        private static void ChartPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexCOP owner = sender as ObraNexCOP;
            // DrawingArea is null until InitializeComponent has created the named XAML elements,
            // for example when a value is set before that.
            if (owner == null || owner.DrawingArea == null)
            {
                return;
            }

            // Clearing first is required because the cached Image objects are added again below
            // and an element can have only one parent; it also empties the view when the data
            // check fails.
            owner.DrawingArea.Children.Clear();

            var fgBrush = new SolidColorBrush(Colors.LightGray);

            // Fewer than two curves means there is no x and y pair to draw, so the canvas stays
            // empty and IsNotConnected is raised.
            if (owner.COPDisplayData == null || owner.COPDisplayData.CopCurveList == null || owner.COPDisplayData.CopCurveList.Count < 2)
            {
                owner.IsNotConnected = true;
                return;
            }

            owner.IsNotConnected = false;


            // A zero or negative plate size would give an infinite or negative scale factor, so
            // nothing further is drawn.
            if (owner.COPDisplayData.XSize <= 0 || owner.COPDisplayData.YSize <= 0)
            {
                return;
            }
            // Takes the smaller of the two axis ratios so the whole plate fits both ways; a
            // 400x400 area with an 800x600 plate gives 0.5 and 0.667, and 0.5 is kept.
            double factor = owner.DrawingArea.Width / owner.COPDisplayData.XSize;
            if (factor > owner.DrawingArea.Height / owner.COPDisplayData.YSize)
            {
                factor = owner.DrawingArea.Height / owner.COPDisplayData.YSize;
            }

            // cWidth equals the area width whenever that width is positive, which makes deltaX and
            // deltaY zero; the fallback of 1 only keeps the centre away from a zero size.
            var cWidth = owner.DrawingArea.Width;
            if (cWidth <= 0)
            {
                cWidth = 1;
            }
            var cHeight = owner.DrawingArea.Height;
            if (cHeight <= 0)
            {
                cHeight = 1;
            }

            var deltaX = (owner.DrawingArea.Width - cWidth) / 2;
            var deltaY = (owner.DrawingArea.Height - cHeight) / 2;

            // A negative configuration shows only the inactive label in the right half and draws
            // no point at all.
            if (owner.COPDisplayData.PlatformConfig < 0)
            {
                var txt = new Label()
                {
                    Content = Strings.ObraNexCOP_InaktivLabel,
                    Width = cWidth / 2,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    FontSize = 32,
                    Foreground = fgBrush
                };

                Canvas.SetTop(txt, cHeight / 2 - deltaY - 5);
                Canvas.SetRight(txt, deltaX + 5);
                owner.DrawingArea.Children.Add(txt);
                return;
            }

            // Configurations 0 and 1 cover the whole area with a picture, 2 and 3 only the left or
            // right half; any other value draws no picture but still draws the points.
            if (owner.COPDisplayData.PlatformConfig == 0 && owner.Mobile != null)
            {
                var img = owner.Mobile;
                img.Width = owner.DrawingArea.Width;
                img.Height = owner.DrawingArea.Height;
                img.Stretch = Stretch.Uniform;
                owner.DrawingArea.Children.Add(img);
            }


            if (owner.COPDisplayData.PlatformConfig == 1 && owner.Lab != null)
            {
                var img = owner.Lab;
                img.Width = owner.DrawingArea.Width;
                img.Height = owner.DrawingArea.Height;
                img.Stretch = Stretch.Uniform;
                owner.DrawingArea.Children.Add(img);
            }

            if (owner.COPDisplayData.PlatformConfig == 2 && owner.LabLeft != null)
            {
                var img = owner.LabLeft;
                img.Width = owner.DrawingArea.Width / 2;
                img.Height = owner.DrawingArea.Height;
                img.Stretch = Stretch.Uniform;
                owner.DrawingArea.Children.Add(img);
            }

            if (owner.COPDisplayData.PlatformConfig == 3 && owner.LabRight != null)
            {
                var img = owner.LabRight;
                img.Width = owner.DrawingArea.Width / 2;
                img.Height = owner.DrawingArea.Height;
                img.Stretch = Stretch.Uniform;
                Canvas.SetLeft(img, owner.DrawingArea.Width / 2);
                owner.DrawingArea.Children.Add(img);
            }

            // Half the plate size on each side of zero; trail samples are clamped to this
            // rectangle before scaling.
            var minX = -owner.COPDisplayData.XSize / 2;
            var maxX =  owner.COPDisplayData.XSize / 2;

            var minY = owner.COPDisplayData.YSize / -2.0 + 0;
            var maxY = owner.COPDisplayData.YSize / 2.0 + 0;

            var allCurves = owner.COPDisplayData.CopCurveList;
            // Using the shorter of the x and y arrays keeps both indexes in range when the curves
            // differ in length.
            int len = allCurves[0].Length;
            if (allCurves[1].Length < len)
            {
                len = allCurves[1].Length;
            }

            var X = 0.0;
            var Y = 0.0;

            if (owner.ShowCurveTail)
            {
                Polyline p = new Polyline();
                p.StrokeThickness = 2;
                p.Stroke = fgBrush;
                for (int i = 0; i < len; i++)
                {
                    var ccx = allCurves[0][i];
                    if (ccx > maxX)
                    {
                        ccx = maxX;
                    }

                    if (ccx < minX)
                    {
                        ccx = minX;
                    }

                    var ccy = allCurves[1][i];
                    if (ccy > maxY)
                    {
                        ccy = maxY;
                    }

                    if (ccy < minY)
                    {
                        ccy = minY;
                    }

                    // Screen y grows downward, hence the minus; with width 400, height 300 and
                    // factor 0.5, sample (200, 100) maps to (200 + 100, 150 - 50) = (300, 100).
                    X = deltaX + (cWidth / 2) + ccx * factor;
                    Y = deltaY + (cHeight / 2) - ccy * factor;

                    var pt = new System.Windows.Point(X, Y);
                    p.Points.Add(pt);
                }

                owner.DrawingArea.Children.Add(p);
            }

            // Its fill and size are replaced further down once the colour and circle size are
            // known.
            Ellipse ptCOP = new Ellipse()
            {
                Height = 16,
                Width = 16,
                StrokeThickness = 2,
                Fill = Brushes.Green,
                Stroke = Brushes.White
            };
            // With a trail, the point sits on the last sample that the X and Y curves both hold.
            if (owner.ShowCurveTail && len > 0)
            {
                len = Math.Min(allCurves[0].Length, allCurves[1].Length);
                var x = allCurves[0][len - 1];
                var y = allCurves[1][len - 1];

                X = deltaX + (cWidth / 2) + x * factor;
                Y = deltaY + (cHeight / 2) - y * factor;
            }
            else if (owner.COPDisplayData.RelativForces != null && owner.COPDisplayData.RelativForces.Length > 1)
            {
                var x = owner.COPDisplayData.RelativForces[0];
                var y = owner.COPDisplayData.RelativForces[1];

                X = deltaX + cWidth * (1 - x);
                Y = deltaY + cHeight * (1 - y);

                var totalDeviation = Math.Sqrt((x - 0.5) * (x - 0.5) + (y - 0.5) * (y - 0.5));

                if (totalDeviation > 0.05)
                {
                    ptCOP.Fill = Brushes.Orange;
                }

                if (totalDeviation > 0.15)
                {
                    ptCOP.Fill = Brushes.Red;
                }
            }
            else
            {
                // No trail and no usable force split, so the point stays in the centre.
                X = deltaX + (cWidth / 2);
                Y = deltaY + (cHeight / 2);
            }
            // Keeps the centre of the point inside the area; a large circle can still reach past
            // the edge by half its size.
            if (X < 0)
            {
                X = 0;
            }

            if (X > owner.DrawingArea.Width)
            {
                X = owner.DrawingArea.Width;
            }

            if (Y < 0)
            {
                Y = 0;
            }

            if (Y > owner.DrawingArea.Height)
            {
                Y = owner.DrawingArea.Height;
            }

            // Two stops spanning 0 to 100 percent; a deviation value is placed between the stops
            // that enclose it.
            var colourGradient = new List<(int percentage, Color color)> {
            (0, Color.FromRgb(240, 76, 73)), // red
            (100, Color.FromRgb(250, 149, 55)) }; // orange

            Color c;
            double circleSize;
            if (owner.ShowDeviation)
            {
                // Capped to 0..100 so the value falls within the range the stops cover and the
                // lookup below finds a pair.
                double cappedDeviation = Math.Max(0, Math.Min(100, owner.DeviationGradient));

                var lowerAndUpperBound = colourGradient.Pairwise((a, b) => new { Lower = a, Upper = b }).First(z => cappedDeviation >= z.Lower.percentage && cappedDeviation <= z.Upper.percentage);
                // The blend fraction is the value's position between the two stops, so a
                // DeviationGradient of 25 gives 0.25 of the way from red toward orange.
                c = lowerAndUpperBound.Lower.color.Mix(lowerAndUpperBound.Upper.color, (cappedDeviation - lowerAndUpperBound.Lower.percentage) / (lowerAndUpperBound.Upper.percentage - lowerAndUpperBound.Lower.percentage));

                // The circle shrinks from 64 at 0 to 16 at 100 along a square root, so small
                // deviations shrink it fastest; 25 gives 64 - 0.5 * 48 = 40.
                circleSize = 64 - Math.Sqrt(cappedDeviation / 100) * 48;
            }
            else
            {
                // Red only when ForceGreen is explicitly false; null and true both give green.
                c = owner.ForceGreen == false ? Color.FromRgb(240, 76, 73) : Color.FromRgb(75, 239, 110);
                circleSize = 16;
            }

            // Any set ForceGreen, true or false, removes the outline and enlarges the point by
            // half, so 16 becomes 24.
            if (owner.ForceGreen.HasValue)
            {
                ptCOP.StrokeThickness = 0;
                circleSize *= 1.5;
            }

            ptCOP.Width = circleSize;
            ptCOP.Height = circleSize;

            ptCOP.Fill = new SolidColorBrush(c);

            // Canvas positions are top-left corners, so half the size is subtracted to centre the
            // circle on X and Y.
            Canvas.SetLeft(ptCOP, X - circleSize / 2);
            Canvas.SetTop(ptCOP, Y - circleSize / 2);

            // Needs at least six curves with non-empty arrays 2 to 5, since the last sample of
            // each pair is read.
            if (owner.ShowAllCurves && owner.COPDisplayData.CopCurveList.Count > 5 && allCurves[2].Length > 0 && allCurves[3].Length > 0 && allCurves[4].Length > 0 && allCurves[5].Length > 0)
            {
                Ellipse ptLeft = new Ellipse()
                {
                    Height = 10,
                    Width = 10,
                    StrokeThickness = 6,
                    Stroke = Brushes.Blue
                };

                // Each side point uses the last sample both arrays of its pair hold, mapped like
                // the trail but clamped only to the area, not to the plate.
                len = Math.Min(allCurves[2].Length, allCurves[3].Length);
                var x = allCurves[2][len - 1];
                var y = allCurves[3][len - 1];

                X = deltaX + (cWidth / 2) + x * factor;
                Y = deltaY + (cHeight / 2) - y * factor;

                if (X < 0)
                {
                    X = 0;
                }

                if (X > owner.DrawingArea.Width)
                {
                    X = owner.DrawingArea.Width;
                }

                if (Y < 0)
                {
                    Y = 0;
                }

                if (Y > owner.DrawingArea.Height)
                {
                    Y = owner.DrawingArea.Height;
                }

                Canvas.SetLeft(ptLeft, X - 5);
                Canvas.SetTop(ptLeft, Y - 5);
                owner.DrawingArea.Children.Add(ptLeft);

                Ellipse ptRight = new Ellipse()
                {
                    Height = 10,
                    Width = 10,
                    StrokeThickness = 6,
                    Stroke = Brushes.Orange
                };
                len = Math.Min(allCurves[4].Length, allCurves[5].Length);
                x = allCurves[4][len - 1];
                y = allCurves[5][len - 1];

                X = deltaX + (cWidth / 2) + x * factor;
                Y = deltaY + (cHeight / 2) - y * factor;

                if (X < 0)
                {
                    X = 0;
                }

                if (X > owner.DrawingArea.Width)
                {
                    X = owner.DrawingArea.Width;
                }

                if (Y < 0)
                {
                    Y = 0;
                }

                if (Y > owner.DrawingArea.Height)
                {
                    Y = owner.DrawingArea.Height;
                }

                Canvas.SetLeft(ptRight, X - 5);
                Canvas.SetTop(ptRight, Y - 5);
                owner.DrawingArea.Children.Add(ptRight);
            }

            // Added after the trail and side points so the main point is drawn on top of them.
            owner.DrawingArea.Children.Add(ptCOP);

            // Labels sit at the four edges: left shows x, right 1 - x, top y, bottom 1 - y, as
            // whole percents; x = 0.7 gives 70% on the left and 30% on the right, matching the
            // point moving left.
            if (owner.ShowNumericValues && owner.COPDisplayData.RelativForces != null && owner.COPDisplayData.RelativForces.Length > 1)
            {
                var x = owner.COPDisplayData.RelativForces[0];
                var y = owner.COPDisplayData.RelativForces[1];

                var tbt = new TextBlock()
                {
                    Text = String.Format("{0:F0}%", (1 - x) * 100.0),
                    FontSize = 18,
                    Foreground = Brushes.LightGray
                };
                Canvas.SetTop(tbt, owner.DrawingArea.Height / 2);
                Canvas.SetRight(tbt, 0);
                owner.DrawingArea.Children.Add(tbt);

                tbt = new TextBlock()
                {
                    Text = String.Format("{0:F0}%", x * 100.0),
                    FontSize = 18,
                    Foreground = Brushes.LightGray
                };
                Canvas.SetTop(tbt, owner.DrawingArea.Height / 2);
                Canvas.SetLeft(tbt, 0);
                owner.DrawingArea.Children.Add(tbt);

                tbt = new TextBlock()
                {
                    Text = String.Format("{0:F0}%", y * 100.0),
                    FontSize = 18,
                    Foreground = Brushes.LightGray
                };
                Canvas.SetTop(tbt, 0);
                Canvas.SetLeft(tbt, owner.DrawingArea.Width / 2);
                owner.DrawingArea.Children.Add(tbt);

                tbt = new TextBlock()
                {
                    Text = String.Format("{0:F0}%", (1 - y) * 100.0),
                    FontSize = 18,
                    Foreground = Brushes.LightGray
                };
                Canvas.SetBottom(tbt, 0);
                Canvas.SetLeft(tbt, owner.DrawingArea.Width / 2);
                owner.DrawingArea.Children.Add(tbt);
            }

        }

    }
}
