/*
 * Code-behind for a detail view; the constructor loads the XAML markup, which defines everything
 * the view shows.
 */
using ObraNex.MAT.ViewModels;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for AllgemeinerTerminDetailView.xaml
    /// </summary>
    internal partial class AllgemeinerTerminDetailView
    {
        public AllgemeinerTerminDetailView()
        {
            InitializeComponent();
        }
    }
}
