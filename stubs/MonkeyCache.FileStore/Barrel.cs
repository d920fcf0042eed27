// Stand-in for MonkeyCache.FileStore's Barrel: a file store in the app's data folder
// (<AppDataDirectory>/<ApplicationId>/), one JSON file per key, whose entries expire.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        public static string ApplicationId { get; set; }

        public static Barrel Current { get; } = new Barrel();

        class Entry
        {
            public string Data { get; set; }
            public DateTime ExpirationDate { get; set; }
        }

        readonly object sync = new object();

        // Worked out on each call, so a changed data folder is picked up at once.
        static string Folder
        {
            get
            {
                if (string.IsNullOrEmpty(ApplicationId))
                    throw new InvalidOperationException("Barrel.ApplicationId must be set before the cache is used.");
                var folder = Path.Combine(FileSystem.AppDataDirectory, ApplicationId);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        static string FilePath(string key)
        {
            using (var sha = SHA256.Create())
                return Path.Combine(Folder, BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(key))).Replace("-", ""));
        }

        Entry Read(string key)
        {
            var path = FilePath(key);
            return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry { Data = JsonConvert.SerializeObject(data), ExpirationDate = DateTime.UtcNow.Add(expireIn) };
            lock (sync)
                File.WriteAllText(FilePath(key), JsonConvert.SerializeObject(entry));
        }

        /// <summary>The stored data, expired or not; default when the key is absent.</summary>
        public T Get<T>(string key)
        {
            lock (sync)
            {
                var entry = Read(key);
                return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Data);
            }
        }

        public bool Exists(string key)
        {
            lock (sync)
                return File.Exists(FilePath(key));
        }

        /// <summary>True when the entry has expired or is absent.</summary>
        public bool IsExpired(string key)
        {
            lock (sync)
            {
                var entry = Read(key);
                return entry == null || entry.ExpirationDate <= DateTime.UtcNow;
            }
        }

        public void EmptyAll()
        {
            lock (sync)
                foreach (var file in Directory.GetFiles(Folder))
                    File.Delete(file);
        }
    }
}
