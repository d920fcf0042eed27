// Stand-in for Xamarin.Essentials' AppInfo: the version of the app's own assembly (EvdaTo.Mobile),
// where a phone reads the installed package's version name and code.
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static Version AppVersion =>
            (AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "EvdaTo.Mobile")
             ?? Assembly.GetEntryAssembly()).GetName().Version;

        /// <summary>Major.Minor.Build of the app's assembly version.</summary>
        public static string VersionString => AppVersion.ToString(3);

        /// <summary>The revision of the app's assembly version.</summary>
        public static string BuildString => AppVersion.Revision.ToString();
    }
}
