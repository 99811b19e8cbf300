/*
 * View code-behind that does nothing beyond loading its XAML markup when it is constructed.
 */
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for InfoTrainingseinheitView.xaml
    /// </summary>
    internal partial class InfoTrainingseinheitView 
    {
        public InfoTrainingseinheitView()
        {
            this.InitializeComponent();
        }
    }
}
