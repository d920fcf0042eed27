using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvdaTo.Mobile.Converters
{
    /// <summary>
    /// Turns the name of an art file embedded in the app into an image source.
    /// </summary>
    public class EmbeddedResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string resourceName
                ? ImageSource.FromResource(resourceName, typeof(EmbeddedResourceConverter).Assembly)
                : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
