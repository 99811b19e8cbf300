/*
 * Themed dialog that can remove the title bar's system menu, and with it the close button, by
 * clearing a Win32 style bit on its native window.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for MigrateFromCycToCyc2Dialog.xaml
    /// </summary>
    public partial class MigrateFromCycToCyc2Dialog : ThemedWindow, IClosable
    {
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read and write the window style
        /// value.
        /// </summary>
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Style bit for the title bar system menu, including its close box.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;

        public MigrateFromCycToCyc2Dialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handle from WindowInteropHelper is zero until the native window exists, so this must
        /// run after that point, for example on Loaded.
        /// </summary>
        private void RemoveCloseButton(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // Reads the current style, clears only WS_SYSMENU with AND NOT, and writes the result
            // back, leaving every other style bit as it was.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(System.IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(System.IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
