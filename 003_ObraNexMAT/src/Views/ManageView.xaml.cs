using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ManageView.xaml
    /// </summary>
    public partial class ManageView 
    {
        /// <summary>
        /// Management view; all of its behaviour lives in XAML.
        /// </summary>
        public ManageView()
        { InitializeComponent(); }
    }
}
