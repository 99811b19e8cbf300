/*
 * A dialog window that opens clicked hyperlinks by starting a process with the link's URI.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using ObraNex.MAT.ViewModels;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;

namespace ObraNex.MAT.Views
{
  public partial class InfoDialog : IClosable
  {
    public InfoDialog()
    {
      InitializeComponent();
    }

    private void OpenHyperlink(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
      var process = Process.Start(e.Uri.ToString());
    }

    /// <summary>
    /// Lets code that holds only an IClosable close this dialog window.
    /// </summary>
    void IClosable.Close()
    {
      Close();
    }
  }

}
