/*
 * A user control that draws a state sign from five shapes defined in its XAML: Hacken, Ruf1, Ruf2,
 * Punkt1 and Punkt2. Three dependency properties drive it. RiscState picks which shapes are
 * visible, StateColor paints them all, and DescriptionText becomes the tooltip of the canvas. Each
 * change callback writes straight into the named elements, so the sign keeps its XAML look until a
 * property is first set to a new value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObraNex.ElroLin
{
    /// <summary>
    /// Interaction logic for ObraNexokSign.xaml
    /// </summary>
    public partial class ObraNexokSign : UserControl
    {
        public ObraNexokSign()
        {
            InitializeComponent();
        }

        #region Properties to data
        /// <summary>
        /// Each property registers a change callback but no default value, and the callbacks run
        /// only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty RiscStateProperty = DependencyProperty.Register(
            "RiscState", typeof(int), typeof(ObraNexokSign), new PropertyMetadata(RiscStatePropertyChanged));
        public static readonly DependencyProperty StateColorProperty = DependencyProperty.Register(
            "StateColor", typeof(Color), typeof(ObraNexokSign), new PropertyMetadata(StateColorPropertyChanged));
        public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register(
            "DescriptionText", typeof(String), typeof(ObraNexokSign), new PropertyMetadata(DescriptionTextPropertyChanged));

        public int RiscState
        {
            get { return (int)GetValue(RiscStateProperty); }
            set { SetValue(RiscStateProperty, value); }
        }
        /// <summary>
        /// The callback is static, so it works on the sender, and a sender of any other type is
        /// ignored.
        /// </summary>
        private static void RiscStatePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexokSign control = sender as ObraNexokSign;
            if (control == null) return;
            int newContent = (int)e.NewValue;
            // Values above 3 become -1, so 7 is handled like 0 or any negative value and hides
            // every shape.
            if (newContent > 3) newContent = -1;
            // Every branch sets all five shapes, so the outcome never depends on what the previous
            // state showed.
            if (newContent <= 0)
            {
                control.Hacken.Visibility = Visibility.Hidden;
                control.Ruf1.Visibility = Visibility.Hidden;
                control.Ruf2.Visibility = Visibility.Hidden;
                control.Punkt1.Visibility = Visibility.Hidden;
                control.Punkt2.Visibility = Visibility.Hidden;
            }
            if (newContent == (int)1)//Hacken
            {
                control.Hacken.Visibility = Visibility.Visible;
                control.Ruf1.Visibility = Visibility.Hidden;
                control.Ruf2.Visibility = Visibility.Hidden;
                control.Punkt1.Visibility = Visibility.Hidden;
                control.Punkt2.Visibility = Visibility.Hidden;
            }
            // State 2 shows only Ruf2 and Punkt2, and state 3 adds Ruf1 and Punkt1 to them.
            if (newContent == (int)2)// 2-Punktig
            {
                control.Hacken.Visibility = Visibility.Hidden;
                control.Ruf1.Visibility = Visibility.Hidden;
                control.Ruf2.Visibility = Visibility.Visible;
                control.Punkt1.Visibility = Visibility.Hidden;
                control.Punkt2.Visibility = Visibility.Visible;
            }
            if (newContent == (int)3)// 3-Punktig
            {
                control.Hacken.Visibility = Visibility.Hidden;
                control.Ruf1.Visibility = Visibility.Visible;
                control.Ruf2.Visibility = Visibility.Visible;
                control.Punkt1.Visibility = Visibility.Visible;
                control.Punkt2.Visibility = Visibility.Visible;
            }
        }
        public Color StateColor
        {
            get { return (Color)GetValue(StateColorProperty); }
            set { SetValue(StateColorProperty, value); }
        }
        private static void StateColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexokSign control = sender as ObraNexokSign;
            if (control == null) return;
            Color newcolor = (Color)e.NewValue;
            // One brush is shared by the fill and stroke of all five shapes. Hidden shapes are
            // painted too, so a later change of RiscState shows them in the current color.
            Brush stateBrush = new SolidColorBrush(newcolor);
            control.Hacken.Fill = stateBrush;
            control.Hacken.Stroke = stateBrush;
            control.Ruf1.Fill = stateBrush;
            control.Ruf1.Stroke = stateBrush;
            control.Ruf2.Fill = stateBrush;
            control.Ruf2.Stroke = stateBrush;
            control.Punkt1.Fill = stateBrush;
            control.Punkt1.Stroke = stateBrush;
            control.Punkt2.Fill = stateBrush;
            control.Punkt2.Stroke = stateBrush;
        }
        public String DescriptionText
        {
            get { return (String)GetValue(DescriptionTextProperty); }
            set { SetValue(DescriptionTextProperty, value); }
        }
        private static void DescriptionTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexokSign control = sender as ObraNexokSign;
            if (control == null) return;
            String newDescriptionText = (String)e.NewValue;
            // The tooltip sits on mainCanvas, so it appears when hovering anywhere over the sign's
            // canvas, and a null text leaves no tooltip.
            control.mainCanvas.ToolTip = newDescriptionText;
        }
        #endregion
    }
}
