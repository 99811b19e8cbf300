using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for UserManagementView.xaml
    /// </summary>
    public partial class UserManagementView : ThemedWindow, IClosable
    {
        // Structure to define the window style to not allow closing the window via system menu.
        const int GWL_STYLE = -16;
        /// <summary>
        /// WS_SYSMENU controls the title-bar system menu and close button; clearing it leaves no
        /// close button.
        /// </summary>
        const int WS_SYSMENU = 0x80000;
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        static extern int SetWindowLong(System.IntPtr hWnd, int nIndex, int dwNewLong);

        public UserManagementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handle is only valid once loaded, so the style change must wait for this event
        /// rather than the constructor.
        /// </summary>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Get this window's handle
            System.IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Current window Style
            int currentStyle = GetWindowLong(hwnd, GWL_STYLE);

            // Change the window style againt the OK button like other windows.
            _ = SetWindowLong(hwnd, GWL_STYLE, currentStyle & ~WS_SYSMENU);
        }

        /// <summary>
        /// The view model closes the window through IClosable, since the user cannot close it from
        /// the title bar.
        /// </summary>
        void IClosable.Close()
        {
            Close();
        }
    }
}
