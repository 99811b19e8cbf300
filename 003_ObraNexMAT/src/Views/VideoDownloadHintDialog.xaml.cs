/*
 * Code-behind for a DevExpress themed dialog declared IClosable whose only logic is loading its
 * XAML content.
 */
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for VideoDownloadHintDialog.xaml
    /// </summary>
    public partial class VideoDownloadHintDialog : ThemedWindow, IClosable
    {
        public VideoDownloadHintDialog()
        {
            InitializeComponent();
        }
    }
}
