/*
 * Rotates an arrow to follow the ArrowAngle dependency property. Each change builds a new
 * RotateTransform from the new value and assigns it to Arrow, replacing the previous rotation
 * rather than adding to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ObraNex.ElroLin
{
    /// <summary>
    /// Interaction logic for ObraNexLoad.xaml
    /// </summary>
    public partial class ObraNexLoad : UserControl
    {

        #region DependencyProperties
        private static readonly DependencyProperty ArrowAngleProperty;
        public double ArrowAngle { get { return (double)GetValue(ArrowAngleProperty); } set { SetValue(ArrowAngleProperty, value); } }
        #endregion

        public ObraNexLoad()
        {
            InitializeComponent();

        }

        static ObraNexLoad()
        {
            ArrowAngleProperty = DependencyProperty.Register("ArrowAngle", typeof(double), typeof(ObraNexLoad), new PropertyMetadata(ArrowAnglePropertyChanged));
        }

        private static void ArrowAnglePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // This callback is registered only for this control's property, so the sender is
            // always a ObraNexLoad.
            ObraNexLoad thispane = sender as ObraNexLoad;
            // RotateTransform takes its angle in degrees, so ArrowAngle is read in degrees.
            RotateTransform rotateTransform = new(Convert.ToDouble(e.NewValue));
            // The pivot is fixed at (50,50) in Arrow's own coordinates, whatever the arrow's
            // actual size.
            rotateTransform.CenterX = 50;
            rotateTransform.CenterY = 50;
            thispane.Arrow.RenderTransform = rotateTransform;

        }


    }
}
