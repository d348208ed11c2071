// Stand-in for Plugin.Settings, which no registry serves: values are kept in a file in the app's data
// folder (the personal folder, as on the device), so they last between starts.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public enum TargetPlatform
    {
        Android, iOS
    }

    /// <summary>
    /// Only string values are kept in this stub, while Plugin.Settings also has overloads that
    /// store numbers, booleans, dates and other types.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        class FileSettings : ISettings
        {
            static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "settings.json");

            Dictionary<string, string> Load() => File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();

            public string GetValueOrDefault(string key, string defaultValue) =>
                Load().TryGetValue(key, out var value) ? value : defaultValue;

            public bool AddOrUpdateValue(string key, string value)
            {
                var values = Load();
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                return true;
            }
        }
    }
}
