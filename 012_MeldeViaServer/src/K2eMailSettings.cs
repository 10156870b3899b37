/*
 * Holds two e-mail settings records: the connection data of a mail server, and a set of localized
 * mail texts plus a default customer language. Both classes follow the same pattern. Merge
 * overlays the values another instance actually sets onto this one, and the copy constructor
 * merges into a fresh instance. IsNull reports whether nothing is set. The internal static
 * ToBeSaved resolves every field from a reference, a new and a current instance into a fresh
 * object, returns null when nothing is left, and records in m_SameAsReference whether the result
 * equals the reference. The bChanged flag is passed by ref through every per-field call.
 */
using Newtonsoft.Json;

namespace K2Data
{
	public partial class K2eMailServer
	{
		/// <summary>
		/// Not written to JSON because of JsonIgnore. In this class it is assigned only by
		/// ToBeSaved, so an instance built any other way keeps the default false.
		/// </summary>
		[JsonIgnore]
		public bool m_SameAsReference;

		/// <summary>
		/// Tests each of the seven properties only against null or a missing value. A host of "" or
		/// "  " therefore counts as set here, even though Merge treats such strings as absent.
		/// </summary>
		public bool IsNull()
		{
				if ((host == null) &&
						(!port.HasValue) &&
						(user == null) &&
						(password == null) &&
						(!ssl.HasValue) &&
						(!sslmode.HasValue) &&
						(!timeout.HasValue))
				{
						return true;
				}
				return false;
		}

		/// <summary>
		/// k2SettingsRef is the reference, k2Settings the new values and k2SettingsCurr the current
		/// values. bIgnoreRef is forwarded to every per-field call and also gates
		/// m_SameAsReference. The null replacements below are local, so the caller's arguments are
		/// not changed; they only let the per-field calls read properties without null checks.
		/// </summary>
		internal static K2eMailServer ToBeSaved(K2eMailServer k2SettingsRef, bool bIgnoreRef, K2eMailServer k2Settings, K2eMailServer k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
			{
				k2SettingsRef = new K2eMailServer();
			}

			if (k2Settings == null)
			{
				k2Settings = new K2eMailServer();
			}

			if (k2SettingsCurr == null)
			{
				k2SettingsCurr = new K2eMailServer();
			}

			// Each property is resolved on its own by the matching K2SettingsAPI.ToBeSaved
			// overload. All seven calls share the same bChanged by ref, so after this initializer
			// the flag reflects every field, not just the last one.
			K2eMailServer k2SettingRet = new K2eMailServer
			{
				host = K2SettingsAPI.ToBeSaved(k2SettingsRef.host, bIgnoreRef, k2Settings.host, k2SettingsCurr.host, ref bChanged),
				port = K2SettingsAPI.ToBeSaved(k2SettingsRef.port, bIgnoreRef, k2Settings.port, k2SettingsCurr.port, ref bChanged),
				user = K2SettingsAPI.ToBeSaved(k2SettingsRef.user, bIgnoreRef, k2Settings.user, k2SettingsCurr.user, ref bChanged),
				password = K2SettingsAPI.ToBeSaved(k2SettingsRef.password, bIgnoreRef, k2Settings.password, k2SettingsCurr.password, ref bChanged),
				ssl = K2SettingsAPI.ToBeSaved(k2SettingsRef.ssl, bIgnoreRef, k2Settings.ssl, k2SettingsCurr.ssl, ref bChanged),
				sslmode = K2SettingsAPI.ToBeSaved(k2SettingsRef.sslmode, bIgnoreRef, k2Settings.sslmode, k2SettingsCurr.sslmode, ref bChanged),
				timeout = K2SettingsAPI.ToBeSaved(k2SettingsRef.timeout, bIgnoreRef, k2Settings.timeout, k2SettingsCurr.timeout, ref bChanged)
			};
			// When every resolved field is empty, the caller gets null instead of an empty object,
			// and m_SameAsReference is not computed.
			if (k2SettingRet.IsNull())
			{
				return null;
			}

			// True only when bIgnoreRef is true and all seven resolved values equal the
			// reference's. Strings are compared by value with ==. Nullable fields must agree on
			// HasValue and, if set, on Value. For example, a resolved port of null against a
			// reference port of 25 gives false, while both null count as equal. With bIgnoreRef
			// false the flag is always false.
			k2SettingRet.m_SameAsReference =
		(
			(bIgnoreRef) &&
			k2SettingRet.host == k2SettingsRef.host &&
			k2SettingRet.port.HasValue == k2SettingsRef.port.HasValue && (!k2SettingRet.port.HasValue || k2SettingRet.port.Value == k2SettingsRef.port.Value) &&
			k2SettingRet.user == k2SettingsRef.user &&
			k2SettingRet.password == k2SettingsRef.password &&
			k2SettingRet.ssl.HasValue == k2SettingsRef.ssl.HasValue && (!k2SettingRet.ssl.HasValue || k2SettingRet.ssl.Value == k2SettingsRef.ssl.Value) &&
			k2SettingRet.sslmode.HasValue == k2SettingsRef.sslmode.HasValue && (!k2SettingRet.sslmode.HasValue || k2SettingRet.sslmode.Value == k2SettingsRef.sslmode.Value) &&
			k2SettingRet.timeout.HasValue == k2SettingsRef.timeout.HasValue && ((!k2SettingRet.timeout.HasValue) || k2SettingRet.timeout.Value == k2SettingsRef.timeout.Value)
		);
			return k2SettingRet;
		}

