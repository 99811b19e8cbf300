using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ObraNex.MAT.Views
{
    public partial class ChangePasswordView : ThemedWindow,  IClosable
    {
        // Structure to define the window style to not allow closing the window via system menu.
        const int GWL_STYLE = -16;
        /// <summary>
        /// WS_SYSMENU is the style bit for the title-bar system menu; clearing it also removes the
        /// close button.
        /// </summary>
        const int WS_SYSMENU = 0x80000;
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public ChangePasswordView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on Loaded because the window handle exists only after the window is shown; removing
        /// the system menu forces the user to finish through the dialog's own buttons.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Get this window's handle
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Current window Style
            int currentStyle = GetWindowLong(hwnd, GWL_STYLE);

            // Change the window style againt the OK button like other windows.
            _ = SetWindowLong(hwnd, GWL_STYLE, currentStyle & ~WS_SYSMENU);
        }

        /// <summary>
        /// Lets the view model close the dialog through IClosable, the remaining way out once the
        /// close button is gone.
        /// </summary>
        void IClosable.Close()
        {
            Close();
        }
    }
}
