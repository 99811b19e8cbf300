/*
 * Routed event arguments that carry one TerminEintrag to WPF handlers through the settable Te
 * property.
 */
using System.Windows;

namespace ObraNex.MAT.Kalender {
    public class RoutedTreminEintragEventArgs : RoutedEventArgs
    {
        private TerminEintrag _te;
        public RoutedTreminEintragEventArgs(TerminEintrag te) {
            Te = te;
        }

        public TerminEintrag Te {
            get => _te;
            set => _te = value;
        }
    }
}
