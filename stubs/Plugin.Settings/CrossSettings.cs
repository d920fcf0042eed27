// Stand-in for Xam.Plugins.Settings' CrossSettings: values kept in a JSON file in the app's data
// folder (Xamarin.Essentials.FileSystem.AppDataDirectory), so they persist across launches as a
// phone's shared preferences do. Each fileName is its own file, as each is its own preferences set.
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
            static string FilePath(string fileName) =>
                Path.Combine(FileSystem.AppDataDirectory, (fileName ?? "settings") + ".json");

            static Dictionary<string, string> Load(string path) =>
                File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

            public string GetValueOrDefault(string key, string defaultValue, string fileName = null)
            {
                lock (sync)
                    return Load(FilePath(fileName)).TryGetValue(key, out var value) ? value : defaultValue;
            }

            public bool AddOrUpdateValue(string key, string value, string fileName = null)
            {
                lock (sync)
                {
                    var path = FilePath(fileName);
                    var values = Load(path);
                    values[key] = value;
                    File.WriteAllText(path, JsonConvert.SerializeObject(values));
                    return true;
                }
            }
        }
    }
}
