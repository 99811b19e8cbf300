/*
 * Immutable chart point that pairs a day index and WE value with a category label and display
 * colour, all fixed in the constructor.
 */
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
    public class WerteinheitenDataPoint
    {
        public WerteinheitenDataPoint(int tag, double we, string kategorie, Color farbe)
        {
            Tag = tag;
            WE = we;
            Kategorie = kategorie;
            Farbe = farbe;
        }

        public int Tag { get; }
        public double WE { get; }
        public string Kategorie { get; }
        public Color Farbe { get; }
    }
}
