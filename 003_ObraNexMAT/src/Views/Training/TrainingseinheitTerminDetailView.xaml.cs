/*
 * Code-behind that only loads the view's XAML markup in the constructor; the display and data
 * binding live in that markup.
 */
using ObraNex.MAT.ViewModels;
using System.Windows.Controls;


namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for TrainingseinheitTerminDetailView.xaml
    /// </summary>
    internal partial class TrainingseinheitTerminDetailView
    {
        public TrainingseinheitTerminDetailView()
        {
            InitializeComponent();
        }
    }
}
