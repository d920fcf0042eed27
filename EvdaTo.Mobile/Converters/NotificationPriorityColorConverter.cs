using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Converters
{
    /// <summary>
    /// Colours a notification priority (1 is the most urgent, 10 the least): 1-3 red, 4-6 orange,
    /// the rest the theme's text colour.
    /// </summary>
    public class NotificationPriorityColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is int priority))
            {
                return Color.Default;
            }

            if (priority <= 3)
            {
                return Color.FromHex("#FF4545");
            }

            return priority <= 6 ? Color.Orange : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
