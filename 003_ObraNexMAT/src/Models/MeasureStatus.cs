/*
 * Three small immutable classes: RuhigStehen holds a text, GewichtBestimmt holds three deviation
 * figures, and LastBestimmt holds load, weight, last load weight and factor. Each class takes its
 * values once in its constructor and exposes them only through get-only properties.
 */
namespace ObraNex.MAT
{
    // Measuring states the test modules and TestMainViewModel hand to the view as Status.

    public class RuhigStehen
    {
        public RuhigStehen(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class GewichtBestimmt
    {
        public GewichtBestimmt(double deviation, double abweichung, double abweichungProzent)
        {
            Deviation = deviation;
            Abweichung = abweichung;
            AbweichungProzent = abweichungProzent;
        }

        public double Deviation { get; }
        public double Abweichung { get; }
        public double AbweichungProzent { get; }
    }

    public class LastBestimmt
    {
        /// <summary>
        /// The arguments come in the order load, weight, last load weight, factor, and are stored
        /// unchanged with no check or conversion.
        /// </summary>
        public LastBestimmt(double load, double gewicht, double lastLoadWeight, double lastFactor)
        {
            Load = load;
            Gewicht = gewicht;
            LastLoadWeight = lastLoadWeight;
            LastFactor = lastFactor;
        }

        public double Load { get; }
        public double Gewicht { get; }
        public double LastLoadWeight { get; }
        public double LastFactor { get; }
    }
}
