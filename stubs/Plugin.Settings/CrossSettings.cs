// Stand-in for Xam.Plugins.Settings' CrossSettings: values kept in a JSON file in the app's data
// folder (Xamarin.Essentials.FileSystem.AppDataDirectory), so they persist across launches as a
// phone's shared preferences do.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            readonly object sync = new object();

            // The path is worked out on each call, so a changed data folder is picked up at once.
            static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "settings.json");

            static Dictionary<string, string> Load() =>
                File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

            public string GetValueOrDefault(string key, string defaultValue)
            {
                lock (sync)
                    return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }

            public bool AddOrUpdateValue(string key, string value)
            {
                lock (sync)
                {
                    var values = Load();
                    values[key] = value;
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                    return true;
                }
            }
        }
    }
}
