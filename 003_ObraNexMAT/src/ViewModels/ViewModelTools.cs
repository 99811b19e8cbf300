/*
 * Static helpers that look up brushes and images in the running application's resources, and that
 * convert or adjust WPF colors. A missing brush falls back to light gray and a missing image to
 * null, so neither lookup throws for a missing key.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ObraNex.MAT.ViewModels
{
    public static class ViewModelTools
    {

        public static SolidColorBrush GetBrushResource(string Name)
        {
            try
            {
                SolidColorBrush b = (SolidColorBrush)System.Windows.Application.Current.TryFindResource(Name);
                if (b == null)
                    return new SolidColorBrush(System.Windows.Media.Colors.LightGray);
                else
                    return b;
            }
            catch(System.Windows.ResourceReferenceKeyNotFoundException)
            {
                return new SolidColorBrush(System.Windows.Media.Colors.LightGray);
            }
        }

        public static BitmapImage GetBitmapImageResource(this string Name)
        {
            try
            {
                BitmapImage b = (BitmapImage)System.Windows.Application.Current.TryFindResource(Name);
                if (b == null)
                    return null;
                // Freezing the looked-up resource makes that shared instance read-only and usable
                // across threads.
                b.Freeze();               
                return b;
            }
            catch (System.Windows.ResourceReferenceKeyNotFoundException)
            {
                return null;
            }

        }

        public static SolidColorBrush IntToColorBrush(int intColor)
        {
            var brush = new SolidColorBrush(ColorFromInt(intColor));
            return brush;
        }

        public static Color ColorFromInt(int intColor)
        {
            var colorBytes = BitConverter.GetBytes(intColor);
            // On a little-endian machine, byte 3 is the top byte, so the bits 0x80FF0000 give
            // A=0x80, R=0xFF, G=0, B=0.
            Color _color = Color.FromArgb(colorBytes[3], colorBytes[2], colorBytes[1], colorBytes[0]);
            return _color;
        }

        public static Color AdjustSaturation(Color color, double enhance, double brightnes)
        {
            Color black = Colors.Black;
            // If either factor is below 1, the method returns opaque black and makes no
            // adjustment.
            if (enhance < 1 || brightnes < 1)
                return black;

            // For example, ScR 0.2 with enhance 1 and brightness 1 gives 1.2.
            double scR = (color.ScR + enhance) * brightnes;
            double scG = (color.ScG + enhance) * brightnes;
            double scB = (color.ScB + enhance) * brightnes;

            double max = 1.0;
            if (scR > max)
                max = scR;
            if (scG > max)
                max = scG;
            if (scB > max)
                max = scB;

            // Because max starts at 1.0, this always runs and scales every channel by the largest
            // one; 1.2, 1.1 and 1.0 become 1.0, about 0.92 and about 0.83.
            if (max >= 1.0)
            {
                scR /= max;
                scG /= max;
                scB /= max;
            }
            black.ScA = 1.0f;
            black.ScR = (float)scR;
            black.ScG = (float)scG;
            black.ScB = (float)scB;
            return black;
        }


        public static Color Brighten(this Color color, int prozentHeller = 7)
        {
            HSLColor hslColor = HSLColor.FromRGB(color);

            // With the default of 7, luminosity 0.5 becomes 0.535; the result is capped at 1.0.
            hslColor.Luminosity = Math.Min(1.0, hslColor.Luminosity * (1.0 + prozentHeller / 100.0));
            Color lighterColor = hslColor.ToRGB();
            return lighterColor;
        }

    }
}
