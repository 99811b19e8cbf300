/*
 * Themed window that only loads its XAML. IClosable.Close forwards to its own Close, so code
 * holding it as IClosable can shut it.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Windows;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for EditGroupsView.xaml
    /// </summary>
    public partial class EditGroupsView : ThemedWindow, IClosable
    {
        public EditGroupsView()
        {
            InitializeComponent();
        }

        void IClosable.Close()
        {
            Close();
        }
    }
}
