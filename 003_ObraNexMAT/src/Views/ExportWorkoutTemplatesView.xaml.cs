/*
 * Themed window that only loads its XAML and closes itself through its own Close when
 * IClosable.Close is called on it.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;


namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ExportWorkoutTemplatesView.xaml
    /// </summary>
    public partial class ExportWorkoutTemplatesView : ThemedWindow, IClosable
    {
        public ExportWorkoutTemplatesView()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
