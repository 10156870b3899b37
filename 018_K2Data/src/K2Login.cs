/*
 * A login/password pair that can take non-empty fields from another pair, or be rebuilt field by
 * field from K2SettingsAPI.ToBeSaved.
 */
using Newtonsoft.Json;

namespace K2Data
{
    public class K2Login
    {
        [JsonIgnore]
        public bool m_SameAsReference = false;

        public string login { get; set; } = null!;
        public string password { get; set; } = null!;

        public K2Login() { }
        public K2Login(K2Login refLogin) => Merge(refLogin);

        /// <summary>
        /// Only non-empty fields overwrite, so Merge can add or replace a value but never clear
        /// one; a null envLogin changes nothing.
        /// </summary>
        public void Merge(K2Login envLogin)
        {
            if (envLogin != null)
            {
                if (!string.IsNullOrEmpty(envLogin.login))
                    login = envLogin.login;
                if (!string.IsNullOrEmpty(envLogin.password))
                    password = envLogin.password;
            }
        }

        public bool IsNull()
        {
            return login == null && password == null;
        }

        /// <summary>
        /// Null inputs become empty logins so that each field call sees null fields instead of
        /// failing. The result is null when both chosen fields are null. m_SameAsReference is true
        /// only with bIgnoreRef set and both chosen fields equal to the reference's.
        /// </summary>
        internal static K2Login ToBeSaved(K2Login k2SettingsRef, bool bIgnoreRef, K2Login k2Settings, K2Login k2SettingsCurr, ref bool bChanged)
        {
            if (k2SettingsRef == null) k2SettingsRef = new K2Login();
            if (k2Settings == null) k2Settings = new K2Login();
            if (k2SettingsCurr == null) k2SettingsCurr = new K2Login();

            K2Login k2 = new K2Login();
            k2.login = K2SettingsAPI.ToBeSaved(k2SettingsRef.login, bIgnoreRef, k2Settings.login, k2SettingsCurr.login, ref bChanged);
            k2.password = K2SettingsAPI.ToBeSaved(k2SettingsRef.password, bIgnoreRef, k2Settings.password, k2SettingsCurr.password, ref bChanged);

            if (k2.IsNull())
                return null!;

            k2.m_SameAsReference = bIgnoreRef && k2.login == k2SettingsRef.login && k2.password == k2SettingsRef.password;
            return k2;
        }
    }
}
