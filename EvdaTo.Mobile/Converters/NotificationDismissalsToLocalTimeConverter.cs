using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Lanvetix.Models;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Converters
{
    /// <summary>
    /// Shows when a notification was dismissed: the earliest of its dismissals, in local time, or
    /// nothing when it has none.
    /// </summary>
    public class NotificationDismissalsToLocalTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable<NotificationDismissal> dismissals) || !dismissals.Any())
            {
                return null;
            }

            return dismissals.Min(d => d.Dismissed).ToLocalTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
