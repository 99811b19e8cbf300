using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for AnalysenView.xaml
    /// </summary>
    internal partial class AnalysenView
    {
        /// <summary>
        /// Analysis view with no code-behind logic.
        /// </summary>
        public AnalysenView()
        { InitializeComponent(); }
    }
}