		public K2eMailServer()
		{
		}

		/// <summary>
		/// Copies through Merge into an empty instance, so a null refServer yields an empty server,
		/// and blank strings in refServer stay null here.
		/// </summary>
		public K2eMailServer(K2eMailServer refServer)
		{
			Merge(refServer);
		}

		/// <summary>
		/// Overlays only what envServer actually provides and keeps this instance's value
		/// everywhere else; a null envServer changes nothing. Example: this.host = "a",
		/// envServer.host = " ", envServer.port = 587 gives host "a" and port 587.
		/// </summary>
		public void Merge(K2eMailServer envServer)
		{
			if (envServer != null)
			{
				// Strings that are null, empty or whitespace are treated as not given, so they can
				// never clear an existing value.
				if (!string.IsNullOrWhiteSpace(envServer.host))
				{
					this.host = envServer.host;
				}
				// On a nullable value, != null is the same test as HasValue; the three later
				// nullable fields follow the same rule.
				if (envServer.port != null)
				{
					this.port = envServer.port;
				}
				if (!string.IsNullOrWhiteSpace(envServer.user))
				{
					this.user = envServer.user;
				}
				if (!string.IsNullOrWhiteSpace(envServer.password))
				{
					this.password = envServer.password;
				}
				if (envServer.ssl != null)
				{
					this.ssl = envServer.ssl;
				}
				if (envServer.sslmode != null)
				{
					this.sslmode = envServer.sslmode;
				}
				if (envServer.timeout != null)
				{
					this.timeout = envServer.timeout;
				}
			}
		}

        /// <summary>
        /// These auto-properties are the fields that Newtonsoft serializes. IsNull, Merge and both
        /// comparisons in ToBeSaved list every one of them by hand, so a new property has to be
        /// added in all those places.
        /// </summary>
        public string host
        {
            get;
            set;
        }

        public int? port
        {
            get;
            set;
        }

        public string user
        {
            get;
            set;
        }

        public string password
        {
            get;
            set;
        }

        public bool? ssl
        {
            get;
            set;
        }

        public SslMode? sslmode
        {
            get;
            set;
        }

        public int? timeout
        {
            get;
            set;
        }
    }

	/// <summary>
	/// Holds a default customer language string and 24 K2String text entries. Merge, IsNull,
	/// ToBeSaved and the m_SameAsReference expression each name every entry explicitly, so adding
	/// or removing an entry means editing all four.
	/// </summary>
	public class K2eMailActivations
	{
		/// <summary>
		/// Excluded from JSON and assigned only in ToBeSaved, like the server flag; elsewhere it
		/// stays false.
		/// </summary>
		[JsonIgnore]
		public bool m_SameAsReference;

		/// <summary>
		/// The only plain string here; it is merged with the same blank-string rule as the server
		/// fields and compared with ==.
		/// </summary>
		public string defaultcustomerslanguage
		{
			get;
			set;
		}

