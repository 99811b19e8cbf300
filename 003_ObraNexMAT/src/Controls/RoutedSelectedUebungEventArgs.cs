/*
 * Carries one UEbungModel with a routed event; it is fixed at construction and exposed read-only
 * through Uebung.
 */
using System.Windows;

namespace ObraNex.MAT.Controls
{
    public class RoutedSelectedUebungEventArgs: RoutedEventArgs
    {
        private Models.UEbungModel _uebung;

        public RoutedSelectedUebungEventArgs(Models.UEbungModel ub)
        {
            _uebung = ub;
        }
        public Models.UEbungModel Uebung
        {
            get
            {
                return _uebung;
            }
        }
    }
}
