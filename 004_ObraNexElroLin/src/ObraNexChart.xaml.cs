/*
 * Draws a line chart of a list of doubles into DrawingArea, rebuilding every shape from scratch on
 * each redraw. Every chart property except MarkerColor is registered with ChartPropertyChanged,
 * and the constructor also hooks SizeChanged, so both paths lead into the static updateChart with
 * the control instance. updateChart reads the current property values and clears DrawingArea. It
 * then adds, in this order, the frame, the axis labels and title, three horizontal grid lines, the
 * polyline through the values, and one marker per value with an optional tooltip. No drawing state
 * is kept between calls; the children collection is the only output.
 */
using ObraNex.ElroLin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


namespace ObraNex.ElroLin
{
    /// <summary>
    /// Interaction logic for ObraNexChart.xaml
    /// </summary>
    public partial class ObraNexChart : UserControl
    {
        #region DependencyProperties
        /// <summary>
        /// Assigned only in the static constructor, which registers each one with its change
        /// callback.
        /// </summary>
        private static readonly DependencyProperty YmaxProperty;
        private static readonly DependencyProperty YminProperty;
        private static readonly DependencyProperty LabelXLeftProperty;
        private static readonly DependencyProperty LabelXRightProperty;
        private static readonly DependencyProperty LabelYTopProperty;
        private static readonly DependencyProperty LabelYBottomProperty;
        private static readonly DependencyProperty YValueListProperty;
        private static readonly DependencyProperty ToolTipTextsProperty;
        private static readonly DependencyProperty TitleProperty;
        private static readonly DependencyProperty MarkerProperty;
        private static readonly DependencyProperty PointTypeProperty;
        private static readonly DependencyProperty ColorSchemaProperty;
        private static readonly DependencyProperty ThickTickProperty;
        private static readonly DependencyProperty FrameColorProperty;
        private static readonly DependencyProperty ChartColorProperty;
        /// <summary>
        /// This is the only property registered without a change callback, so setting MarkerColor
        /// alone does not redraw; the new brush appears on the next redraw caused by a size change
        /// or another property.
        /// </summary>
        public static readonly DependencyProperty MarkerColorProperty;
        public double Ymax { get { return (double)GetValue(YmaxProperty); } set { SetValue(YmaxProperty, value); } }
        public double Ymin { get { return (double)GetValue(YminProperty); } set { SetValue(YminProperty, value); } }
        public string LabelXLeft { get { return (string)GetValue(LabelXLeftProperty); } set { SetValue(LabelXLeftProperty, value); } }
        public string LabelXRight { get { return (string)GetValue(LabelXRightProperty); } set { SetValue(LabelXRightProperty, value); } }
        public string LabelYTop { get { return (string)GetValue(LabelYTopProperty); } set { SetValue(LabelYTopProperty, value); } }
        public string LabelYBottom { get { return (string)GetValue(LabelYBottomProperty); } set { SetValue(LabelYBottomProperty, value); } }
        /// <summary>
        /// WPF raises the change callback only when a different list instance is assigned, so
        /// adding to or editing the same list does not redraw the chart.
        /// </summary>
        public IList<double> YValueList { get { return (IList<double>)GetValue(YValueListProperty); } set { SetValue(YValueListProperty, value); } }
        public IList<string> ToolTipTexts { get { return (IList<string>)GetValue(ToolTipTextsProperty); } set { SetValue(ToolTipTextsProperty, value); } }
        public string Title { get { return (string)GetValue(TitleProperty); } set { SetValue(TitleProperty, value); } }
        /// <summary>
        /// Index of the value drawn with the larger green marker; its int default of 0 highlights
        /// the first point unless a value outside 0..Count-1 is set.
        /// </summary>
        public int Marker { get { return (int)GetValue(MarkerProperty); } set { SetValue(MarkerProperty, value); } }
        /// <summary>
        /// A value of 1 draws rectangle markers; any other value, including out-of-range ones, is
        /// treated as 0 and draws circles.
        /// </summary>
        public int PointType { get { return (int)GetValue(PointTypeProperty); } set { SetValue(PointTypeProperty, value); } }
        public int ColorSchema { get { return (int)GetValue(ColorSchemaProperty); } set { SetValue(ColorSchemaProperty, value); } }
        /// <summary>
        /// When true, only the middle grid line is drawn with thickness 3 instead of 1.
        /// </summary>
        public bool ThickTick { get { return (bool)GetValue(ThickTickProperty); } set { SetValue(ThickTickProperty, value); } }
        public Brush FrameColor { get { return (Brush)GetValue(FrameColorProperty); } set { SetValue(FrameColorProperty, value); } }
        public Brush ChartColor { get { return (Brush)GetValue(ChartColorProperty); } set { SetValue(ChartColorProperty, value); } }
        public Brush MarkerColor { get { return (Brush)GetValue(MarkerColorProperty); } set { SetValue(MarkerColorProperty, value); } }
        #endregion

