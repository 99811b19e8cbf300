using System.Windows.Media;

namespace ObraNex.Core.common
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Linear blend per channel, with x as the share of b: 0 gives a, 1 gives b.
        /// </summary>
        public static Color Mix(this Color a, Color b, double x)
        {
            return Color.FromRgb((byte)(a.R * (1 - x) + b.R * x),
                (byte)(a.G * (1 - x) + b.G * x), (byte)(a.B * (1 - x) + b.B * x));
        }
    }
}
