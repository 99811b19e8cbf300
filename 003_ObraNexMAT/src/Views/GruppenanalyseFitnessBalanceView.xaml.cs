/*
 * Code-behind that only loads the layout defined in the matching XAML and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
  /// <summary>
  /// Interaction logic for GruppenanalyseFitnessBalanceView.xaml
  /// </summary>
  internal partial class GruppenanalyseFitnessBalanceView : UserControl
  {
    public GruppenanalyseFitnessBalanceView()
    {
      InitializeComponent();
    }
  }
}
