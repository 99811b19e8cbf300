/*
 * Constructor-only code-behind: InitializeComponent creates the view's elements and bindings from
 * its XAML.
 */
using ObraNex.Data.DBInterface;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for MonatsDetailWerteinheiten.xaml
    /// </summary>
    internal partial class MonatsDetailWerteinheiten
    {
        public MonatsDetailWerteinheiten()
        { this.InitializeComponent(); }
    }
}
