using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{
  /// <summary>
  /// Interaction logic for FitnessView.xaml
  /// </summary>
  internal partial class FitnessView : UserControl
  {
    /// <summary>
    /// Holds no logic; the view is built from its XAML.
    /// </summary>
    public FitnessView()
    {
      InitializeComponent();
    }
  }
}
