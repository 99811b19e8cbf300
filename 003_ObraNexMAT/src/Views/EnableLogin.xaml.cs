/*
 * Themed window that loads its XAML and implements IClosable by forwarding to Close, so an
 * IClosable holder can close it.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for EnableLogin.xaml
    /// </summary>
    public partial class EnableLoginView : ThemedWindow,  IClosable
    {
        public EnableLoginView()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
