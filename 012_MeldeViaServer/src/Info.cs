/*
 * Holds the JSON-bound shapes for hosts, info entries, login responses, configuration and
 * application servers, with property names that match the incoming JSON. The Decrypt helpers
 * change an already deserialized object in place. They replace each non-blank string field with
 * K2Crypt.DecryptString output under the caller's key and descend into child collections. They
 * should run once per object, because a second pass would feed plain text to DecryptString.
 * Nullable value types let absent JSON fields stay null instead of defaulting to false or zero.
 */
namespace MeldeVia.Server {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class K2Host {
        public string name { get; set; }
        public IEnumerable<K2HostIP> ips { get; set; }

        /// <summary>
        /// Blank names are left as they are, a null ips collection is skipped, and each IP entry is
        /// decrypted through K2HostIP.Decrypt with the same key.
        /// </summary>
        static internal void Decrypt(K2Host host, string Key) {
            if (!string.IsNullOrWhiteSpace(host.name))
                host.name = K2Crypt.DecryptString(host.name, Key);
            if (host.ips != null) {
                foreach (K2HostIP IP in host.ips)
                    K2HostIP.Decrypt(IP, Key); } } }

    public class K2HostIP {
        public string mac { get; set; }
        public string dnssuffix { get; set; }
        public string address { get; set; }
        /// <summary>
        /// Fields are decrypted one after another, so a blank field is simply skipped; if a field
        /// is not valid ciphertext under Key, DecryptString throws, and fields after it stay
        /// encrypted while earlier ones are already replaced.
        /// </summary>
        static internal void Decrypt(K2HostIP IP, string Key) {
            if (!string.IsNullOrWhiteSpace(IP.mac))
                IP.mac = K2Crypt.DecryptString(IP.mac, Key);
            if (!string.IsNullOrWhiteSpace(IP.dnssuffix))
                IP.dnssuffix = K2Crypt.DecryptString(IP.dnssuffix, Key);
            if (!string.IsNullOrWhiteSpace(IP.address))
                IP.address = K2Crypt.DecryptString(IP.address, Key); } }

    public class K2Info {
        public string name { get; set; }
        public string value { get; set; }
        public string oldvalue { get; set; }
        /// <summary>
        /// Only name and value are decrypted; oldvalue keeps whatever text it was deserialized
        /// with.
        /// </summary>
        static internal void Decrypt(K2Info info, string Key) {
            if (!string.IsNullOrWhiteSpace(info.name))
                info.name = K2Crypt.DecryptString(info.name, Key);
            if (!string.IsNullOrWhiteSpace(info.value))
                info.value = K2Crypt.DecryptString(info.value, Key); } }

    public class Mago4LoginResponse {
        public string token { get; set; }
        public string subscription { get; set; }
        public bool isAdmin { get; set; }
    }

