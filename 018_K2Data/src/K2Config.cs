/*
 * Shapes the JSON form of a configuration: an envelope names its files and web subscription and
 * wraps a K2Configuration, whose infos, module fragments, hosts and companies carry the data.
 * Properties marked JsonIgnore are run-time working flags that Newtonsoft.Json neither writes nor
 * reads, so a load and save round trip drops them. Fields prefixed old sit beside their current
 * counterparts. Non-nullable references start as null! and stay null until deserialisation or a
 * caller fills them.
 */
using Newtonsoft.Json;
using System.Collections.Specialized;

namespace K2Data
{
    public class K2ConfigurationEnvelope
    {
        /// <summary>
        /// Values 0 to 3 are the four distinct fills, and the last three members are aliases of the
        /// first three, so Empty == All. A switch cannot list both names of one value as separate
        /// cases.
        /// </summary>
        public enum K2FillType
        {
            All,
            OnlyMissing,
            OnlyExisting,
            Full,
            // the names the plug-in callers use for the same fills
            Empty = All,
            Merge = OnlyMissing,
            Update = OnlyExisting
        }

        /// <summary>
        /// The null! initialiser only quiets the nullable check; the property is really null until
        /// a file or a caller sets it.
        /// </summary>
        public string jsonfile { get; set; } = null!;
        public string oldxmlfile { get; set; } = null!;
        public string name { get; set; } = null!;
        /// <summary>
        /// Not serialised, so after loading each of these flags is false whatever was set before
        /// saving.
        /// </summary>
        [JsonIgnore]
        public bool updated { get; set; }
        [JsonIgnore]
        public bool verified { get; set; }
        public K2Configuration Configuration { get; set; } = null!;

        public string WebInstance { get; set; } = null!;
        public string WebSubscription { get; set; } = null!;
        public DateTime MaxVersionRelease { get; set; }
        public bool IsDisabled { get; set; }
        public string DisableReason { get; set; } = null!;

        [JsonIgnore]
        public bool addModulesFragments { get; set; }
        [JsonIgnore]
        public bool addOptions { get; set; }
        [JsonIgnore]
        public bool checkOptions { get; set; }
        [JsonIgnore]
        public bool onlyCurrent { get; set; }

        public bool BadOptions { get; set; }

        public bool BadVersion { get; set; }

        /// <summary>
        /// Ignored by JSON, so a loaded envelope always starts with All, the enum's zero value.
        /// </summary>
        [JsonIgnore]
        public K2FillType fillType { get; set; }
        [JsonIgnore]
        public StringCollection customerUserInfo { get; set; } = null!;
        [JsonIgnore]
        public bool addPrivacyStatements { get; set; }

        [JsonIgnore]
        public bool getCustomerLanguage { get; set; }
        [JsonIgnore]
        public bool removeMultipleCurrent { get; set; }

        public bool ChangedCustomerInfo { get; set; }
        public string CustomerLanguage { get; set; } = null!;
    }

    /// <summary>
    /// The nullable value types (bool?, DateTime?, short?) let a field that is missing from the
    /// JSON stay null, distinct from false or zero.
    /// </summary>
    public class K2Configuration
    {
        public string id { get; set; } = null!;
        public string version { get; set; } = null!;
        public bool? verified { get; set; }
        public DateTime? expiry { get; set; }
        public string disabled { get; set; } = null!;
        public bool? offline { get; set; }
        public string clientToken { get; set; } = null!;
        public DateTime? escapeTo { get; set; }
        public string serverToken { get; set; } = null!;
        public string key { get; set; } = null!;
        public bool? nfs { get; set; }
        public short? maxHosts { get; set; }
        public short? maxCompanies { get; set; }
        public System.String? hash { get; set; }
        /// <summary>
        /// Infos, Hosts and Companies stay null when the JSON lacks those arrays, so code that
        /// iterates them must allow for that.
        /// </summary>
        public IEnumerable<K2Info> Infos { get; set; } = null!;
        public IEnumerable<K2ModuleFragment>? ModulesFragments { get; set; }
        public IEnumerable<K2ConfigurationHost> Hosts { get; set; } = null!;
        public IEnumerable<K2ConfigurationCompany> Companies { get; set; } = null!;
    }

    public class K2ConfigurationHost
    {
        public string id { get; set; } = null!;
        public string? M4GOhost { get; set; }
        public string? oldM4GOhost { get; set; }
        public string? M4GOinstance { get; set; }
        public string? oldM4GOinstance { get; set; }
        public string name { get; set; } = null!;
        public string MAC { get; set; } = null!;
        public bool? current { get; set; }
        public string IP { get; set; } = null!;
        public string oldIP { get; set; } = null!;
        public string DNSsuffix { get; set; } = null!;
        public string oldDNSsuffix { get; set; } = null!;

        /// <summary>
        /// Not serialised, so it is null on every loaded host.
        /// </summary>
        [JsonIgnore]
        public bool? saved { get; set; }
    }

    public class K2ConfigurationCompany
    {
        public string id { get; set; } = null!;
        public string DBServer { get; set; } = null!;
        public string Company { get; set; } = null!;
        public bool? current { get; set; }
        public string? DBName { get; set; } = null!;
        public string? oldDBName { get; set; } = null!;
        public string? CompanyName { get; set; } = null!;
        public string? oldCompanyName { get; set; } = null!;
        public string TaxIdNumber { get; set; } = null!;
        public string oldTaxIdNumber { get; set; } = null!;
        public string FiscalCode { get; set; } = null!;
        public string oldFiscalCode { get; set; } = null!;
    }
}
