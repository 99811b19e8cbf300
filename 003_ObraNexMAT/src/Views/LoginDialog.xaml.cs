using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for LoginDialog.xaml
    /// </summary>
    public partial class LoginDialog : ThemedWindow, IClosable
    {
        /// <summary>
        /// Implements IClosable so the dialog can be closed through that interface.
        /// </summary>
        public LoginDialog()
        {
            InitializeComponent();
        }
    }
}
