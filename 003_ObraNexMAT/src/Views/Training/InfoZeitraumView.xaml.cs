/*
 * Holds a user control that plays a fade-out storyboard when its QR code is clicked. It also holds
 * a one-way binding converter that turns a string into a QR code drawing.
 */
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Media.Animation;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using QRCoder;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for InfoZeitraumView.xaml
    /// </summary>
    internal partial class InfoZeitraumView : UserControl
    {
        public InfoZeitraumView()
        {
            InitializeComponent();
        }

        private void QRCodeClicked(object sender, RoutedEventArgs e)
        {
            // The storyboard is looked up in this control's resources. If the resource is missing
            // or has the wrong type, the as-cast and the null-conditional Begin skip the
            // animation.
            Storyboard copyAnimation = this.Resources["CopyFadeOut"] as Storyboard;
            copyAnimation?.Begin();
        }
    }

    internal class QRConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only strings are encoded; any other value, including null, returns null, so the
            // binding shows no image.
            if (value is string code)
            {
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                // Error correction level Q lets the code still be read with about a quarter of its
                // modules damaged.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(code, QRCodeGenerator.ECCLevel.Q);
                XamlQRCode qrCode = new XamlQRCode(qrCodeData);
                // 20 pixels per module, black on white; the final false leaves out the quiet-zone
                // border.
                var qrXaml = qrCode.GetGraphic(20, "#FF000000", "#FFFFFFFF", false);
                return qrXaml;
            }
            else
            { return null; }
        }

        /// <summary>
        /// Converting back is not supported, so the converter suits only one-way bindings.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { throw new NotSupportedException(); }
    }
}
