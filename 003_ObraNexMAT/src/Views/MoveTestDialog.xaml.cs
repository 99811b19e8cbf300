using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System.Windows;
using ObraNex.MAT.ViewModels;


namespace ObraNex.MAT.Views
{
    /// <summary>
    /// runden dialog um einen Test zu verschieben
    /// </summary>
    public partial class MoveTestDialog : ThemedWindow, IClosable
    {
        /// <summary>
        /// Dialog for moving a test to another date.
        /// </summary>
        public MoveTestDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lets the view model close this dialog through IClosable without referencing the window
        /// type.
        /// </summary>
        void IClosable.Close()
        {
            base.Close();
        }
    }
}
