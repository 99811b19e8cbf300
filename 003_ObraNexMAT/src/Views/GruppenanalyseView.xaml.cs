/*
 * Code-behind for an internal user control whose constructor only loads the content defined in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for GruppenanalyseView.xaml
    /// </summary>
    internal partial class GruppenanalyseView : UserControl
    {
        public GruppenanalyseView()
        {
            InitializeComponent();
        }
    }
}
