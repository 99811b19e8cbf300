/*
 * Themed window that loads its XAML and forwards IClosable.Close to its own Close.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    public partial class ImportFromCycView : ThemedWindow, IClosable
    {
        public ImportFromCycView ()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
