// Stand-in for Xamarin.Essentials' SecureStorage: key/value pairs kept in a JSON file in the app's
// data folder (the phone's keystore can't be had here), so they persist across launches.
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly object Sync = new object();

        // The file is read on each call, so a changed data folder is picked up at once.
        static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "securestorage.json");

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static Task<string> GetAsync(string key)
        {
            lock (Sync)
                return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            lock (Sync)
            {
                var values = Load();
                values[key] = value;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (Sync)
            {
                var values = Load();
                if (!values.Remove(key))
                    return false;
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                return true;
            }
        }
    }
}
