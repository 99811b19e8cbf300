/*
 * Code-behind that only loads the layout defined in the matching XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
  /// <summary>
  /// Interaction logic for GruppenanalyseProfilAbsolutView.xaml
  /// </summary>
  internal partial class GruppenanalyseProfilAbsolutView : UserControl
  {
    public GruppenanalyseProfilAbsolutView()
    {
      InitializeComponent();
    }
  }
}
