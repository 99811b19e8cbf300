/*
 * One-way binding converter that shows an element only when the value's string form equals the
 * parameter's.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Mvvm.UI;

namespace ObraNex.MAT.ViewModels
{
    public class VisibilityCompareConverter : IValueConverter
    {
        public object Convert(object value, Type t, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value and a null parameter both give Collapsed.
            if (value==null || value.ToString().Equals(parameter?.ToString()) == false)
                return Visibility.Collapsed;
            else
                return Visibility.Visible;
        }

        public object ConvertBack(object value, Type t, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