    public class MagoWebLoginResponse {
        public string AccountName { get; set; }
        public string NickName { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string AskingProcess { get; set; }
        public string SubscriptionKey { get; set; }
        public string SubscriptionDesc { get; set; }
        public string SubscriptionCountry { get; set; }
        public bool? IsAdmin { get; set; }
        public bool? IsDevelopUser { get; set; }
        public bool? HasDeveloperRole { get; set; }
        public bool? CanAccessWebSitePrivateArea { get; set; }
        public IEnumerable<MagoWebLoginRoleResponse> Roles { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public bool? Result { get; set; }
        public string Message { get; set; }
        public int? ResultCode { get; set; }
        public string JwtToken { get; set; }
        public string LoginKey { get; set; }
        public string Language { get; set; }
        public string RegionalSettings { get; set; }
        public MagoWebLoginExtraResponse ExtraInfo { get; set; }
        public DateTime? LastModified { get; set; }
        public bool? Is2FALogin { get; set; }
    }

    public class MagoWebLoginExtraResponse {
        public string AccountName { get; set; }
        public string Email { get; set; }
        public string MobilePhoneNr { get; set; }
        public string MobilePhonePrefix { get; set; }
        public int? TwoFactorType { get; set; }
        public bool? TOTPConfigured { get; set; }
    }

    public class MagoWebLoginRoleResponse {
        public string RoleName { get; set; }
        public string AccountName { get; set; }
        public string EntityKey { get; set; }
        public string RoleLevel { get; set; }
    }

    /// <summary>
    /// Its verified, expiry, disabled, offline, offlineurls, clientToken, escapeTo and serverToken
    /// properties share names with the Code attributes that K2Server_MAGOweb.CheckConfiguration
    /// writes or removes.
    /// </summary>
    public class K2Configuration {
        public string id { get; set; }
        public string version { get; set; }
        public bool? verified { get; set; }
        public DateTime? expiry { get; set; }
        public string disabled { get; set; }
        public bool? offline { get; set; }
        public string offlineurls { get; set; }
        public string clientToken { get; set; }
        public DateTime? escapeTo { get; set; }
        public string serverToken { get; set; }
        public string key { get; set; }
        public bool? nfs { get; set; }
        public short? maxHosts { get; set; }
        public short? maxCompanies { get; set; }
        public string hash { get; set; }
        public IEnumerable<K2Info> Infos { get; set; }
        public IEnumerable<K2ModuleFragment> ModulesFragments { get; set; }
        public IEnumerable<K2ConfigurationHost> Hosts { get; set; }
        public IEnumerable<K2ConfigurationCompany> Companies { get; set; }
    }

    // configuration
    public class K2ModuleFragment {
        public string name { get; set; }
        public string application { get; set; }
        public short? maxusers { get; set; }
        public bool? allow { get; set; }
        public bool? deny { get; set; }
        public bool? option { get; set; }
        public IEnumerable<K2ProductUsers> users { get; set; }
    }

    /// <summary>
    /// Most values come in pairs with an old-prefixed property of the same name.
    /// </summary>
    public class K2ConfigurationHost {
        public string id { get; set; }
        public string M4GOhost { get; set; }
        public string oldM4GOhost { get; set; }
        public string M4GOinstance { get; set; }
        public string oldM4GOinstance { get; set; }
        public string name { get; set; }
        public string MAC { get; set; }
        public bool? current { get; set; }
        public string IP { get; set; }
        public string oldIP { get; set; }
        public string DNSsuffix { get; set; }
        public string oldDNSsuffix { get; set; }
    }

    public class K2ConfigurationCompany {
        public string id { get; set; }
        public string DBServer { get; set; }
        public string Company { get; set; }
        public bool? current { get; set; }
        public string DBName { get; set; }
        public string oldDBName { get; set; }
        public string CompanyName { get; set; }
        public string oldCompanyName { get; set; }
        public string TaxIdNumber { get; set; }
        public string oldTaxIdNumber { get; set; }
        public string FiscalCode { get; set; }
        public string oldFiscalCode { get; set; }
    }

    public class K2ProductUsers {
        public string login { get; set; }
        public bool? allow { get; set; }
        public bool? deny { get; set; }
    }

    public class K2AppServer {

        public static readonly string defaultName = "2C Service";

        /// <summary>
        /// Every string property starts as string.Empty rather than null, so when JSON omits one,
        /// Decrypt's blank checks skip it.
        /// </summary>
        public string name { get; set; } = string.Empty;
        public string remote { get; set; } = string.Empty;
        public string websfx { get; set; } = string.Empty;
        public ICollection<K2App> apps { get; set; }

        /// <summary>
        /// Returns each app's name in collection order, or an empty array when apps is null, so
        /// callers can enumerate without a null check; K2Server_MAGOweb uses these names as folder
        /// names under the applications folder.
        /// </summary>
        public string[] GetAppList() {
            if (apps != null)
                return apps.Select(a => a.name).ToArray();
            return new string[] { };
        }
        /// <summary>
        /// Decrypts name, remote and websfx in place and hands every app to K2App.Decrypt with the
        /// same key; remote is the value K2Server_MAGOweb.CheckConfiguration later uses as the
        /// verification base URL.
        /// </summary>
        static internal void Decrypt(K2AppServer srv, string Key) {
            if (!string.IsNullOrWhiteSpace(srv.name))
                srv.name = K2Crypt.DecryptString(srv.name, Key);
            if (!string.IsNullOrWhiteSpace(srv.remote))
                srv.remote = K2Crypt.DecryptString(srv.remote, Key);
            if (!string.IsNullOrWhiteSpace(srv.websfx))
                srv.websfx = K2Crypt.DecryptString(srv.websfx, Key);
            if (srv.apps != null) {
                foreach (K2App app in srv.apps)
                    K2App.Decrypt(app, Key); } }
    }
}
