/*
 * Wraps a printer choice for binding: a named instance sends a report directly to that printer,
 * while the parameterless one has no name and uses PrintHelper.Print instead.
 */
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Printing;

namespace ObraNex.MAT.ViewModels
{
    internal class PrinterViewModel : BindableBase
    {
        private readonly string _name;

        public PrinterViewModel()
        {
        }

        public PrinterViewModel(string name)
        {
            _name = name;
        }

        public void Print(XtraReport report)
        {
            if (_name == null)
                PrintHelper.Print(report);
            else
                PrintHelper.PrintDirect(report, _name);
        }

        public string Name => _name ?? Strings.PrinterViewModel_SelectPrinter;
    }
}
