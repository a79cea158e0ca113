/*
 * Keeps app preferences through the Settings plugin: each public property reads its key from
 * CrossSettings.Current with a fixed fallback default, and writes with AddOrUpdateValue. These
 * values survive app restarts, unlike Session. Keys and defaults are private fields kept beside
 * their properties, and Clear wipes the store so every property reads its default again.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace ElnoRa.App.Helpers
{//settings defauls
    public static class Settings
    {
        //generals
        #region genKeys
        private const string SettingsKey = "settings_key";
        /// <summary>
        /// Every string default is empty, so callers cannot tell an unset value from one saved as
        /// empty.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;
        //tipoDocumento numeroDocumento idNotify
        private const string tipoDocumentoSettingsKey = "tipoDocumentoSettings_key";
        /// <summary>
        /// Integer settings fall back to 0 when the key was never written.
        /// </summary>
        private static readonly int tipoDocumentoSettingsDefault = 0;
        /// <summary>
        /// Renaming any key string leaves values saved under the old key unread, so the property
        /// returns its default.
        /// </summary>
        private const string numeroDocumentoSettingsKey = "numeroDocumentoSettings_key";
        private static readonly string numeroDocumentoSettingsDefault = "";
        private const string idNotifySettingsKey = "idNotifySettings_key";
        private static readonly int idNotifySettingsDefault = 0;

        //cliente
        private const string ClienteIdSettingsKey = "clienteIdSettings_key";
        private static readonly string ClienteIdSettingsDefault = string.Empty;
        private const string fullNameSettingsKey = "fullNameSettings_key";
        private static readonly string fullNameSettingsDefault = "";

        private const string gymServiceRestSettingsKey = "gymServiceRestSettings_key";
        private static readonly string gymServiceRestSettingsDefault = "";

        private const string jsonGymSettingsKey = "jsonGymSettings_key";
        private static readonly string jsonGymSettingsDefault = "";

        private const string nombreGymSettingsKey = "nombreGymSettings_key";
        private static readonly string nombreGymSettingsDefault = "";

        #endregion
        #region gener
        /// <summary>
        /// Fetched on every access rather than cached; all properties go through it, but Clear
        /// calls CrossSettings.Current directly.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        /// <summary>
        /// Pattern shared by every property below: get returns the stored value or the default, and
        /// set adds or overwrites it.
        /// </summary>
        public static string GeneralSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }

        public static int TipoDocumentoSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(tipoDocumentoSettingsKey, tipoDocumentoSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(tipoDocumentoSettingsKey, value);
            }
        }

        public static string NumeroDocumentoSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(numeroDocumentoSettingsKey, numeroDocumentoSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(numeroDocumentoSettingsKey, value);
            }
        }

        public static int IdNotifySettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(idNotifySettingsKey, idNotifySettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(idNotifySettingsKey, value);
            }
        }
        /// <summary>
        /// The client id is kept as a string that stays empty until set; turning it into a Guid is
        /// left to callers.
        /// </summary>
        public static string ClienteIdSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(ClienteIdSettingsKey, ClienteIdSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(ClienteIdSettingsKey, value);
            }
        }
        public static string FullNameSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(fullNameSettingsKey, fullNameSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(fullNameSettingsKey, value);
            }
        }

        /// <summary>
        /// BaseService's constructor copies this into its static base address, and each request
        /// builds a Uri from it; while it is empty, requests from a BaseService created afterwards
        /// fail at new Uri.
        /// </summary>
        public static string GymServiceRestSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(gymServiceRestSettingsKey, gymServiceRestSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(gymServiceRestSettingsKey, value);
            }
        }
        /// <summary>
        /// Holds a JSON string; nothing here parses or validates it.
        /// </summary>
        public static string JsonGymSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(jsonGymSettingsKey, jsonGymSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(jsonGymSettingsKey, value);
            }
        }
        public static string NombreGymSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(nombreGymSettingsKey, nombreGymSettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(nombreGymSettingsKey, value);
            }
        }
        /// <summary>
        /// Clears the whole plugin store, not only the keys listed here, so every property then
        /// returns its default.
        /// </summary>
        public static void Clear() {
            CrossSettings.Current.Clear();
        }

        #endregion

    }
}
