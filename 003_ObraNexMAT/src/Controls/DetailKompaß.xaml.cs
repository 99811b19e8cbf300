using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ObraNex.MAT.Controls
{
    /// <summary>
    /// Interaktionslogik für DetailKompaß.xaml
    /// </summary>
    internal partial class DetailKompaß : UserControl
    {
        public DetailKompaß()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Changes are handled in IstWinkelChanged, which writes the rotation directly instead of
        /// binding it, so the arrow turns only through that callback.
        /// </summary>
        public static readonly DependencyProperty IstWinkelProperty = DependencyProperty.Register(
            nameof(IstWinkel),
            typeof(double),
            typeof(DetailKompaß),
            new PropertyMetadata(0d, IstWinkelChanged));

        /// <summary>
        /// The value 360 is reserved: SollWinkelChanged hides the target pointer when it is set, so
        /// a real target of 360 degrees never shows.
        /// </summary>
        public static readonly DependencyProperty SollWinkelProperty = DependencyProperty.Register(
            nameof(SollWinkel),
            typeof(double),
            typeof(DetailKompaß),
            new PropertyMetadata(0d, SollWinkelChanged));

        // Aktueller KopfWinkel
        public double IstWinkel
        {
            get { return (double)GetValue(IstWinkelProperty); }
            set { SetValue(IstWinkelProperty, value); }
        }

        // Aktuell gewünschter KopfWinkel
        public double SollWinkel
        {
            get { return (double)GetValue(SollWinkelProperty); }
            set { SetValue(SollWinkelProperty, value); }
        }

        /// <summary>
        /// The arrow's RenderTransform must be a RotateTransform set in XAML, or the cast throws.
        /// The angle is offset by 180, so IstWinkel 0 turns the arrow -180 and IstWinkel 90 turns
        /// it -90.
        /// </summary>
        private static void IstWinkelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is DetailKompaß kompaß)) { return; }
            // Anstatt die Eigenschaft direkt als Angle-Eigenschaft an die RotateTransformation des Pfeils zu übergeben, wird im Code Behind der  gewünschte 
            // Drehwert übergeben.Grund dafür ist, dass die Eigenschaft IgnoreTransformation nicht per Binding gesetzt werden kann.Mit der Eigenschaft 
            // IgnoreTransformation wird während der Drehung verhindert, dass die Linie den Kompaß zu früh sticht und man dieses optisch komisch aussieht.
            // Der Fehler tritt auf, weil die RotateTransformation auch ein Object DependencyObject vererbt wird, wodurch die Eigenschaft IgnoreTransformation 
            // überschrieben wird, woduch sie nicht gesetzt werden kann.

            ((RotateTransform)kompaß._istZeiger.RenderTransform).Angle = kompaß.IstWinkel - 180;
        }

        /// <summary>
        /// The RenderTransform must be a RotateTransform as well. Subtracting 360 keeps the angle
        /// negative, so SollWinkel 90 gives -270.
        /// </summary>
        private static void SollWinkelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is DetailKompaß kompaß)) { return; }
            // Optische Ausblendung des Sollzeigers
            kompaß._sollZeiger.Visibility = kompaß.SollWinkel == 360 ? Visibility.Hidden : Visibility.Visible;
            // Hinzurechnen, wegen dem negativem Angle Wert, bedingt durch großem Weg zum Wert 360
            ((RotateTransform)kompaß._sollZeiger.RenderTransform).Angle = kompaß.SollWinkel - 360;
        }
    }
}
