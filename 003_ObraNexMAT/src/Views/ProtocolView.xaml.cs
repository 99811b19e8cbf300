/*
 * Window code-behind that only initializes; its content and behavior come from the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Serilog;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaktionslogik für ProtocolView.xaml
    /// </summary>
    public partial class ProtocolView : Window
    {
        public ProtocolView()
        {
            InitializeComponent();
        }
    }
}
