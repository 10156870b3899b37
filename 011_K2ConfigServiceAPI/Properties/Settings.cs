/*
 * Exposes three read-only, application-scoped settings through one shared instance, with False and
 * empty strings as the defaults when the config file sets no value.
 */
namespace K2ConfigServiceAPI.Properties
{
    /// <summary>
    /// Application settings of the service, read from the applicationSettings section of
    /// K2ConfigService4.exe.config.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the single instance so that concurrent
        /// readers are serialized, and Default hands out this same wrapped object on every call.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LogVerbose
        {
            // The indexer already returns the value converted to the property type, so the cast
            // only unboxes the bool.
            get { return ((bool)(this["LogVerbose"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Culture
        {
            get { return ((string)(this["Culture"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string K2ServerFolder
        {
            get { return ((string)(this["K2ServerFolder"])); }
        }
    }
}
