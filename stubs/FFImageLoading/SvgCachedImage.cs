// Stand-in for Xamarin.FFImageLoading's SVG image view (assembly FFImageLoading.Svg.Forms): there is
// no renderer here, so it is a plain Xamarin.Forms Image.
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : Image
    {
    }
}