		public K2String addons4
		{
			get;
			set;
		}

		public K2String addonsweb
		{
			get;
			set;
		}

		public K2String subject_updateconfiguration
		{
			get;
			set;
		}

		public K2String subject_updatenfs
		{
			get;
			set;
		}

		public K2String subject_pingconfiguration
		{
			get;
			set;
		}

		public K2String subject_pingnfs
		{
			get;
			set;
		}

		public K2String subject_pingfailed
		{
			get;
			set;
		}

		public K2String object_dear
		{
			get;
			set;
		}

		public K2String object_updateconfiguration
		{
			get;
			set;
		}

		public K2String object_updatenfs
		{
			get;
			set;
		}

		public K2String object_pingconfiguration
		{
			get;
			set;
		}

		public K2String object_pingnfs
		{
			get;
			set;
		}

		public K2String object_pingfailed
		{
			get;
			set;
		}

		public K2String object_eula4
		{
			get;
			set;
		}

		public K2String object_eulaweb
		{
			get;
			set;
		}
		public K2String object_xmldecrypt
		{
			get;
			set;
		}
		public K2String object_xmlencrypt
		{
			get;
			set;
		}

		public K2String object_privacy
		{
			get;
			set;
		}

		public K2String object_privacyrequiredstatement
		{
			get;
			set;
		}

		public K2String object_privacyoptionalstatement
		{
			get;
			set;
		}

		public K2String object_privacyko
		{
			get;
			set;
		}

		public K2String object_privacyok
		{
			get;
			set;
		}

		public K2String object_sincerely
		{
			get;
			set;
		}

