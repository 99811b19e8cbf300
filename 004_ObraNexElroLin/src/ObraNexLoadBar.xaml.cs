/*
 * Positions the indicator, its label and an optional maximum marker on a horizontal load bar. The
 * numeric properties share one callback that clamps LoadLevel and MaxLevel into
 * LowerRange..UpperRange and maps them linearly onto 0 to 560 canvas units. The text property only
 * updates the label's content.
 */
namespace ObraNex.ElroLin
{
    using System.Windows;
    using System.Windows.Controls;

    using DevExpress.Xpf.Core;

    /// <summary>
    /// Interaction logic for ObraNexLoadBar.xaml
    /// </summary>
    public partial class ObraNexLoadBar
    {
        private static readonly DependencyProperty LoadLevelTextProperty = DependencyProperty.Register(
            "LoadLevelText",
            typeof(string),
            typeof(ObraNexLoadBar),
            new PropertyMetadata(LoadLevelTextPropertyChanged));

        private static readonly DependencyProperty LoadLevelProperty = DependencyProperty.Register(
            "LoadLevel",
            typeof(double),
            typeof(ObraNexLoadBar),
            new PropertyMetadata(LoadBarPropertyChanged));

        private static readonly DependencyProperty MaxLevelProperty = DependencyProperty.Register(
            "MaxLevel",
            typeof(double),
            typeof(ObraNexLoadBar),
            new PropertyMetadata(LoadBarPropertyChanged));

        private static readonly DependencyProperty UpperRageProperty = DependencyProperty.Register(
            "UpperRange",
            typeof(double),
            typeof(ObraNexLoadBar),
            new PropertyMetadata(LoadBarPropertyChanged));

        private static readonly DependencyProperty LowerRageProperty = DependencyProperty.Register(
            "LowerRange",
            typeof(double),
            typeof(ObraNexLoadBar),
            new PropertyMetadata(LoadBarPropertyChanged));

        public ObraNexLoadBar()
        {
            this.InitializeComponent();
        }

        public string LoadLevelText
        {
            get
            {
                return (string)this.GetValue(LoadLevelTextProperty);
            }
            set
            {
                this.SetValue(LoadLevelTextProperty, value);
            }
        }

        public double LoadLevel
        {
            get
            {
                return (double)this.GetValue(LoadLevelProperty);
            }
            set
            {
                this.SetValue(LoadLevelProperty, value);
            }
        }

        public double MaxLevel
        {
            get
            {
                return (double)this.GetValue(MaxLevelProperty);
            }
            set
            {
                this.SetValue(MaxLevelProperty, value);
            }
        }

        public double UpperRange
        {
            get
            {
                return (double)this.GetValue(UpperRageProperty);
            }
            set
            {
                this.SetValue(UpperRageProperty, value);
            }
        }

        public double LowerRange
        {
            get
            {
                return (double)this.GetValue(LowerRageProperty);
            }
            set
            {
                this.SetValue(LowerRageProperty, value);
            }
        }

        /// <summary>
        /// Copies the new text into the indicator label; the label's position is set separately by
        /// LoadBarPropertyChanged.
        /// </summary>
        private static void LoadLevelTextPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as ObraNexLoadBar;
            var txt = (string)e.NewValue;
            control._indicatorLabel.Content = txt;
        }

        private static void LoadBarPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = sender as ObraNexLoadBar;
            double value = control.LoadLevel;
            // Raising UpperRange inside the callback sets a property that has this same callback,
            // so the method runs again with the widened range before this call continues. This
            // keeps maxRange below from being zero.
            if (control.LowerRange == control.UpperRange)
            {
                // ungültig
                control.UpperRange += 1;
            }

            if (value < control.LowerRange)
            {
                value = control.LowerRange;
            }

            if (value > control.UpperRange)
            {
                value = control.UpperRange;
            }

            double maxRange = control.UpperRange - control.LowerRange;
            double aktuell = value - control.LowerRange;

            // Example: range 0 to 100 with LoadLevel 50 gives width1 280, which places the
            // indicator at 273 and its label at 263. A LoadLevel of 150 is clamped to 100 and
            // gives 560.
            double width1 = (aktuell / maxRange) * 560;

            Canvas.SetLeft(control._indicator, width1 - 7);
            Canvas.SetLeft(control._indicatorLabel, width1 - 17);

            double value2 = control.MaxLevel;

            // A MaxLevel of zero or less hides the maximum marker instead of placing it.
            if (value2 > 0)
            {
                double max = value2;
                control._maxIndicator.Visibility = Visibility.Visible;

                // MaxLevel goes through the same clamping as LoadLevel, so a maximum outside the
                // range sits at one end of the bar.
                maxRange = control.UpperRange - control.LowerRange;
                double maxrange = max;
                if (maxrange < control.LowerRange)
                {
                    maxrange = control.LowerRange;
                }

                if (maxrange > control.UpperRange)
                {
                    maxrange = control.UpperRange;
                }

                double maxWert = maxrange - control.LowerRange;

                // The maximum marker is offset by +20 where the indicator uses -7. With range 0 to
                // 100, a MaxLevel of 100 lands at 580, while a LoadLevel of 100 puts the indicator
                // at 553.
                double width2 = (maxWert / maxRange * 560) + 20;

                Canvas.SetLeft(control._maxIndicator, width2);
            }
            else
            {
                control._maxIndicator.Visibility = Visibility.Hidden;
            }
        }
    }
}
