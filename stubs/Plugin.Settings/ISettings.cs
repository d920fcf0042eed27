// Stand-in for Xam.Plugins.Settings' ISettings (Plugin.Settings.Abstractions): the members the app calls.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, string value);
    }
}