		public K2String object_disclaim
		{
			get;
			set;
		}
		public K2eMailActivations() { }
		/// <summary>
		/// Because this instance starts empty, Merge takes the new K2String(...) branch for every
		/// entry refActivations sets, so the copy gets its own K2String objects instead of sharing
		/// the source's references.
		/// </summary>
		public K2eMailActivations(K2eMailActivations refActivations) { Merge(refActivations); }
		/// <summary>
		/// Overlays envActivation onto this instance field by field; a null envActivation changes
		/// nothing. Entries that envActivation leaves null keep their current value.
		/// </summary>
		public void Merge(K2eMailActivations envActivation)
		{
			if (envActivation != null)
			{
				// A blank language in the source is ignored, so it never clears the current
				// language.
				if (!string.IsNullOrWhiteSpace(envActivation.defaultcustomerslanguage))
				{
					this.defaultcustomerslanguage = envActivation.defaultcustomerslanguage;
				}
				// Every entry follows the same three cases: the source entry is null and is
				// skipped; this entry is null and becomes a new K2String built from the source
				// entry; or both exist and the source is merged into the existing object, so it is
				// combined rather than replaced.
				if (envActivation.addons4 != null)
				{
					if (this.addons4 == null)
					{
						this.addons4 = new K2String(envActivation.addons4);
					}
					else
					{
						this.addons4.Merge(envActivation.addons4);
					}
				}
				if (envActivation.addonsweb != null)
				{
					if (this.addonsweb == null)
					{
						this.addonsweb = new K2String(envActivation.addonsweb);
					}
					else
					{
						this.addonsweb.Merge(envActivation.addonsweb);
					}
				}
				if (envActivation.subject_updateconfiguration != null)
				{
					if (this.subject_updateconfiguration == null)
					{
						this.subject_updateconfiguration = new K2String(envActivation.subject_updateconfiguration);
					}
					else
					{
						this.subject_updateconfiguration.Merge(envActivation.subject_updateconfiguration);
					}
				}
				if (envActivation.subject_updatenfs != null)
				{
					if (this.subject_updatenfs == null)
					{
						this.subject_updatenfs = new K2String(envActivation.subject_updatenfs);
					}
					else
					{
						this.subject_updatenfs.Merge(envActivation.subject_updatenfs);
					}
				}
				if (envActivation.subject_pingconfiguration != null)
				{
					if (this.subject_pingconfiguration == null)
					{
						this.subject_pingconfiguration = new K2String(envActivation.subject_pingconfiguration);
					}
					else
					{
						this.subject_pingconfiguration.Merge(envActivation.subject_pingconfiguration);
					}
				}
				if (envActivation.subject_pingnfs != null)
				{
					if (this.subject_pingnfs == null)
					{
						this.subject_pingnfs = new K2String(envActivation.subject_pingnfs);
					}
					else
					{
						this.subject_pingnfs.Merge(envActivation.subject_pingnfs);
					}
				}
				if (envActivation.subject_pingfailed != null)
				{
					if (this.subject_pingfailed == null)
					{
						this.subject_pingfailed = new K2String(envActivation.subject_pingfailed);
					}
					else
					{
						this.subject_pingfailed.Merge(envActivation.subject_pingfailed);
					}
				}
				if (envActivation.object_dear != null)
				{
					if (this.object_dear == null)
					{
						this.object_dear = new K2String(envActivation.object_dear);
					}
					else
					{
						this.object_dear.Merge(envActivation.object_dear);
					}
				}
				if (envActivation.object_updateconfiguration != null)
				{
					if (this.object_updateconfiguration == null)
					{
						this.object_updateconfiguration = new K2String(envActivation.object_updateconfiguration);
					}
					else
					{
						this.object_updateconfiguration.Merge(envActivation.object_updateconfiguration);
					}
				}
				if (envActivation.object_updatenfs != null)
				{
					if (this.object_updatenfs == null)
					{
						this.object_updatenfs = new K2String(envActivation.object_updatenfs);
					}
					else
					{
						this.object_updatenfs.Merge(envActivation.object_updatenfs);
					}
				}
				if (envActivation.object_pingconfiguration != null)
				{
					if (this.object_pingconfiguration == null)
					{
						this.object_pingconfiguration = new K2String(envActivation.object_pingconfiguration);
					}
					else
					{
						this.object_pingconfiguration.Merge(envActivation.object_pingconfiguration);
					}
				}
				if (envActivation.object_pingnfs != null)
				{
					if (this.object_pingnfs == null)
					{
						this.object_pingnfs = new K2String(envActivation.object_pingnfs);
					}
					else
					{
						this.object_pingnfs.Merge(envActivation.object_pingnfs);
					}
				}
				if (envActivation.object_pingfailed != null)
				{
					if (this.object_pingfailed == null)
					{
						this.object_pingfailed = new K2String(envActivation.object_pingfailed);
					}
					else
					{
						this.object_pingfailed.Merge(envActivation.object_pingfailed);
					}
				}
				if (envActivation.object_eula4 != null)
				{
					if (this.object_eula4 == null)
					{
						this.object_eula4 = new K2String(envActivation.object_eula4);
					}
					else
					{
						this.object_eula4.Merge(envActivation.object_eula4);
					}
				}
				if (envActivation.object_eulaweb != null)
				{
					if (this.object_eulaweb == null)
					{
						this.object_eulaweb = new K2String(envActivation.object_eulaweb);
					}
					else
					{
						this.object_eulaweb.Merge(envActivation.object_eulaweb);
					}
				}
				// Same pattern for the xml entries; each branch touches only its own property, so
				// the order of the blocks does not matter.
				if (envActivation.object_xmldecrypt != null)
				{
					if (this.object_xmldecrypt == null)
					{
						this.object_xmldecrypt = new K2String(envActivation.object_xmldecrypt);
					}
					else
					{
						this.object_xmldecrypt.Merge(envActivation.object_xmldecrypt);
					}
				}
				if (envActivation.object_xmlencrypt != null)
				{
					if (this.object_xmlencrypt == null)
					{
						this.object_xmlencrypt = new K2String(envActivation.object_xmlencrypt);
					}
					else
					{
						this.object_xmlencrypt.Merge(envActivation.object_xmlencrypt);
					}
				}
				if (envActivation.object_privacy != null)
				{
					if (this.object_privacy == null)
					{
						this.object_privacy = new K2String(envActivation.object_privacy);
					}
					else
					{
						this.object_privacy.Merge(envActivation.object_privacy);
					}
				}
				if (envActivation.object_privacyrequiredstatement != null)
				{
					if (this.object_privacyrequiredstatement == null)
					{
						this.object_privacyrequiredstatement = new K2String(envActivation.object_privacyrequiredstatement);
					}
					else
					{
						this.object_privacyrequiredstatement.Merge(envActivation.object_privacyrequiredstatement);
					}
				}
				if (envActivation.object_privacyoptionalstatement != null)
				{
					if (this.object_privacyoptionalstatement == null)
					{
						this.object_privacyoptionalstatement = new K2String(envActivation.object_privacyoptionalstatement);
					}
					else
					{
						this.object_privacyoptionalstatement.Merge(envActivation.object_privacyoptionalstatement);
					}
				}
				if (envActivation.object_privacyko != null)
				{
					if (this.object_privacyko == null)
					{
						this.object_privacyko = new K2String(envActivation.object_privacyko);
					}
					else
					{
						this.object_privacyko.Merge(envActivation.object_privacyko);
					}
				}
				if (envActivation.object_privacyok != null)
				{
					if (this.object_privacyok == null)
					{
						this.object_privacyok = new K2String(envActivation.object_privacyok);
					}
					else
					{
						this.object_privacyok.Merge(envActivation.object_privacyok);
					}
				}
				if (envActivation.object_sincerely != null)
				{
					if (this.object_sincerely == null)
					{
						this.object_sincerely = new K2String(envActivation.object_sincerely);
					}
					else
					{
						this.object_sincerely.Merge(envActivation.object_sincerely);
					}
				}
				// The last entry handled. A new entry has to get its own block here, or Merge and
				// the copy constructor will silently drop it.
				if (envActivation.object_disclaim != null)
				{
					if (this.object_disclaim == null)
					{
						this.object_disclaim = new K2String(envActivation.object_disclaim);
					}
					else
					{
						this.object_disclaim.Merge(envActivation.object_disclaim);
					}
				}
			}
		}



