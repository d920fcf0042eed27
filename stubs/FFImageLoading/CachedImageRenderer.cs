// Stand-in for Xamarin.FFImageLoading's Android renderer (FFImageLoading.Forms.Platform): there is
// no renderer here, so Init has nothing to register.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer)
        {
        }
    }
}
