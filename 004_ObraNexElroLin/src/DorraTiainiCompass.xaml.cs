using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObraNex.ElroLin
{
    /// <summary>
    /// Interaktionslogik für ObraNexCompass.xaml
    /// </summary>
    public partial class DorraTiainiCompass : UserControl
    {
        public DorraTiainiCompass()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Identified the NeedleAngle dependency property
        /// </summary>
        private static readonly DependencyProperty NeedleAngleProperty =
            DependencyProperty.Register("NeedleAngle", typeof(double), typeof(DorraTiainiCompass),
                new PropertyMetadata(NeedleAnglePropertyChanged));

        /// <summary>
        /// Gets or sets the NeedleAngle property
        /// </summary>
        public double NeedleAngle
        {
            get { return (double)GetValue(NeedleAngleProperty); }
            set { SetValue(NeedleAngleProperty, value); }
        }

        /// <summary>
        /// Handles changes to the NeedleAngle dependency property
        /// </summary>
        /// <param name="sender">The object the property is defined in</param>
        /// <param name="e">The event arguments</param>
        private static void NeedleAnglePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DorraTiainiCompass compass = sender as DorraTiainiCompass;
            double needleAngle = (double)e.NewValue;
            if (needleAngle < 0)
                needleAngle = 0;
            if (needleAngle > 180)
                needleAngle = 180;
            RotateTransform myNeedleTransform = new RotateTransform(needleAngle -90);
            // Pivot of the smaller needle.
            myNeedleTransform.CenterX = 22;
            myNeedleTransform.CenterY = 29;
            compass.CompassZeiger.RenderTransform = myNeedleTransform;
        }

        /// <summary>
        /// Identified the NeedlePosition dependency property
        /// </summary>
        private static readonly DependencyProperty NeedlePositionProperty =
            DependencyProperty.Register("NeedlePosition", typeof(int), typeof(DorraTiainiCompass),
                new PropertyMetadata(NeedlePositionPropertyChanged));

        /// <summary>
        /// Gets or sets the NeedlePosition property
        /// </summary>
        public int NeedlePosition
        {
            get { return (int)GetValue(NeedlePositionProperty); }
            set { SetValue(NeedlePositionProperty, value); }
        }

        /// <summary>
        /// Handles changes to the NeedlePosition dependency property
        /// </summary>
        /// <param name="sender">The object the property is defined in</param>
        /// <param name="e">The event arguments</param>
        private static void NeedlePositionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            DorraTiainiCompass compass = sender as DorraTiainiCompass;
            int needlePosition = (int)e.NewValue;
            double myAnglePosition = 0;
            if (needlePosition < 1) { myAnglePosition = 0; }
            if (needlePosition == 1) { myAnglePosition = 22; }
            if (needlePosition == 2) { myAnglePosition = 67; }
            if (needlePosition == 3) { myAnglePosition = 112; }
            if (needlePosition == 4) { myAnglePosition = 157; }
            if (needlePosition > 4) { myAnglePosition = 180; }

            RotateTransform myNeedleTransform = new RotateTransform(myAnglePosition -90);
            myNeedleTransform.CenterX = 22;
            myNeedleTransform.CenterY = 29;
            compass.CompassZeiger.RenderTransform = myNeedleTransform;
        }
    }
}
