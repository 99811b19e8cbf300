// Stand-in for DevExpress.Xpf.Core, Editors, Accordion, WindowsUI.Navigation, Printing and Mvvm.UI's tree helper: plain WPF classes, written from the project's callers.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public class ThemedWindow : Window { }

    public class DXMessageBoxService : DevExpress.Mvvm.IMessageBoxService
    {
        public MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            => MessageBox.Show(messageBoxText, caption, button, icon);
    }

    public class TabControlTabAddingEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class TabControlTabHidingEventArgs : EventArgs
    {
        public TabControlTabHidingEventArgs(object item) { Item = item; }
        public bool Cancel { get; set; }
        public object Item { get; }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelperExt
    {
        public static IEnumerable<DependencyObject> VisualChildren(this DependencyObject element)
            => DevExpress.Mvvm.UI.LayoutTreeHelper.GetVisualChildren(element);
    }
}

namespace DevExpress.Mvvm.UI
{
    public static class LayoutTreeHelper
    {
        public static IEnumerable<DependencyObject> GetVisualChildren(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                yield return child;
                foreach (var descendant in GetVisualChildren(child))
                    yield return descendant;
            }
        }
    }
}

namespace DevExpress.Xpf.Editors
{
    public enum PopupCloseMode { Normal, Cancel }

    public class ComboBoxEdit : System.Windows.Controls.ComboBox
    {
        protected virtual void ClosePopupOnClick() => ClosePopup(PopupCloseMode.Normal);

        public void ClosePopup(PopupCloseMode closeMode) => IsDropDownOpen = false;
    }
}

namespace DevExpress.Xpf.Accordion
{
    public class AccordionCustomItemFilterEventArgs : EventArgs
    {
        public AccordionCustomItemFilterEventArgs(object item, string searchText)
        {
            Item = item;
            SearchText = searchText;
        }

        public object Item { get; }
        public string SearchText { get; }
        public bool Accepted { get; set; }
    }
}

namespace DevExpress.Xpf.WindowsUI.Navigation
{
    public interface INavigationAware
    {
        void NavigatedTo(NavigationEventArgs e);
        void NavigatingFrom(NavigatingEventArgs e);
        void NavigatedFrom(NavigationEventArgs e);
    }

    public class NavigationEventArgs : EventArgs { }

    public class NavigatingEventArgs : EventArgs { }
}

namespace DevExpress.Xpf.Printing
{
    using DevExpress.XtraReports.UI;

    public static class PrintHelper
    {
        public static void ShowPrintPreviewDialog(Window owner, XtraReport report) => throw XtraReport.NoRenderer();

        public static void Print(XtraReport report) => throw XtraReport.NoRenderer();

        public static void PrintDirect(XtraReport report, string printerName) => throw XtraReport.NoRenderer();
    }
}