		/// <summary>
		/// Returns true only when the language is null and every entry is either null or reports
		/// IsNull itself, so an allocated but empty K2String counts as unset. An empty-string
		/// language counts as set here, unlike in Merge.
		/// </summary>
		public bool IsNull()
		{
			if (defaultcustomerslanguage == null &&
				(addons4 == null || addons4.IsNull()) &&
				(addonsweb == null || addonsweb.IsNull()) &&
				(subject_updateconfiguration == null || subject_updateconfiguration.IsNull()) &&
				(subject_updatenfs == null || subject_updatenfs.IsNull()) &&
				(subject_pingconfiguration == null || subject_pingconfiguration.IsNull()) &&
				(subject_pingnfs == null || subject_pingnfs.IsNull()) &&
				(subject_pingfailed == null || subject_pingfailed.IsNull()) &&
				(object_dear == null || object_dear.IsNull()) &&
				(object_updateconfiguration == null || object_updateconfiguration.IsNull()) &&
				(object_updatenfs == null || object_updatenfs.IsNull()) &&
				(object_pingconfiguration == null || object_pingconfiguration.IsNull()) &&
				(object_pingnfs == null || object_pingnfs.IsNull()) &&
				(object_pingfailed == null || object_pingfailed.IsNull()) &&
				(object_eula4 == null || object_eula4.IsNull()) &&
				(object_eulaweb == null || object_eulaweb.IsNull()) &&
				(object_xmldecrypt == null || object_xmldecrypt.IsNull()) &&
				(object_xmlencrypt == null || object_xmlencrypt.IsNull()) &&
				(object_privacy == null || object_privacy.IsNull()) &&
				(object_privacyrequiredstatement == null || object_privacyrequiredstatement.IsNull())	&&
				(object_privacyoptionalstatement == null || object_privacyoptionalstatement.IsNull()) &&
				(object_privacyko == null || object_privacyko.IsNull()) &&
				(object_privacyok == null || object_privacyok.IsNull()) &&
				(object_sincerely == null || object_sincerely.IsNull()) &&
				(object_disclaim == null || object_disclaim.IsNull()))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same contract as the server version. Only the three containers are replaced by empty
		/// instances when null; their entries can still be null and are passed as such to
		/// K2String.ToBeSaved.
		/// </summary>
		internal static K2eMailActivations ToBeSaved(K2eMailActivations k2SettingsRef, bool bIgnoreRef, K2eMailActivations k2Settings, K2eMailActivations k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
			{
				k2SettingsRef = new K2eMailActivations();
			}

			if (k2Settings == null)
			{
				k2Settings = new K2eMailActivations();
			}

			if (k2SettingsCurr == null)
			{
				k2SettingsCurr = new K2eMailActivations();
			}

			// The language is resolved by K2SettingsAPI.ToBeSaved and each entry by
			// K2String.ToBeSaved; every call shares bChanged by ref. An entry may come back null,
			// which the comparison below allows for.
			K2eMailActivations k2SettingRet = new K2eMailActivations
			{
				defaultcustomerslanguage = K2SettingsAPI.ToBeSaved(k2SettingsRef.defaultcustomerslanguage, bIgnoreRef, k2Settings.defaultcustomerslanguage, k2SettingsCurr.defaultcustomerslanguage, ref bChanged),
				addons4 = K2String.ToBeSaved(k2SettingsRef.addons4, bIgnoreRef, k2Settings.addons4, k2SettingsCurr.addons4, ref bChanged),
				addonsweb = K2String.ToBeSaved(k2SettingsRef.addonsweb, bIgnoreRef, k2Settings.addonsweb, k2SettingsCurr.addonsweb, ref bChanged),
				subject_updateconfiguration = K2String.ToBeSaved(k2SettingsRef.subject_updateconfiguration, bIgnoreRef, k2Settings.subject_updateconfiguration, k2SettingsCurr.subject_updateconfiguration, ref bChanged),
				subject_updatenfs = K2String.ToBeSaved(k2SettingsRef.subject_updatenfs, bIgnoreRef, k2Settings.subject_updatenfs, k2SettingsCurr.subject_updatenfs, ref bChanged),
				subject_pingconfiguration = K2String.ToBeSaved(k2SettingsRef.subject_pingconfiguration, bIgnoreRef, k2Settings.subject_pingconfiguration, k2SettingsCurr.subject_pingconfiguration, ref bChanged),
				subject_pingnfs = K2String.ToBeSaved(k2SettingsRef.subject_pingnfs, bIgnoreRef, k2Settings.subject_pingnfs, k2SettingsCurr.subject_pingnfs, ref bChanged),
				subject_pingfailed = K2String.ToBeSaved(k2SettingsRef.subject_pingfailed, bIgnoreRef, k2Settings.subject_pingfailed, k2SettingsCurr.subject_pingfailed, ref bChanged),
				object_dear = K2String.ToBeSaved(k2SettingsRef.object_dear, bIgnoreRef, k2Settings.object_dear, k2SettingsCurr.object_dear, ref bChanged),
				object_updateconfiguration = K2String.ToBeSaved(k2SettingsRef.object_updateconfiguration, bIgnoreRef, k2Settings.object_updateconfiguration, k2SettingsCurr.object_updateconfiguration, ref bChanged),
				object_updatenfs = K2String.ToBeSaved(k2SettingsRef.object_updatenfs, bIgnoreRef, k2Settings.object_updatenfs, k2SettingsCurr.object_updatenfs, ref bChanged),
				object_pingconfiguration = K2String.ToBeSaved(k2SettingsRef.object_pingconfiguration, bIgnoreRef, k2Settings.object_pingconfiguration, k2SettingsCurr.object_pingconfiguration, ref bChanged),
				object_pingnfs = K2String.ToBeSaved(k2SettingsRef.object_pingnfs, bIgnoreRef, k2Settings.object_pingnfs, k2SettingsCurr.object_pingnfs, ref bChanged),
				object_pingfailed = K2String.ToBeSaved(k2SettingsRef.object_pingfailed, bIgnoreRef, k2Settings.object_pingfailed, k2SettingsCurr.object_pingfailed, ref bChanged),
				object_eula4 = K2String.ToBeSaved(k2SettingsRef.object_eula4, bIgnoreRef, k2Settings.object_eula4, k2SettingsCurr.object_eula4, ref bChanged),
				object_eulaweb = K2String.ToBeSaved(k2SettingsRef.object_eulaweb, bIgnoreRef, k2Settings.object_eulaweb, k2SettingsCurr.object_eulaweb, ref bChanged),
				object_xmldecrypt = K2String.ToBeSaved(k2SettingsRef.object_xmldecrypt, bIgnoreRef, k2Settings.object_xmldecrypt, k2SettingsCurr.object_xmldecrypt, ref bChanged),
				object_xmlencrypt = K2String.ToBeSaved(k2SettingsRef.object_xmlencrypt, bIgnoreRef, k2Settings.object_xmlencrypt, k2SettingsCurr.object_xmlencrypt, ref bChanged),
				object_privacy = K2String.ToBeSaved(k2SettingsRef.object_privacy, bIgnoreRef, k2Settings.object_privacy, k2SettingsCurr.object_privacy, ref bChanged),
				object_privacyrequiredstatement = K2String.ToBeSaved(k2SettingsRef.object_privacyrequiredstatement, bIgnoreRef, k2Settings.object_privacyrequiredstatement, k2SettingsCurr.object_privacyrequiredstatement, ref bChanged),
				object_privacyoptionalstatement = K2String.ToBeSaved(k2SettingsRef.object_privacyoptionalstatement, bIgnoreRef, k2Settings.object_privacyoptionalstatement, k2SettingsCurr.object_privacyoptionalstatement, ref bChanged),
				object_privacyko = K2String.ToBeSaved(k2SettingsRef.object_privacyko, bIgnoreRef, k2Settings.object_privacyko, k2SettingsCurr.object_privacyko, ref bChanged),
				object_privacyok = K2String.ToBeSaved(k2SettingsRef.object_privacyok, bIgnoreRef, k2Settings.object_privacyok, k2SettingsCurr.object_privacyok, ref bChanged),
				object_sincerely = K2String.ToBeSaved(k2SettingsRef.object_sincerely, bIgnoreRef, k2Settings.object_sincerely, k2SettingsCurr.object_sincerely, ref bChanged),
				object_disclaim = K2String.ToBeSaved(k2SettingsRef.object_disclaim, bIgnoreRef, k2Settings.object_disclaim, k2SettingsCurr.object_disclaim, ref bChanged)
			};
			// With no language and no entry carrying content, null is returned so the block is
			// left out, and m_SameAsReference is not computed.
			if (k2SettingRet.IsNull())
			{
				return null;
			}

			// Because && binds tighter than ||, each entry clause reads (both null) or (result set
			// and its own flag true). The flag is true only when bIgnoreRef is true, the languages
			// are equal and every clause holds. For example, a result addons4 of null while the
			// reference has one gives false. A result entry whose own m_SameAsReference is false
			// also gives false, even when the reference entry is null.
			k2SettingRet.m_SameAsReference =
		(
			(bIgnoreRef) &&
			(k2SettingRet.defaultcustomerslanguage == k2SettingsRef.defaultcustomerslanguage) &&
			(k2SettingRet.addons4 == null && k2SettingsRef.addons4 == null || k2SettingRet.addons4 != null && k2SettingRet.addons4.m_SameAsReference == true) &&
			(k2SettingRet.addonsweb == null && k2SettingsRef.addonsweb == null || k2SettingRet.addonsweb != null && k2SettingRet.addonsweb.m_SameAsReference == true) &&
			(k2SettingRet.subject_updateconfiguration == null && k2SettingsRef.subject_updateconfiguration == null || k2SettingRet.subject_updateconfiguration != null && k2SettingRet.subject_updateconfiguration.m_SameAsReference == true) &&
			(k2SettingRet.subject_updatenfs == null && k2SettingsRef.subject_updatenfs == null || k2SettingRet.subject_updatenfs != null && k2SettingRet.subject_updatenfs.m_SameAsReference == true) &&
			(k2SettingRet.subject_pingconfiguration == null && k2SettingsRef.subject_pingconfiguration == null || k2SettingRet.subject_pingconfiguration != null && k2SettingRet.subject_pingconfiguration.m_SameAsReference == true) &&
			(k2SettingRet.subject_pingnfs == null && k2SettingsRef.subject_pingnfs == null || k2SettingRet.subject_pingnfs != null && k2SettingRet.subject_pingnfs.m_SameAsReference == true) &&
			(k2SettingRet.subject_pingfailed == null && k2SettingsRef.subject_pingfailed == null || k2SettingRet.subject_pingfailed != null && k2SettingRet.subject_pingfailed.m_SameAsReference == true) &&
			(k2SettingRet.object_dear == null && k2SettingsRef.object_dear == null || k2SettingRet.object_dear != null && k2SettingRet.object_dear.m_SameAsReference == true) &&
			(k2SettingRet.object_updateconfiguration == null && k2SettingsRef.object_updateconfiguration == null || k2SettingRet.object_updateconfiguration != null && k2SettingRet.object_updateconfiguration.m_SameAsReference == true) &&
			(k2SettingRet.object_updatenfs == null && k2SettingsRef.object_updatenfs == null || k2SettingRet.object_updatenfs != null && k2SettingRet.object_updatenfs.m_SameAsReference == true) &&
			(k2SettingRet.object_pingconfiguration == null && k2SettingsRef.object_pingconfiguration == null || k2SettingRet.object_pingconfiguration != null && k2SettingRet.object_pingconfiguration.m_SameAsReference == true) &&
			(k2SettingRet.object_pingnfs == null && k2SettingsRef.object_pingnfs == null || k2SettingRet.object_pingnfs != null && k2SettingRet.object_pingnfs.m_SameAsReference == true) &&
			(k2SettingRet.object_pingfailed == null && k2SettingsRef.object_pingfailed == null || k2SettingRet.object_pingfailed != null && k2SettingRet.object_pingfailed.m_SameAsReference == true) &&
			(k2SettingRet.object_eula4 == null && k2SettingsRef.object_eula4 == null || k2SettingRet.object_eula4 != null && k2SettingRet.object_eula4.m_SameAsReference == true) &&
			(k2SettingRet.object_eulaweb == null && k2SettingsRef.object_eulaweb == null || k2SettingRet.object_eulaweb != null && k2SettingRet.object_eulaweb.m_SameAsReference == true) &&
			(k2SettingRet.object_xmldecrypt == null && k2SettingsRef.object_xmldecrypt == null || k2SettingRet.object_xmldecrypt != null && k2SettingRet.object_xmldecrypt.m_SameAsReference == true) &&
			(k2SettingRet.object_xmlencrypt == null && k2SettingsRef.object_xmlencrypt == null || k2SettingRet.object_xmlencrypt != null && k2SettingRet.object_xmlencrypt.m_SameAsReference == true) &&
			(k2SettingRet.object_privacy == null && k2SettingsRef.object_privacy == null || k2SettingRet.object_privacy != null && k2SettingRet.object_privacy.m_SameAsReference == true) &&
			(k2SettingRet.object_privacyrequiredstatement == null && k2SettingsRef.object_privacyrequiredstatement == null || k2SettingRet.object_privacyrequiredstatement != null && k2SettingRet.object_privacyrequiredstatement.m_SameAsReference == true) &&
			(k2SettingRet.object_privacyoptionalstatement == null && k2SettingsRef.object_privacyoptionalstatement == null || k2SettingRet.object_privacyoptionalstatement != null && k2SettingRet.object_privacyoptionalstatement.m_SameAsReference == true) &&
			(k2SettingRet.object_privacyko == null && k2SettingsRef.object_privacyko == null || k2SettingRet.object_privacyko != null && k2SettingRet.object_privacyko.m_SameAsReference == true) &&
			(k2SettingRet.object_privacyok == null && k2SettingsRef.object_privacyok == null || k2SettingRet.object_privacyok != null && k2SettingRet.object_privacyok.m_SameAsReference == true) &&
			(k2SettingRet.object_sincerely == null && k2SettingsRef.object_sincerely == null || k2SettingRet.object_sincerely != null && k2SettingRet.object_sincerely.m_SameAsReference == true) &&
			(k2SettingRet.object_disclaim == null && k2SettingsRef.object_disclaim == null || k2SettingRet.object_disclaim != null && k2SettingRet.object_disclaim.m_SameAsReference == true)
		);
			// Returns the new object even when m_SameAsReference is true; the caller decides what
			// to do with that flag.
			return k2SettingRet;
		}
	}
}
