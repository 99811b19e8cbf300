/*
 * Detail view whose code-behind only runs InitializeComponent, so all of its presentation is
 * declared in XAML and driven by bindings.
 */
using ObraNex.MAT.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views.Training
{
    /// <summary>
    /// Interaction logic for TestTerminDetailView.xaml
    /// </summary>
    internal partial class TestTerminDetailView
    {
        public TestTerminDetailView()
        {
            this.InitializeComponent();
        }
    }
}
