using Android.Webkit;
using EvdaTo.Mobile.Services;

namespace EvdaTo.Mobile.Android.Services
{
    /// <summary>
    /// Clears every cookie the WebView holds, so an external provider's sign-in is not reused after
    /// sign-out.
    /// </summary>
    public class CookieService : ICookieService
    {
        public void Clear()
        {
            CookieManager.Instance.RemoveAllCookies(null);
            CookieManager.Instance.Flush();
        }
    }
}
