namespace Lanvetix.Models
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a data source configuration.
    /// </summary>
    public class DataSourceConfiguration : BaseModel
    {
        /// <summary>
        /// Gets or sets a dictionary of configurations.
        /// </summary>
        public Dictionary<string, string> Entries { get; set; }

        /// <summary>
        /// Gets or sets the configuration with the given <paramref name="key"/>.
        /// </summary>
        /// <param name="key">The key of the configuration to look up.</param>
        /// <returns>The configuration value with the given <paramref name="key"/>; otherwise null if the key does not exist.</returns>
        [JsonIgnore]
        public string this[string key]
        {
            // Missing keys yield null instead of throwing, so null means either absent or stored
            // as null.
            get
            {
                // Entries must be non-null before either accessor is used, or this throws
                // NullReferenceException.
                if (this.Entries.ContainsKey(key))
                {
                    return this.Entries[key];
                }

                return null;
            }

            set
            {
                // Assignment adds or overwrites; it never throws on an existing key.
                this.Entries[key] = value;
            }
        }
    }
}
