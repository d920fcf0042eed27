using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Converters
{
    /// <summary>
    /// Shows a UTC date/time from the server in the phone's local time (a time with no kind is
    /// taken as UTC).
    /// </summary>
    public class DateTimeToLocalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime dateTime ? dateTime.ToLocalTime() : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime dateTime ? dateTime.ToUniversalTime() : value;
        }
    }
}
