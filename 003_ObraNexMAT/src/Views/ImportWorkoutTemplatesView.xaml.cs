/*
 * Themed window that only loads its XAML; the explicit IClosable.Close lets an IClosable holder
 * close it.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;


namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for ImportWorkoutTemplatesView.xaml
    /// </summary>
    public partial class ImportWorkoutTemplatesView : ThemedWindow, IClosable
    {
        public ImportWorkoutTemplatesView()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
