/*
 * Detail view code-behind with just a constructor, which calls InitializeComponent to build the
 * content and bindings declared in XAML.
 */
using ObraNex.Data.DBInterface;
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for MonatsDetailKompaß.xaml
    /// </summary>
    internal partial class MonatsDetailKompaß
    {
        public MonatsDetailKompaß()
        {
            this.InitializeComponent();
        }
    }
}
