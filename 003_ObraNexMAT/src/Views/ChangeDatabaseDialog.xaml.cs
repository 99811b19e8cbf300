/*
 * Code-behind for a DevExpress themed dialog that implements IClosable and only loads its XAML in
 * the constructor.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ChangeDatabaseDialog.xaml
    /// </summary>
    public partial class ChangeDatabaseDialog : ThemedWindow, IClosable
    {
        public ChangeDatabaseDialog()
        {
            InitializeComponent();
        }
    }
}
