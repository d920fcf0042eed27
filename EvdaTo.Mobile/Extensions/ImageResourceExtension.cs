using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvdaTo.Mobile.Extensions
{
    /// <summary>
    /// Loads an image embedded in this assembly by its resource name, e.g.
    /// EvdaTo.Mobile.Resources.bell.png.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            return ImageSource.FromResource(Source, typeof(ImageResourceExtension).Assembly);
        }
    }
}
