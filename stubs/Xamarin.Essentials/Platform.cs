// Stand-in for Xamarin.Essentials' Platform (Android): Init takes the activity and bundle, typed
// object so this netstandard stand-in needs no Android types.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// On a phone this hooks the activity's lifecycle for the device APIs; the stand-in's APIs
        /// need no activity, so nothing is kept.
        /// </summary>
        public static void Init(object activity, object bundle)
        {
        }
    }
}
