/*
 * Code-behind for an IClosable export window that derives from the plain WPF Window rather than
 * ThemedWindow and only loads its XAML.
 */
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ExportSystemVorlagenView.xaml
    /// </summary>
    public partial class ExportSystemVorlagenView : Window, IClosable
    {
        public ExportSystemVorlagenView()
        {
            InitializeComponent();
        }
    }
}
