/*
 * Wrapper that pairs a diagram with a header model, created in the constructor so bindings find it
 * non-null.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Mvvm;

namespace ObraNex.MAT.ViewModels
{
    public class DiagramWithHeaderViewModel : BindableBase
    {
        public DiagramWithHeaderViewModel()
        {
            DiagramHeader = new DiagramHeaderViewModel();
        }

        public DiagramHeaderViewModel DiagramHeader { get; set; }
    }
}
