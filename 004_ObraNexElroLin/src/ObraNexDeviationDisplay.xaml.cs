/*
 * Shows a deviation text and a radial gradient driven by a number; each property's change callback
 * writes straight into a named XAML element, the text into LevelIndicator's content and the number
 * into the offset of RadialGreenStop.
 */
namespace ObraNex.ElroLin
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ObraNexDeviationDisplay.xaml
    /// </summary>
    public partial class ObraNexDeviationDisplay : UserControl
    {
        public ObraNexDeviationDisplay()
        {
            this.InitializeComponent();
        }

        private static readonly DependencyProperty DeviationTextProperty;
        private static readonly DependencyProperty ColorGradientProperty;

        static ObraNexDeviationDisplay()
        {
            DeviationTextProperty = DependencyProperty.Register("DeviationText", typeof(string), typeof(ObraNexDeviationDisplay), new PropertyMetadata(DeviationTextPropertyChanged));
            // Both properties keep their type's default value, so each callback runs only once a
            // host sets a different value.
            ColorGradientProperty = DependencyProperty.Register("ColorGradient", typeof(double), typeof(ObraNexDeviationDisplay), new PropertyMetadata(DeviationGradientPropertyChanged));
        }

        /// <summary>
        /// get or set the Data to be displayed
        /// </summary>
        public string DeviationText
        {
            get { return (string)this.GetValue(DeviationTextProperty); }
            set { this.SetValue(DeviationTextProperty, value); }
        }

        public double ColorGradient
        {
            get { return (double)GetValue(ColorGradientProperty); }
            set { SetValue(ColorGradientProperty, value); }
        }

        private static void DeviationTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexDeviationDisplay owner = sender as ObraNexDeviationDisplay;
            string deviationText = (string)e.NewValue;

            // The new string is passed to the label as is, so a null text leaves the label empty.
            owner.LevelIndicator.Content = deviationText;
        }

        private static void DeviationGradientPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ObraNexDeviationDisplay owner = sender as ObraNexDeviationDisplay;
            double gradient = (double)e.NewValue;

            // Values above 100 are capped and anything below 0.05, negatives included, becomes 0,
            // so the offset stays within 0..1; 50 gives 0.5 and 0.03 gives 0.
            if (gradient > 100)
            {
                gradient = 100;
            }

            if (gradient < 0.05)
            {
                gradient = 0;
            }

            double radialGradient = gradient / 100.0;
            owner.RadialGreenStop.Offset = radialGradient;
        }

    }
}
