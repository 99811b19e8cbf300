/*
 * A list box that pulls the view back to the top the first time it is scrolled down for each items
 * source. On Loaded it finds the ScrollViewer inside its template and listens for scroll changes.
 * Setting a new items source clears the flag, so the next scroll past the top jumps back once and
 * later scrolling is left alone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core.Native;

namespace ObraNex.ElroLin
{
    public class BackToToTopListBox : ListBox
    {
        private ScrollViewer _scrollViewer;
        /// <summary>
        /// Set after the one forced return to top, and cleared whenever ItemsSource changes.
        /// </summary>
        private bool _skippedFirst;
        public BackToToTopListBox() {
            Loaded += AttachToScrollViewer;
            
        }
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs requestBringIntoViewEventArgs)
        {
            var st = new System.Diagnostics.StackTrace();
            st.GetFrame(0).ToString();
            System.Diagnostics.Debugger.Break();
            // this is an event thrown when we try to add things into the view, just ignore it

            requestBringIntoViewEventArgs.Handled = true;
        }

        private void FocusFirstItem(object sender, RoutedEventArgs routedEventArgs)
        {
            Border araLanches = (Border)VisualTreeHelper.GetChild(this, 0);
            _scrollViewer = (ScrollViewer)VisualTreeHelper.GetChild(araLanches, 0);
            _scrollViewer.VisualChildren().OfType<UserControl>().First().Focus();
        }

        protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            _skippedFirst = false;
        }

        /// <summary>
        /// Expects the template's first child to be a Border that holds the ScrollViewer; with any
        /// other template the casts throw.
        /// </summary>
        private void AttachToScrollViewer(object sender, RoutedEventArgs e)
        {
            Border araLanches = (Border)VisualTreeHelper.GetChild(this, 0);
            _scrollViewer = (ScrollViewer)VisualTreeHelper.GetChild(araLanches, 0);
            _scrollViewer.ScrollChanged += ScrollViewerOnScrollChanged;
        }

        private void ScrollViewerOnScrollChanged(object sender, ScrollChangedEventArgs scrollChangedEventArgs)
        {
            // An offset below 1, such as 0.4, neither scrolls nor sets the flag, so the jump still
            // waits for a real scroll.
            if (_skippedFirst || scrollChangedEventArgs.VerticalOffset < 1) return;
        
            _skippedFirst = true;
            _scrollViewer.ScrollToTop();
        }

    }
}
