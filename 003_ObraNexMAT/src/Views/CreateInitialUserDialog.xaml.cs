/*
 * Code-behind for a themed DevExpress dialog, declared IClosable, whose constructor only builds
 * the XAML-defined content and adds no other logic.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for CreateInitialUserDialog.xaml
    /// </summary>
    public partial class CreateInitialUserDialog : ThemedWindow, IClosable
    {
        public CreateInitialUserDialog()
        {
            InitializeComponent();
        }
    }
}
