using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace SelleBex.Helpers
{
  /// <summary>
  /// This is the Settings static class that can be used in your Core solution or in any
  /// of your client applications. All settings are laid out the same exact way with getters
  /// and setters. 
  /// </summary>
  public static class Settings
  {
    /// <summary>
    /// Every use of GeneralSettings reads and writes this one stored key.
    /// </summary>
    private const string SettingsKey = "settings_key";
    private static readonly string SettingsDefault = string.Empty;

    private static ISettings AppSettings
    {
      get
      {
        return CrossSettings.Current;
      }
    }

    public static string GeneralSettings
    {
      get
      {
        // Returns the empty string until a value has been stored.
        return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
      }
      set
      {
        // Persists at once through the platform's settings store and overwrites any earlier value.
        AppSettings.AddOrUpdateValue(SettingsKey, value);
      }
    }

  }

}
