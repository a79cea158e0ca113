// Stand-in for the Xam.Plugins.Settings package, which NuGet does not serve here: the app's
// settings kept as JSON in one file, so that they survive a restart of the app. Only the members
// that ElnoRa calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// The file that holds the values; the host (the phone stand-in, the tests) may choose
        /// another one.
        /// </summary>
        public static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElnoRa", "settings.json");

        public static ISettings Current { get; } = new JsonFileSettings();
    }

    class JsonFileSettings : ISettings
    {
        readonly object gate = new object();

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            return int.TryParse(GetValueOrDefault(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                var folder = Path.GetDirectoryName(Path.GetFullPath(CrossSettings.FilePath));
                Directory.CreateDirectory(folder);
                File.WriteAllText(CrossSettings.FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
                return true;
            }
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            return AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void Clear()
        {
            lock (gate)
            {
                File.Delete(CrossSettings.FilePath);
            }
        }

        static Dictionary<string, string> Load()
        {
            return File.Exists(CrossSettings.FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(CrossSettings.FilePath))
                : new Dictionary<string, string>();
        }
    }
}
