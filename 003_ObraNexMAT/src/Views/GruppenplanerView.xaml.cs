/*
 * Loads the XAML layout and passes list-box selections on to the current calendar mode.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObraNex.MAT.Views
{

  /// <summary>
  /// Interaction logic for GruppenplanerView.xaml
  /// </summary>
  internal partial class GruppenplanerView : UserControl
  {
    public GruppenplanerView()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The DataContext must be a GruppenplanerViewModel. The selection is passed only when
    /// KalenderModus implements IHasSelectedTermin, and a selection that is not a TerminViewModel
    /// arrives as null.
    /// </summary>
    private void OnTerminSelected(object sender, SelectionChangedEventArgs e)
      => ((((ViewModels.GruppenplanerViewModel)DataContext).KalenderModus) as ViewModels.IHasSelectedTermin)?.SelectTermin(((ListBox)sender).SelectedItem as ViewModels.TerminViewModel);
  }
}
