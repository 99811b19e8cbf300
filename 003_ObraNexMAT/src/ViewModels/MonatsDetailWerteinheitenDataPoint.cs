/*
 * Holds a week date, a numeric value, a category name and a colour, all set once in the
 * constructor and read-only afterwards.
 */
using System;
using System.Windows.Media;

namespace ObraNex.MAT.ViewModels
{
   public class MonatsDetailWerteinheitenDataPoint
    {
        public MonatsDetailWerteinheitenDataPoint(
            DateTime woche, 
            double we, 
            string kategorie, 
            Color farbe)
        {
            Woche = woche;
            WE = we;
            Kategorie = kategorie;
            Farbe = farbe;
        }

        public DateTime Woche { get; }
        public double WE { get; }
        public string Kategorie { get; }
        public Color Farbe { get; }
    }
}
