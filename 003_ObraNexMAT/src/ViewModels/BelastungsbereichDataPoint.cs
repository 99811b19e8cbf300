/*
 * Holds one immutable data point: a Belastungsbereich label, a WE number, a WPF Color and a
 * category string, all set only in the constructor.
 */
namespace ObraNex.MAT.ViewModels
{
    using System.Windows.Media;

    public class BelastungsbereichDataPoint
    {
        public BelastungsbereichDataPoint(string belastungsbereich, double we, Color farbe, string kategorie)
        {
            Belastungsbereich = belastungsbereich;
            WE = we;
            Farbe = farbe;
            Kategorie = kategorie;
        }

        public string Belastungsbereich { get; }
        public double WE { get; }
        public Color Farbe { get; }
        public string Kategorie { get; }
    }
}
