/*
 * Themed window whose code-behind only loads its XAML markup in the constructor; its content and
 * behavior come from that markup.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

namespace ObraNex.MAT.Views
{
    /// <summary>
    /// Interaction logic for TrainingAlternativUebungenView.xaml
    /// </summary>
    public partial class TrainingAlternativUebungenView
        : ThemedWindow
    {
        public TrainingAlternativUebungenView()
        {
            InitializeComponent();
        }
    }


}
