// Stand-in for the Xam.Plugins.Settings package, which NuGet does not serve here: the settings
// interface the app reads and writes through.
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, int value);
        void Clear();
    }
}
