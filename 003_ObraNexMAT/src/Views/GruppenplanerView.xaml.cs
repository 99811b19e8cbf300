using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{

  /// <summary>
  /// Interaction logic for GruppenplanerView.xaml
  /// </summary>
  internal partial class GruppenplanerView : UserControl
  {
    /// <summary>
    /// Chart code-behind for group planning.
    /// </summary>
    public GruppenplanerView()
    {
      InitializeComponent();
    }
  }
}
