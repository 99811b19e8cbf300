/*
 * Turns a DateTime into true on Monday, Wednesday and Friday, and into false on other days or for
 * non-dates; ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ObraNex.MAT.Converters
{
    class DayOddEventConverter : IValueConverter
    {
        public DayOddEventConverter ()
        {
        }

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime date))
            {
                return false;
            }

            // Sunday is 0, and (0+1)%2 = 1 gives false; Monday is 1, and (1+1)%2 = 0 gives true.
            return ((((int)date.DayOfWeek + 1) % 2) == 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
