/*
 * One-way binding converter that reports whether a value's string form equals the parameter's
 * string form.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm.UI;

namespace ObraNex.MAT.ViewModels
{
    public class CompareConverter : IValueConverter
    {
        public object Convert(object value, Type t, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null, not false, when the value is null; a null parameter gives false.
            return value?.ToString().Equals(parameter?.ToString());
        }

        public object ConvertBack(object value, Type t, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
