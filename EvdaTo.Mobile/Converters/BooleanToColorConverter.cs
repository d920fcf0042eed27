using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Converters
{
    /// <summary>
    /// Highlights a selected row: true gives the theme's light grey, false leaves it transparent.
    /// </summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool flag && flag))
            {
                return Color.Transparent;
            }

            return Application.Current?.Resources.TryGetValue("ZfLightGreyColor", out var color) == true
                ? color
                : Color.LightGray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
