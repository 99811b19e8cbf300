/*
 * Immutable holder that keeps the five double arrays and the threshold passed to its constructor;
 * the arrays are stored by reference, not copied, so later changes made by the caller show through
 * the getters.
 */
namespace ObraNex.MAT.Models
{
    public class MaximalkraftResult
    {
        public MaximalkraftResult(double[] gesamtkraft, double[] links, double[] rechts, double[] vorne, double[] hinten, double ansprechschwelle)
        {
            Gesamtkraft = gesamtkraft;
            Links = links;
            Rechts = rechts;
            Vorne = vorne;
            Hinten = hinten;
            Ansprechschwelle = ansprechschwelle;
        }
        public double[] Gesamtkraft { get; }
        public double[] Links { get; }
        public double[] Rechts { get; }
        public double[] Vorne { get; }
        public double[] Hinten { get; }
        public double Ansprechschwelle { get; }
    }
}