        /// <summary>
        /// Half the 12 px size of a normal marker; keeps points that far inside the frame's top and
        /// bottom and also centers normal markers on their points.
        /// </summary>
        const double ptoffsetpx = 6.0; //height or width offset for points
        /// <summary>
        /// The frame starts at this x; the space to its left holds the Y labels.
        /// </summary>
        const double leftspacepx = 75.0; //minium space left (excluding legend)
        /// <summary>
        /// Height kept free below the frame for the X labels and the title.
        /// </summary>
        const double bottomspacepx = 15.0; //minimum space bottom (excluding legend)

        public ObraNexChart()
        {
            // Every coordinate is computed from DrawingArea's actual size, so the chart is redrawn
            // on each size change as well as on property changes.
            InitializeComponent();

            //when the size changes, just re-draw the graph
            this.SizeChanged += (sender, args) => { updateChart((ObraNexChart)sender); };

        }

        /// <summary>
        /// Defaults come from the property types: 0 for Ymin, Ymax, Marker and PointType, false for
        /// ThickTick, and null for the lists, strings and brushes.
        /// </summary>
        static ObraNexChart()
        {
            YmaxProperty = DependencyProperty.Register("Ymax", typeof(double), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            YminProperty = DependencyProperty.Register("Ymin", typeof(double), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            YValueListProperty = DependencyProperty.Register("YValueList", typeof(IList<double>), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            ToolTipTextsProperty = DependencyProperty.Register("ToolTipTexts", typeof(IList<string>), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            LabelXLeftProperty = DependencyProperty.Register("LabelXLeft", typeof(string), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            LabelXRightProperty = DependencyProperty.Register("LabelXRight", typeof(string), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            LabelYTopProperty = DependencyProperty.Register("LabelYTop", typeof(string), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            LabelYBottomProperty = DependencyProperty.Register("LabelYBottom", typeof(string), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            MarkerProperty = DependencyProperty.Register("Marker", typeof(int), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            PointTypeProperty = DependencyProperty.Register("PointType", typeof(int), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            ColorSchemaProperty = DependencyProperty.Register("ColorSchema", typeof(int), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            ThickTickProperty = DependencyProperty.Register("ThickTick", typeof(bool), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            FrameColorProperty = DependencyProperty.Register("FrameColor", typeof(Brush), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));
            ChartColorProperty = DependencyProperty.Register("ChartColor", typeof(Brush), typeof(ObraNexChart), new PropertyMetadata(ChartPropertyChanged));

            MarkerColorProperty = DependencyProperty.Register("MarkerColor", typeof(Brush), typeof(ObraNexChart), new PropertyMetadata(null));

        }

        /// <summary>
        /// Called when a dependency property has changed. Simply forwards this as a
        /// drawing task to the graphics object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private static void ChartPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // The 'as' cast gives null for any other sender, and updateChart returns early on
            // null.
            updateChart(sender as ObraNexChart);
        }

        /// <summary>
        /// Performs the full redraw and may run many times during start-up. Each run replaces all
        /// children of DrawingArea, so shapes added to it from elsewhere do not survive a redraw.
        /// </summary>
        private static void updateChart(ObraNexChart Pane)
        {

            if (Pane == null)
            {
                return;
            }
            double rw = Pane.DrawingArea.ActualWidth;
            double rh = Pane.DrawingArea.ActualHeight;
            // Before the first layout pass the actual sizes are 0. Returning here leaves
            // DrawingArea untouched until SizeChanged brings real sizes.
            if ((rw == 0) || (rh == 0))
            {
                return; //Sometimes this method is called prior to the visual elements being fully constructed.
            }

            SolidColorBrush LightGreyBrush = new()
            {
                Color = Colors.LightGray
            };
            Brush FrameBrush = Pane.FrameColor;
            Brush ChartBrush = Pane.FrameColor;

            IList<double> v = Pane.YValueList;
            double vmin = Pane.Ymin;
            double vmax = Pane.Ymax;
            // Both limits default to 0, so a chart whose range was never set falls back to 0..100.
            // The later out-of-range test for markers uses this substituted range too.
            if (vmin >= vmax) //Looks like this is not setup for sensible values - let see show an empty graph
            {
                vmin = 0;
                vmax = 100;
            }
            // W and H are the frame's width and height; for example, a 475 by 215 area gives W 400
            // and H 200.
            double W = rw - leftspacepx;
            double H = rh - bottomspacepx;

            // Clearing comes before the size check, so a control below the minimum size shows an
            // empty area rather than the previous drawing.
            Pane.DrawingArea.Children.Clear();

            // After this check rw is at least 76 and rh at least 16, so W and H are both at least
            // 1.
            if ((rh < 16) || (rw < 76)) //Keep minimum size for the Chart
            {
                return;
            }

            //Draw the chart frame
            Rectangle frame = new()
            {
                Height = rh - bottomspacepx,
                Width = rw - leftspacepx,
                StrokeThickness = 3,
                Stroke = ChartBrush,
                Fill = Pane.ChartColor
            };
            // The frame spans x from 75 to rw and y from 0 to H, leaving the bottom 15 px for the
            // X labels and the title.
            Canvas.SetLeft(frame, leftspacepx);
            Canvas.SetTop(frame, 0);
            Pane.DrawingArea.Children.Add(frame);

            //create the labels around the graph
            TextBlock tl = new()
            {
                Text = Pane.LabelYTop,
                Foreground = FrameBrush,
                FontSize = 18,
                Width = leftspacepx + 6,
                TextAlignment = TextAlignment.Right,
                TextWrapping = TextWrapping.WrapWithOverflow
            };
            // Width 81 starting at x -15 with right alignment makes the Y labels end at x 66, just
            // left of the frame; the top label sits near the top edge.
            Canvas.SetTop(tl, -3);
            Canvas.SetLeft(tl, -15);
            Pane.DrawingArea.Children.Add(tl);
            tl = new TextBlock()
            {
                Text = Pane.LabelYBottom,
                Foreground = FrameBrush,
                FontSize = 18,
                Width = leftspacepx + 6,
                TextAlignment = TextAlignment.Right,
                TextWrapping = TextWrapping.WrapWithOverflow
            };
            // The bottom Y label sits 20 px above the frame's bottom edge.
            Canvas.SetTop(tl, H - 20);
            Canvas.SetLeft(tl, -15);
            Pane.DrawingArea.Children.Add(tl);
            Label l;
            // The X labels and the title are skipped when null, while both Y labels are always
            // added even when their text is null.
            if (Pane.LabelXLeft != null)
            {
                l = new Label
                {
                    Content = Pane.LabelXLeft,
                    FontSize = 18,
                    Foreground = FrameBrush
                };
                Canvas.SetBottom(l, -12);
                Canvas.SetLeft(l, leftspacepx - 4);
                Pane.DrawingArea.Children.Add(l);
            }
            if (Pane.LabelXRight != null)
            {
                l = new Label
                {
                    Content = Pane.LabelXRight,
                    FontSize = 18,
                    Foreground = FrameBrush
                };
                Canvas.SetBottom(l, -12);
                // Measured from the left edge, so the label starts 115 px (75 + 40) left of the
                // frame's right edge at rw.
                Canvas.SetLeft(l, W - 40);
                Pane.DrawingArea.Children.Add(l);
            }
            if (Pane.Title != null)
            {
                l = new Label
                {
                    Content = Pane.Title,
                    FontSize = 19,
                    Foreground = FrameBrush
                };
                Canvas.SetBottom(l, -12);
                // Only the title's left edge is placed at W/2; the text extends to the right from
                // there.
                Canvas.SetLeft(l, W / 2);
                Pane.DrawingArea.Children.Add(l);
            }


            // Grid lines, the polyline and the markers need at least one value; a null or empty
            // list leaves only the frame and the labels.
            if ((v != null) && (v.Count > 0))
            {
                int emarker = 0;
                emarker = Pane.PointType;
                if ((emarker > 1) || (emarker < 0))
                {
                    emarker = 0;
                }

                int vcount = v.Count;
                double vrange = vmax - vmin;
                if (vrange <= 0)
                {
                    vrange = 100.0;
                }
                double xstep;
                // Spreads the points from x 81 to rw minus 6. For example, W 400 with 5 values
                // gives xstep 388/4 = 97 and points at 81, 178, 275, 372 and 469, which is 6 less
                // than rw 475.
                if (vcount > 1)
                {
                    xstep = (W - 12) / (vcount - 1);
                }
                else
                {
                    xstep = (W / 2.0);
                }
                // Pixels per value unit, mapping vmin to y H and vmax to y 6. With H 200 and range
                // 0..100, f is 1.94 and a value of 50 lands at y 103.
                double f = (H - ptoffsetpx) / vrange;
                //Add the 25% line
                double l1 = H - (vrange * 0.25 * f);
                // Grid line positions depend only on H. With H 200 they sit at y 151.5, 103 and
                // 54.5, a quarter, half and three quarters of the range above vmin, and run from 3
                // px inside the frame's left edge to 3 px short of rw.
                Line line2 = new()
                {
                    X1 = leftspacepx + 3,
                    Y1 = l1,
                    X2 = rw - 3,
                    Y2 = l1,
                    Stroke = LightGreyBrush,
                    StrokeThickness = 1
                };
                Pane.DrawingArea.Children.Add(line2);
                //Add the 50% line
                l1 = H - (vrange * 0.5 * f);
                if (Pane.ThickTick)
                {
                    line2 = new Line
                    {
                        X1 = leftspacepx + 3,
                        Y1 = l1,
                        X2 = rw - 3,
                        Y2 = l1,
                        Stroke = LightGreyBrush,
                        StrokeThickness = 3
                    };
                }
                else
                {
                    line2 = new Line()
                    {
                        X1 = leftspacepx + 3,
                        Y1 = l1,
                        X2 = rw - 3,
                        Y2 = l1,
                        Stroke = LightGreyBrush,
                        StrokeThickness = 1
                    };

                }
                Pane.DrawingArea.Children.Add(line2);
                //Add the 75% line
                l1 = H - (vrange * 0.75 * f);
                line2 = new()
                {
                    X1 = leftspacepx + 3,
                    Y1 = l1,
                    X2 = rw - 3,
                    Y2 = l1,
                    Stroke = LightGreyBrush,
                    StrokeThickness = 1
                };
                Pane.DrawingArea.Children.Add(line2);
                //Calculate the points coordinates
                double x, y, xn, yn;
                // Points are computed first into this collection, then copied into the polyline
                // and reused to place the markers, so index n matches v[n] in both.
                PointCollection ptc = [];
                // Places the first point 6 px right of the frame's left edge at 75.
                x = 81;
                y = H - ((v[0]) - vmin) * f;
                // Clamping keeps each point at least 6 px inside the frame's top and bottom. In
                // the example, a value at vmin (y 200) is drawn at 194, and values beyond the
                // range sit on that edge.
                if (y > (H - ptoffsetpx))
                {
                    y = H - ptoffsetpx;
                }
                if (y < ptoffsetpx)
                {
                    y = ptoffsetpx;
                }
                Point w = new(x, y);
                ptc.Add(w);
                // Each x is the previous one plus xstep, and each y uses the same scaling and
                // clamping as the first point.
                for (int n = 1; n < vcount; n++)
                {
                    xn = x + xstep;
                    yn = H - ((v[n]) - vmin) * f;
                    if (yn > (H - ptoffsetpx))
                    {
                        yn = H - ptoffsetpx;
                    }
                    if (yn < ptoffsetpx)
                    {
                        yn = ptoffsetpx;
                    }
                    w = new Point(xn, yn);
                    ptc.Add(w);
                    x = xn;
                    y = yn;
                }
                //Create the line for the chart
                Polyline p = new()
                {
                    StrokeThickness = 4,
                    Stroke = ChartBrush
                };
                foreach (Point pt in ptc)
                {
                    p.Points.Add(pt);
                }
                // Added before the markers so that they are drawn on top of the line.
                Pane.DrawingArea.Children.Add(p);
                //create the markers
                Shape el = null;
                if (emarker == 1)
                {
                    el = new Rectangle
                    {
                        Width = 12,
                        Height = 12,
                        Stroke = Pane.MarkerColor,
                        StrokeThickness = 6
                    };
                }
                else
                {
                    el = new Ellipse()
                    {
                        Width = 12,
                        Height = 12,
                        Stroke = Pane.MarkerColor,
                        StrokeThickness = 6
                    };
                }
                // Adds exactly one marker per point. Because the highlight test comes first, the
                // index in Marker gets the green style even when its value is out of range.
                for (int n = 0; n < ptc.Count; n++)
                {
                    bool outofrange = false;
                    // Compares the raw values with the possibly substituted range, so the
                    // out-of-range points are the clamped ones; a value exactly at vmin or vmax
                    // counts as in range.
                    if (v[n] > vmax || v[n] < vmin)
                    {
                        outofrange = true;
                    }
                    // The highlighted point gets an 18 px green shape, offset by 9 so it is
                    // centered on the point.
                    if (n == Pane.Marker)
                    {
                        if (emarker == 1)
                        {
                            el = new Rectangle
                            {
                                Width = 18,
                                Height = 18,
                                Stroke = Brushes.Green,
                                StrokeThickness = 13
                            };
                        }
                        else
                        {
                            el = new Ellipse()
                            {
                                Width = 18,
                                Height = 18,
                                Stroke = Brushes.Green,
                                StrokeThickness = 13
                            };
                        }
                        Canvas.SetTop(el, ptc[n].Y - 9);
                        Canvas.SetLeft(el, ptc[n].X - 9);
                    }
                    else if (outofrange)
                    {
                        // Out-of-range values get an 18 px shape in MarkerColor with a thinner
                        // stroke than the highlight, also centered with an offset of 9.
                        if (emarker == 1)
                        {
                            el = new Rectangle
                            {
                                Width = 18,
                                Height = 18,
                                Stroke = Pane.MarkerColor,
                                StrokeThickness = 11
                            };
                        }
                        else
                        {
                            el = new Ellipse
                            {
                                Width = 18,
                                Height = 18,
                                Stroke = Pane.MarkerColor,
                                StrokeThickness = 11
                            };
                        }
                        Canvas.SetTop(el, ptc[n].Y - 9);
                        Canvas.SetLeft(el, ptc[n].X - 9);
                    }
                    else
                    {
                        if (emarker == 1)
                        {
                            el = new Rectangle
                            {
                                Width = 12,
                                Height = 12,
                                Stroke = Pane.MarkerColor,
                                StrokeThickness = 9
                            };
                        }
                        else
                        {
                            el = new Ellipse()
                            {
                                Width = 12,
                                Height = 12,
                                Stroke = Pane.MarkerColor,
                                StrokeThickness = 9
                            };
                        }
                        // Normal markers are 12 px, so subtracting ptoffsetpx (6) centers them on
                        // the point.
                        Canvas.SetTop(el, ptc[n].Y - ptoffsetpx);
                        Canvas.SetLeft(el, ptc[n].X - ptoffsetpx);
                    }
                    // Texts are matched to points by index; a shorter list leaves later markers
                    // without a tooltip, and extra texts are ignored.
                    if (Pane.ToolTipTexts != null && n < Pane.ToolTipTexts.Count)
                    {
                        ToolTip ttip = new()
                        {
                            Content = Pane.ToolTipTexts[n]
                        };
                        el.ToolTip = ttip;
                    }


                    Pane.DrawingArea.Children.Add(el);
                }
            }
        }
    }
}
