namespace ObraNex.Data {
    /// <summary>
    /// The settings whose keys the providers write through ISettingsProvider.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DefaultConnectionString {
            get { return (string)this[nameof(DefaultConnectionString)]; }
            set { this[nameof(DefaultConnectionString)] = value; }
        }

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("")]
        public string DefaultProvider {
            get { return (string)this[nameof(DefaultProvider)]; }
            set { this[nameof(DefaultProvider)] = value; }
        }
    }
}
