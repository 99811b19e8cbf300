/*
 * UserControl with no code-behind logic; its constructor calls InitializeComponent to build the
 * elements declared in the matching XAML.
 */
using ObraNex.MAT.ViewModels;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for MonatsDetailWochenunterteilung.xaml
    /// </summary>
    internal partial class MonatsDetailWochenunterteilung : UserControl
    {
        public MonatsDetailWochenunterteilung()
        {
            InitializeComponent();
        }
    }
}
