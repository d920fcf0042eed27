// Stand-in for Xamarin.Essentials' FileSystem: the app's data folder on this machine.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// EVDATO_APP_DATA when set (tests point it at a fresh folder), else LocalApplicationData/EvdaTo.
        /// Read on every call, so a changed variable takes effect at once; created if missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("EVDATO_APP_DATA");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EvdaTo");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
