// Stand-in for Xamarin.Essentials' AppInfo: the version of the app's own assembly (EvdaTo.Mobile),
// where a phone reads the installed package's version name and code.
using System;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static Version AppVersion =>
            AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "EvdaTo.Mobile").GetName().Version;

        /// <summary>Major.Minor.Build of the app's assembly version.</summary>
        public static string VersionString => AppVersion.ToString(3);

        /// <summary>The revision of the app's assembly version.</summary>
        public static string BuildString => AppVersion.Revision.ToString();
    }
}
