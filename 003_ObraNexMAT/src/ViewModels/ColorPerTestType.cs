/*
 * Maps the series names of one test type to colors and returns a new SolidColorBrush for each
 * lookup. Names that are not in the map get a black brush.
 */
using System.Collections.Generic;
using System.Windows.Media;
using ObraNex.Data.ORM;

namespace ObraNex.MAT.ViewModels
{
    internal class ColorPerTestType
    {
        private static readonly Color DEFAULT_COLOR = Colors.Black;
        internal readonly TestType TestType;
        private readonly Dictionary<string, Color> _colorsForSeries;

        internal ColorPerTestType(TestType testType, Dictionary<string, Color> colorsForSeries)
        {
            TestType = testType;
            _colorsForSeries = colorsForSeries;
        }

        internal SolidColorBrush GetColorForSeries(string series)
        {
            // A null series makes ContainsKey throw. The dictionary passed to the constructor is
            // stored by reference.
            if (_colorsForSeries.ContainsKey(series))
            {
                return new SolidColorBrush(_colorsForSeries[series]);
            }

            return new SolidColorBrush(DEFAULT_COLOR);
        }
    }
}
