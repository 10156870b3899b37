/*
 * Loads layered JSON settings files into one K2SettingsAPI tree, and writes back only the values
 * that differ from the layers below. Load reads each file's "settings" object and calls Merge
 * layer by layer, so a later file overrides an earlier one value by value. SaveTo rebuilds the
 * reference from the lower layers and reads the existing override file. The ToBeSaved overloads
 * then walk the reference, the desired values and that file in parallel and build a sparse tree.
 * Lists are matched by position in Merge and in ToBeSaved. Each node's m_SameAsReference flag lets
 * a parent drop a list that adds nothing.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace K2Data
{
	/// <summary>
	/// Root settings object, deserialized from the "settings" property of the container type and
	/// serialized back through it by SaveTo.
	/// </summary>
	public class K2SettingsAPI
	{
		// Environment-dependent settings

		public int? custRel { get; set; }

		public string appdatapath { get; set; } // path to relwin\client\appdata
		public string apppathM4GO { get; set; } // path to relwin\client
		public string custpathM4GO { get; set; } // path to relwin\customer\<CUST><REL|DEV|...>
		public string apppathMagoWeb { get; set; } // path to relwin\mago\server

		public K2SysSql syssql { get; set; }

		public System.Collections.Generic.IEnumerable<K2CompanySql> compsql { get; set; } // List of databases

		/// <summary>
		/// Append returns a new sequence instead of changing the old one, so the result must be
		/// assigned back; a null list is first replaced by an empty one.
		/// </summary>
		public void AddCompSql(K2CompanySql comp)
		{
			if (compsql == null)
				compsql = Enumerable.Empty<K2CompanySql>();

			compsql = compsql.Append(comp);
		}

		public K2ConfigSql configsql { get; set; }

		public K2eMail email { get; set; }

		public K2eMailActivations emailactivations { get; set; }

		public K2WebService K2_Server { get; set; }

		public K2WebService M4GOLoginManager { get; set; }

		public K2WebService M4GOTbServices { get; set; }

		public K2WebService M4GOLockManager { get; set; }

		public System.Collections.Generic.IEnumerable<K2WebService> MagoWebSubscriptions { get; set; } // List of protected web services that should be called before/after after Health Check

		public void AddSubscription(K2WebService subscription)
		{
			if (MagoWebSubscriptions == null)
				MagoWebSubscriptions = Enumerable.Empty<K2WebService>();

			MagoWebSubscriptions = MagoWebSubscriptions.Append(subscription);
		}

		/// <summary>
		/// Case-insensitive match on subscription; the first match wins. Returns null when the list
		/// is null or nothing matches.
		/// </summary>
		public K2WebService Get(string subscription)
		{
			if (MagoWebSubscriptions != null)
			{
				foreach (K2WebService MagoWebSubscription in MagoWebSubscriptions)
					if (string.Compare(MagoWebSubscription.subscription, subscription, true) == 0)
						return MagoWebSubscription;
			}
			return null;
		}

		public K2Requests requests { get; set; }

		/// <summary>
		/// Merges up to four files in order: appsettings, appsettingsEnv, customsettings,
		/// customsettingsEnv, with each later layer winning per value. appsettings and
		/// customsettings are always opened, so either missing throws; the two Env paths are
		/// skipped when blank.
		/// </summary>
		public static K2SettingsAPI Load(string appsettings, string appsettingsEnv, string customsettings, string customsettingsEnv)
		{
			// This instance is replaced by the deserialized one on the next step.
			K2SettingsAPI k2Settings = new K2SettingsAPI();
			using (StreamReader reader = new StreamReader(appsettings))
			{
				k2Settings = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
			}

			if (!string.IsNullOrWhiteSpace(appsettingsEnv))
			{
				using (StreamReader reader = new StreamReader(appsettingsEnv))
				{
					K2SettingsAPI k2SettingsEnv = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
					k2Settings.Merge(k2SettingsEnv);
				}
			}

			using (StreamReader reader = new StreamReader(customsettings))
			{
				K2SettingsAPI k2CustomSettings = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
				k2Settings.Merge(k2CustomSettings);
			}

			if (!string.IsNullOrWhiteSpace(customsettingsEnv))
			{
				using (StreamReader reader = new StreamReader(customsettingsEnv))
				{
					K2SettingsAPI k2CustomSettingsEnv = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
					k2Settings.Merge(k2CustomSettingsEnv);
				}
			}

			return k2Settings;
		}

		/// <summary>
		/// The service's layers: appsettings, then the custom file when it exists. Without an
		/// installation the desktop paths (apppathM4GO, custpathM4GO, appdatapath) are not set. A
		/// file that cannot be read is logged and gives null.
		/// </summary>
		public static K2SettingsAPI Load(string appsettings, string customsettings, bool HasInstallation, K2ServiceLog Log, Microsoft.Extensions.Logging.ILogger Logger)
		{
			try
			{
				// When the custom file is absent, appsettings is passed again as the custom layer,
				// so the four-argument Load does not throw on a missing file.
				K2SettingsAPI k2Settings = Load(appsettings, null, File.Exists(customsettings) ? customsettings : appsettings, null);
				if (!HasInstallation)
				{
					k2Settings.apppathM4GO = null;
					k2Settings.custpathM4GO = null;
					k2Settings.appdatapath = null;
				}
				return k2Settings;
			}
			catch (Exception exc)
			{
				K2ServiceLog.LogException(Log, Logger, nameof(K2SettingsAPI), nameof(Load), exc);
			}
			return null;
		}

		/// <summary>
		/// Decides the value an override file should hold for one reference-type setting. Reference
		/// is the merged lower layers, Value the desired setting and Current what the override file
		/// holds now. Object.Equals compares strings by value. Example with bIgnoreRef false:
		/// Reference "A", Value "A", Current "B" returns null, because the lower layers already
		/// give "A". Reference "A", Value "C", Current "B" returns "C". Reference "A", Value "B",
		/// Current "B" returns Current unchanged.
		/// </summary>
		internal static SettingType ToBeSaved<SettingType>(SettingType Reference, bool bIgnoreRef, SettingType Value, SettingType Current, ref bool bChanged)
			where SettingType : class
		{
			SettingType k2SettingsToBeSaved = Current;
			SettingType k2SettingsRef = Current;

			// k2SettingsRef tracks what the override file will effectively contain, with null
			// meaning "inherited from the reference"; it feeds only the bChanged test.
			if (Object.Equals(Value, Reference))
				k2SettingsRef = null;

			// With bIgnoreRef true a value equal to the reference is still returned when it
			// differs from Current, so positional list entries keep their slots. Example:
			// Reference "A", Value "A", Current null returns "A", yet k2SettingsRef stays null and
			// bChanged is not raised.
			if (!bIgnoreRef && Object.Equals(Value, Reference))
				k2SettingsToBeSaved = null;
			else if (!Object.Equals(Value, Current))
			{
				k2SettingsToBeSaved = Value;

				if (!Object.Equals(Value, Reference))
					k2SettingsRef = Value;
			}

			// bChanged is only ever raised here, never cleared, so one flag collects changes
			// across all fields of a save.
			bChanged = bChanged || !Object.Equals(k2SettingsRef, Current);

			return k2SettingsToBeSaved;
		}

		/// <summary>
		/// Same decision as the reference-type overload for nullable value types: two nulls count
		/// as equal, and a null against a value counts as different. Example: Reference 30, Value
		/// 30, Current 60, bIgnoreRef false returns null and raises bChanged.
		/// </summary>
		internal static Nullable<SettingType> ToBeSaved<SettingType>(Nullable<SettingType> Reference, bool bIgnoreRef, Nullable<SettingType> Value, Nullable<SettingType> Current, ref bool bChanged)
			where SettingType : struct
		{
			Nullable<SettingType> k2SettingsToBeSaved = Current;
			Nullable<SettingType> k2SettingsRef = Current;

			if (Value.HasValue == Reference.HasValue)
				if (!Value.HasValue || Value.Value.Equals(Reference.Value))
					k2SettingsRef = null;

			if (!bIgnoreRef && Value.HasValue == Reference.HasValue && (!Value.HasValue || Value.Value.Equals(Reference.Value)))
				k2SettingsToBeSaved = null;
			else if (Value.HasValue != Current.HasValue || (Value.HasValue && !Value.Value.Equals(Current.Value)))
			{
				k2SettingsToBeSaved = Value;

				if (Value.HasValue != Reference.HasValue || (Value.HasValue && !Value.Value.Equals(Reference.Value)))
					k2SettingsRef = Value;
			}

			if (bChanged == false && (k2SettingsRef.HasValue != Current.HasValue || (k2SettingsRef.HasValue && !k2SettingsRef.Value.Equals(Current.Value))))
				bChanged = true;

			return k2SettingsToBeSaved;
		}

		/// <summary>
		/// Builds the whole override tree from the reference (lower layers), the desired settings
		/// and the current override file. Every child call shares bChanged, so the caller learns
		/// whether anything differs from the file.
		/// </summary>
		internal static K2SettingsAPI ToBeSaved(K2SettingsAPI k2SettingsRef, K2SettingsAPI k2Settings, K2SettingsAPI k2SettingsCurr, ref bool bChanged)
		{
			// Assigns rather than ORs, so whatever the caller passed in bChanged is discarded;
			// from here on only the child calls can raise it.
			bChanged = k2Settings.custRel != k2SettingsCurr.custRel;

			K2SettingsAPI k2SettingsToBeSaved = new K2SettingsAPI();

			k2SettingsToBeSaved.custRel = k2Settings.custRel;

			k2SettingsToBeSaved.appdatapath = K2SettingsAPI.ToBeSaved(k2SettingsRef.appdatapath, false, k2Settings.appdatapath, k2SettingsCurr.appdatapath, ref bChanged);
			k2SettingsToBeSaved.apppathM4GO = K2SettingsAPI.ToBeSaved(k2SettingsRef.apppathM4GO, false, k2Settings.apppathM4GO, k2SettingsCurr.apppathM4GO, ref bChanged);
			k2SettingsToBeSaved.custpathM4GO = K2SettingsAPI.ToBeSaved(k2SettingsRef.custpathM4GO, false, k2Settings.custpathM4GO, k2SettingsCurr.custpathM4GO, ref bChanged);
			k2SettingsToBeSaved.apppathMagoWeb = K2SettingsAPI.ToBeSaved(k2SettingsRef.apppathMagoWeb, false, k2Settings.apppathMagoWeb, k2SettingsCurr.apppathMagoWeb, ref bChanged);

			k2SettingsToBeSaved.syssql = K2SysSql.ToBeSaved(k2SettingsRef.syssql, false, k2Settings.syssql, k2SettingsCurr.syssql, ref bChanged);

			// The loop length is the longest of the three lists, so a position present in any one
			// of them is still visited; absent entries are passed as null.
			int iMax = 0;
			if (k2Settings.compsql != null)
				iMax = k2Settings.compsql.Count();
			if (k2SettingsRef.compsql != null && k2SettingsRef.compsql.Count() > iMax)
				iMax = k2SettingsRef.compsql.Count();
			if (k2SettingsCurr.compsql != null && k2SettingsCurr.compsql.Count() > iMax)
				iMax = k2SettingsCurr.compsql.Count();
			if (iMax > 0)
			{
				k2SettingsToBeSaved.compsql = Enumerable.Empty<K2CompanySql>();

				bool bAllSetInEnv = true;
				for (int iComp = 0; iComp < iMax; iComp++)
				{
					// bIgnoreRef is true for list entries: an entry equal to its reference entry
					// is kept, so positions keep lining up with the index-wise merge in Merge.
					K2CompanySql toBeSaved = K2CompanySql.ToBeSaved((k2SettingsRef.compsql != null && iComp < k2SettingsRef.compsql.Count()) ? k2SettingsRef.compsql.ElementAt(iComp) : null, true,
														   (k2Settings.compsql != null && iComp < k2Settings.compsql.Count()) ? k2Settings.compsql.ElementAt(iComp) : null,
														   (k2SettingsCurr.compsql != null && iComp < k2SettingsCurr.compsql.Count()) ? k2SettingsCurr.compsql.ElementAt(iComp) : null,
														   ref bChanged);
					// A null result means the entry is empty in every layer, and it is left out of
					// the output list.
					if (toBeSaved != null)
					{
						k2SettingsToBeSaved.compsql = k2SettingsToBeSaved.compsql.Append(toBeSaved);
						bAllSetInEnv &= toBeSaved.m_SameAsReference;
					}
				}

				// When every kept entry equals the reference, or no entry was kept, the whole list
				// is omitted and the lower layers supply it.
				if (bAllSetInEnv)
					k2SettingsToBeSaved.compsql = null;
			}

			k2SettingsToBeSaved.configsql = K2ConfigSql.ToBeSaved(k2SettingsRef.configsql, false, k2Settings.configsql, k2SettingsCurr.configsql, ref bChanged);

			k2SettingsToBeSaved.email = K2eMail.ToBeSaved(k2SettingsRef.email, false, k2Settings.email, k2SettingsCurr.email, ref bChanged);

			k2SettingsToBeSaved.emailactivations = K2eMailActivations.ToBeSaved(k2SettingsRef.emailactivations, false, k2Settings.emailactivations, k2SettingsCurr.emailactivations, ref bChanged);

			k2SettingsToBeSaved.K2_Server = K2WebService.ToBeSaved(k2SettingsRef.K2_Server, false, k2Settings.K2_Server, k2SettingsCurr.K2_Server, ref bChanged);

			k2SettingsToBeSaved.M4GOLoginManager = K2WebService.ToBeSaved(k2SettingsRef.M4GOLoginManager, false, k2Settings.M4GOLoginManager, k2SettingsCurr.M4GOLoginManager, ref bChanged);

			k2SettingsToBeSaved.M4GOTbServices = K2WebService.ToBeSaved(k2SettingsRef.M4GOTbServices, false, k2Settings.M4GOTbServices, k2SettingsCurr.M4GOTbServices, ref bChanged);

			k2SettingsToBeSaved.M4GOLockManager = K2WebService.ToBeSaved(k2SettingsRef.M4GOLockManager, false, k2Settings.M4GOLockManager, k2SettingsCurr.M4GOLockManager, ref bChanged);

			iMax = 0;
			if (k2Settings.MagoWebSubscriptions != null)
				iMax = k2Settings.MagoWebSubscriptions.Count();
			if (k2SettingsRef.MagoWebSubscriptions != null && k2SettingsRef.MagoWebSubscriptions.Count() > iMax)
				iMax = k2SettingsRef.MagoWebSubscriptions.Count();
			if (k2SettingsCurr.MagoWebSubscriptions != null && k2SettingsCurr.MagoWebSubscriptions.Count() > iMax)
				iMax = k2SettingsCurr.MagoWebSubscriptions.Count();
			if (iMax > 0)
			{
				k2SettingsToBeSaved.MagoWebSubscriptions = Enumerable.Empty<K2WebService>();

				bool bAllSetInEnv = true;
				for (int iSubscription = 0; iSubscription < iMax; iSubscription++)
				{
					K2WebService toBeSaved = K2WebService.ToBeSaved((k2SettingsRef.MagoWebSubscriptions != null && iSubscription < k2SettingsRef.MagoWebSubscriptions.Count()) ? k2SettingsRef.MagoWebSubscriptions.ElementAt(iSubscription) : null, true,
														   (k2Settings.MagoWebSubscriptions != null && iSubscription < k2Settings.MagoWebSubscriptions.Count()) ? k2Settings.MagoWebSubscriptions.ElementAt(iSubscription) : null,
														   (k2SettingsCurr.MagoWebSubscriptions != null && iSubscription < k2SettingsCurr.MagoWebSubscriptions.Count()) ? k2SettingsCurr.MagoWebSubscriptions.ElementAt(iSubscription) : null,
														   ref bChanged);
					if (toBeSaved != null)
					{
						k2SettingsToBeSaved.MagoWebSubscriptions = k2SettingsToBeSaved.MagoWebSubscriptions.Append(toBeSaved);
						bAllSetInEnv &= toBeSaved.m_SameAsReference;
					}
				}

				if (bAllSetInEnv)
					k2SettingsToBeSaved.MagoWebSubscriptions = null;
			}

			k2SettingsToBeSaved.requests = K2Requests.ToBeSaved(k2SettingsRef.requests, false, k2Settings.requests, k2SettingsCurr.requests, ref bChanged);

			return k2SettingsToBeSaved;
		}

		/// <summary>
		/// customsettings_customsettingsEnv is the override file that gets written. The reference
		/// is merged from appsettings, appsettingsEnv and customsettings only, so it never includes
		/// the file being replaced. Nothing happens and false is returned when that path is blank.
		/// The file is written, and true returned, only when ToBeSaved reports a change.
		/// </summary>
		public static bool SaveTo(string appsettings, string appsettingsEnv, string customsettings, K2SettingsAPI k2Settings, string customsettings_customsettingsEnv)
		{
			if (!string.IsNullOrWhiteSpace(customsettings_customsettingsEnv))
			{
				K2SettingsAPI k2SettingsRef = new K2SettingsAPI();
				using (StreamReader reader = new StreamReader(appsettings))
				{
					k2SettingsRef = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
				}

				if (!string.IsNullOrWhiteSpace(appsettingsEnv))
				{
					using (StreamReader reader = new StreamReader(appsettingsEnv))
					{
						K2SettingsAPI k2SettingsEnv = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
						k2SettingsRef.Merge(k2SettingsEnv);
					}
				}

				// Unlike Load, a blank customsettings here just skips that layer.
				if (!string.IsNullOrWhiteSpace(customsettings))
				{
					using (StreamReader reader = new StreamReader(customsettings))
					{
						K2SettingsAPI k2CustomSettings = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd()).settings;
						k2SettingsRef.Merge(k2CustomSettings);
					}
				}

				K2SettingsAPI k2SettingsEnvOvr = new K2SettingsAPI();
				if (File.Exists(customsettings_customsettingsEnv))
				{
					using (StreamReader reader = new StreamReader(customsettings_customsettingsEnv))
					{
						// An empty or null document, or one without "settings", falls back to an
						// empty object, so comparison treats every value as new.
						k2SettingsEnvOvr = JsonConvert.DeserializeObject<K2ContainerSettingsAPI>(reader.ReadToEnd())?.settings ?? new K2SettingsAPI();
					}
				}

				bool bChanged = false;
				K2SettingsAPI k2SettingsToBeSaved = K2SettingsAPI.ToBeSaved(k2SettingsRef, k2Settings, k2SettingsEnvOvr, ref bChanged);

				if (bChanged)
				{
					// CreateText overwrites any existing file. NullValueHandling.Ignore omits the
					// nulls ToBeSaved produced for inherited values, so only overriding values are
					// written.
					using (StreamWriter sw = File.CreateText(customsettings_customsettingsEnv))
					{
						string sJson = JsonConvert.SerializeObject(new K2ContainerSettingsAPI() { settings = k2SettingsToBeSaved }, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

						sw.Write(sJson);

						return true;
					}
				}
			}

			return false;
		}

		public K2SettingsAPI() { }

		/// <summary>
		/// Builds a new object by merging refSettings onto empty defaults. Nested objects are
		/// created through their own copy constructors.
		/// </summary>
		public K2SettingsAPI(K2SettingsAPI refSettings)
		{
			Merge(refSettings);
		}

		/// <summary>
		/// Overlays envSettings onto this object. Non-blank strings and non-null numbers overwrite;
		/// blank or null ones leave the current value, so a layer cannot clear a value. A null
		/// envSettings changes nothing. Nested objects are merged when present, or else built from
		/// the incoming one.
		/// </summary>
		public void Merge(K2SettingsAPI envSettings)
		{
			if (envSettings != null)
			{
				if (envSettings.custRel.HasValue)
					custRel = envSettings.custRel.Value;

				if (!string.IsNullOrWhiteSpace(envSettings.appdatapath))
					appdatapath = envSettings.appdatapath;

				if (!string.IsNullOrWhiteSpace(envSettings.apppathM4GO))
					apppathM4GO = envSettings.apppathM4GO;

				if (!string.IsNullOrWhiteSpace(envSettings.custpathM4GO))
					custpathM4GO = envSettings.custpathM4GO;

				if (!string.IsNullOrWhiteSpace(envSettings.apppathMagoWeb))
					apppathMagoWeb = envSettings.apppathMagoWeb;

				if (envSettings.syssql != null)
				{
					if (syssql == null)
						syssql = new K2SysSql(envSettings.syssql);
					else
						syssql.Merge(envSettings.syssql);
				}

				// Lists merge by position: entry i of the incoming list is merged into entry i
				// here, and extra incoming entries are appended. A list is never shortened.
				// Example: 2 entries here and 3 incoming merges indexes 0 and 1 and appends the
				// third.
				if (envSettings.compsql != null)
				{
					if (compsql == null)
						compsql = Enumerable.Empty<K2CompanySql>();

					for (int iComp = 0; iComp < envSettings.compsql.Count(); iComp++)
						if (iComp < compsql.Count())
							compsql.ElementAt(iComp).Merge(envSettings.compsql.ElementAt(iComp));
						else
							compsql = compsql.Append(new K2CompanySql(envSettings.compsql.ElementAt(iComp)));
				}

				if (envSettings.configsql != null)
				{
					if (configsql == null)
						configsql = new K2ConfigSql(envSettings.configsql);
					else
						configsql.Merge(envSettings.configsql);
				}

				if (envSettings.email != null)
				{
					if (email == null)
						email = new K2eMail(envSettings.email);
					else
						email.Merge(envSettings.email);
				}

				if (envSettings.emailactivations != null)
				{
					if (emailactivations == null)
						emailactivations = new K2eMailActivations(envSettings.emailactivations);
					else
						emailactivations.Merge(envSettings.emailactivations);
				}

				if (envSettings.K2_Server != null)
				{
					if (K2_Server == null)
						K2_Server = new K2WebService(envSettings.K2_Server);
					else
						K2_Server.Merge(envSettings.K2_Server);
				}

				if (envSettings.M4GOLoginManager != null)
				{
					if (M4GOLoginManager == null)
						M4GOLoginManager = new K2WebService(envSettings.M4GOLoginManager);
					else
						M4GOLoginManager.Merge(envSettings.M4GOLoginManager);
				}

				if (envSettings.M4GOTbServices != null)
				{
					if (M4GOTbServices == null)
						M4GOTbServices = new K2WebService(envSettings.M4GOTbServices);
					else
						M4GOTbServices.Merge(envSettings.M4GOTbServices);
				}

				if (envSettings.M4GOLockManager != null)
				{
					if (M4GOLockManager == null)
						M4GOLockManager = new K2WebService(envSettings.M4GOLockManager);
					else
						M4GOLockManager.Merge(envSettings.M4GOLockManager);
				}

				if (envSettings.MagoWebSubscriptions != null)
				{
					if (MagoWebSubscriptions == null)
						MagoWebSubscriptions = Enumerable.Empty<K2WebService>();

					for (int iSubscription = 0; iSubscription < envSettings.MagoWebSubscriptions.Count(); iSubscription++)
						if (iSubscription < MagoWebSubscriptions.Count())
							MagoWebSubscriptions.ElementAt(iSubscription).Merge(envSettings.MagoWebSubscriptions.ElementAt(iSubscription));
						else
							MagoWebSubscriptions = MagoWebSubscriptions.Append(new K2WebService(envSettings.MagoWebSubscriptions.ElementAt(iSubscription)));
				}

				if (envSettings.requests != null)
				{
					if (requests == null)
						requests = new K2Requests(envSettings.requests);
					else
						requests.Merge(envSettings.requests);
				}
			}
		}
	}

	/// <summary>
	/// Text value with optional per-language variants; Translate picks a variant and falls back to
	/// value.
	/// </summary>
	public class K2String
	{
		/// <summary>
		/// Set only by ToBeSaved and excluded from JSON. True means this saved node matches its
		/// reference entry, which lets the parent drop an all-matching list.
		/// </summary>
		[JsonIgnore]
		public bool m_SameAsReference = false;

		public string value { get; set; }

		public System.Collections.Generic.IEnumerable<K2StringLanguage> languages { get; set; }

		/// <summary>
		/// Any existing entry with the same language code is filtered out before the new one is
		/// appended, so the latest call wins and moves to the end.
		/// </summary>
		public void AddLanguage(K2StringLanguage language)
		{
			if (languages == null)
				languages = Enumerable.Empty<K2StringLanguage>();
			else
				languages = languages.Where(l => l.language != language.language);

			languages = languages.Append(language);
		}

		/// <summary>
		/// Language codes are compared exactly, so case matters. The first match wins. With no
		/// match, or no list at all, value is returned, which may be null.
		/// </summary>
		public string Translate(string language)
		{
			System.Collections.Generic.IEnumerable<K2StringLanguage> k2Languages = languages?.Where(aLang => aLang.language == language);

			if (k2Languages != null && k2Languages.Any())
				return k2Languages.First().value;

			return value;
		}

		public K2String() { }

		public K2String(K2String refString)
		{
			Merge(refString);
		}

		public void Merge(K2String envString)
		{
			// Replaces all values with those from the Merge string
			if (envString != null)
			{
				if (!string.IsNullOrWhiteSpace(envString.value))
					value = envString.value;

				if (envString.languages != null && envString.languages.Any())
				{
					if (languages == null)
						languages = Enumerable.Empty<K2StringLanguage>();

					// Languages are merged by list position, not by language code. Extra incoming
					// entries are appended as the same objects rather than copies.
					for (int iLanguages = 0; iLanguages < envString.languages.Count(); iLanguages++)
						if (iLanguages < languages.Count())
							languages.ElementAt(iLanguages).Merge(envString.languages.ElementAt(iLanguages));
						else
							languages = languages.Append(envString.languages.ElementAt(iLanguages));
				}
			}
		}

		/// <summary>
		/// An empty languages list counts as absent, so ToBeSaved can return null for a string that
		/// carries nothing.
		/// </summary>
		public bool IsNull()
		{
			return value == null && (languages == null || languages.Count() == 0);
		}

		/// <summary>
		/// Null inputs become empty instances so every comparison below can read fields. The value
		/// goes through the generic rule with the caller's bIgnoreRef, and languages go position by
		/// position with bIgnoreRef true. Returns null when nothing is left to save.
		/// </summary>
		internal static K2String ToBeSaved(K2String k2SettingsRef, bool bIgnoreRef, K2String k2Settings, K2String k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null) k2SettingsRef = new K2String();
			if (k2Settings == null) k2Settings = new K2String();
			if (k2SettingsCurr == null) k2SettingsCurr = new K2String();

			K2String k2SettingsToBeSaved = new K2String();

			k2SettingsToBeSaved.value = K2SettingsAPI.ToBeSaved(k2SettingsRef.value, bIgnoreRef, k2Settings.value, k2SettingsCurr.value, ref bChanged);

			int iMax = 0;
			if (k2Settings.languages != null)
				iMax = k2Settings.languages.Count();
			if (k2SettingsRef.languages != null && k2SettingsRef.languages.Count() > iMax)
				iMax = k2SettingsRef.languages.Count();
			if (k2SettingsCurr.languages != null && k2SettingsCurr.languages.Count() > iMax)
				iMax = k2SettingsCurr.languages.Count();
			if (iMax > 0)
			{
				k2SettingsToBeSaved.languages = Enumerable.Empty<K2StringLanguage>();

				bool bAllSetInEnv = true;
				for (int iLanguage = 0; iLanguage < iMax; iLanguage++)
				{
					K2StringLanguage toBeSaved = K2StringLanguage.ToBeSaved((k2SettingsRef.languages != null && iLanguage < k2SettingsRef.languages.Count()) ? k2SettingsRef.languages.ElementAt(iLanguage) : null, true,
															   (k2Settings.languages != null && iLanguage < k2Settings.languages.Count()) ? k2Settings.languages.ElementAt(iLanguage) : null,
															   (k2SettingsCurr.languages != null && iLanguage < k2SettingsCurr.languages.Count()) ? k2SettingsCurr.languages.ElementAt(iLanguage) : null,
															   ref bChanged);
					if (toBeSaved != null)
					{
						k2SettingsToBeSaved.languages = k2SettingsToBeSaved.languages.Append(toBeSaved);
						bAllSetInEnv &= toBeSaved.m_SameAsReference;
					}
				}

				if (bAllSetInEnv)
					k2SettingsToBeSaved.languages = null;
			}

			if (k2SettingsToBeSaved.IsNull())
				return null;

			// Matches the reference only when bIgnoreRef is set, value equals the reference value,
			// and every kept language entry also matches. A languages list already dropped at the
			// step above skips the loop.
			k2SettingsToBeSaved.m_SameAsReference = bIgnoreRef && k2SettingsToBeSaved.value == k2SettingsRef.value;
			if (k2SettingsToBeSaved.m_SameAsReference && k2SettingsToBeSaved.languages != null)
			{
				foreach (K2StringLanguage language in k2SettingsToBeSaved.languages)
					if (language == null || !language.m_SameAsReference)
						k2SettingsToBeSaved.m_SameAsReference = false;
			}

			return k2SettingsToBeSaved;
		}
	}

	/// <summary>
	/// One language variant of a K2String.
	/// </summary>
	public class K2StringLanguage
	{
		[JsonIgnore]
		public bool m_SameAsReference = false;

		public string language { get; set; }

		public string value { get; set; }

		public K2StringLanguage() { }

		public K2StringLanguage(K2StringLanguage refStringLanguage)
		{
			Merge(refStringLanguage);
		}

		/// <summary>
		/// Unlike the other Merge methods, a blank incoming language or value is stored as an empty
		/// string. Merging { language: "de", value: " " } onto { "de", "Hallo" } therefore leaves
		/// value as "".
		/// </summary>
		public void Merge(K2StringLanguage envStringLanguage)
		{
			// Replaces all values with those from the Merge string
			if (envStringLanguage != null)
			{
				if (!string.IsNullOrWhiteSpace(envStringLanguage.language))
					language = envStringLanguage.language;
				else language = string.Empty;

				if (!string.IsNullOrWhiteSpace(envStringLanguage.value))
					value = envStringLanguage.value;
				else value = string.Empty;
			}
		}

		/// <summary>
		/// Both fields null means the entry carries nothing and ToBeSaved returns null for it.
		/// </summary>
		public bool IsNull()
		{
			return language == null && value == null;
		}

		/// <summary>
		/// Same pattern as K2String.ToBeSaved, applied to the language code and the value.
		/// </summary>
		internal static K2StringLanguage ToBeSaved(K2StringLanguage k2SettingsRef, bool bIgnoreRef, K2StringLanguage k2Settings, K2StringLanguage k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null) k2SettingsRef = new K2StringLanguage();
			if (k2Settings == null) k2Settings = new K2StringLanguage();
			if (k2SettingsCurr == null) k2SettingsCurr = new K2StringLanguage();

			K2StringLanguage k2SettingsToBeSaved = new K2StringLanguage();

			k2SettingsToBeSaved.language = K2SettingsAPI.ToBeSaved(k2SettingsRef.language, bIgnoreRef, k2Settings.language, k2SettingsCurr.language, ref bChanged);
			k2SettingsToBeSaved.value = K2SettingsAPI.ToBeSaved(k2SettingsRef.value, bIgnoreRef, k2Settings.value, k2SettingsCurr.value, ref bChanged);

			if (k2SettingsToBeSaved.IsNull())
				return null;

			k2SettingsToBeSaved.m_SameAsReference = bIgnoreRef && k2SettingsToBeSaved.language == k2SettingsRef.language && k2SettingsToBeSaved.value == k2SettingsRef.value;

			return k2SettingsToBeSaved;
		}
	}

	/// <summary>
	/// SQL connection settings; the password field holds the form that GetConnection decrypts.
	/// </summary>
	public class K2Sql
	{
		[JsonIgnore]
		public bool m_SameAsReference = false;

		public string server { get; set; }

		public string database { get; set; }

		public string login { get; set; }

		public string password { get; set; }

		public Nullable<int> timeout { get; set; }

		public bool IsNull()
		{
			// A node where every field is null or unset counts as empty and is dropped by
			// ToBeSaved.
			return server == null && database == null && login == null && password == null && !timeout.HasValue;
		}

		/// <summary>
		/// Returns an empty string unless server, database, login and password are all non-blank.
		/// password holds the stored encrypted form and is decrypted only here.
		/// </summary>
		private string GetConnection()
		{
			if (!string.IsNullOrWhiteSpace(server) && !string.IsNullOrWhiteSpace(database) && !string.IsNullOrWhiteSpace(login) && !string.IsNullOrWhiteSpace(password))
			{
				Microsoft.Data.SqlClient.SqlConnectionStringBuilder _sqlConnectionStringBuilder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder();
				_sqlConnectionStringBuilder.DataSource = server;
				// Encrypt with TrustServerCertificate false means the server's certificate must
				// validate when the connection opens.
				_sqlConnectionStringBuilder.Encrypt = true;
				_sqlConnectionStringBuilder.TrustServerCertificate = false;
				_sqlConnectionStringBuilder.InitialCatalog = database;
				// With PersistSecurityInfo true, the password stays in the connection's
				// ConnectionString after it opens.
				_sqlConnectionStringBuilder.PersistSecurityInfo = true;
				_sqlConnectionStringBuilder.MultipleActiveResultSets = true;
				_sqlConnectionStringBuilder.UserID = login;
				_sqlConnectionStringBuilder.Password = K2Crypt.DecryptConfigValue(password);
				// A null timeout gives 30 seconds.
				_sqlConnectionStringBuilder.ConnectTimeout = timeout != null ? (int)timeout : 30;
				return _sqlConnectionStringBuilder.ToString();
			}
			else return string.Empty;
		}

		/// <summary>
		/// Returns null rather than throwing when the settings are incomplete. The connection is not
		/// opened.
		/// </summary>
		public Microsoft.Data.SqlClient.SqlConnection NewSQLConnection()
		{
			Microsoft.Data.SqlClient.SqlConnection conn = null;
			string connstr = GetConnection();
			if (!string.IsNullOrWhiteSpace(connstr))
				conn = new Microsoft.Data.SqlClient.SqlConnection(connstr);
			return conn;
		}

		/// <summary>
		/// As NewSQLConnection, but a password that does not decrypt is logged and gives null.
		/// </summary>
		public Microsoft.Data.SqlClient.SqlConnection NewSQLConnection(K2ServiceLog Log, Microsoft.Extensions.Logging.ILogger Logger)
		{
			// Exceptions thrown while building the connection string, such as a failing decrypt,
			// are logged through K2ServiceLog.
			try { return NewSQLConnection(); }
			catch (Exception exc) { K2ServiceLog.LogException(Log, Logger, nameof(K2Sql), nameof(NewSQLConnection), exc); }
			return null;
		}

		/// <summary>
		/// Applies the generic rule to each field with the caller's bIgnoreRef. Returns null when
		/// every field comes out empty.
		/// </summary>
		internal static K2Sql ToBeSaved(K2Sql k2SettingsRef, bool bIgnoreRef, K2Sql k2Settings, K2Sql k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null) k2SettingsRef = new K2Sql();
			if (k2Settings == null) k2Settings = new K2Sql();
			if (k2SettingsCurr == null) k2SettingsCurr = new K2Sql();

			K2Sql k2SettingsToBeSaved = new K2Sql();

			k2SettingsToBeSaved.server = K2SettingsAPI.ToBeSaved(k2SettingsRef.server, bIgnoreRef, k2Settings.server, k2SettingsCurr.server, ref bChanged);

			k2SettingsToBeSaved.database = K2SettingsAPI.ToBeSaved(k2SettingsRef.database, bIgnoreRef, k2Settings.database, k2SettingsCurr.database, ref bChanged);

			k2SettingsToBeSaved.login = K2SettingsAPI.ToBeSaved(k2SettingsRef.login, bIgnoreRef, k2Settings.login, k2SettingsCurr.login, ref bChanged);

			k2SettingsToBeSaved.password = K2SettingsAPI.ToBeSaved(k2SettingsRef.password, bIgnoreRef, k2Settings.password, k2SettingsCurr.password, ref bChanged);

			k2SettingsToBeSaved.timeout = K2SettingsAPI.ToBeSaved(k2SettingsRef.timeout, bIgnoreRef, k2Settings.timeout, k2SettingsCurr.timeout, ref bChanged);

			if (k2SettingsToBeSaved.IsNull())
				return null;

			// Needs every string field equal to the reference and the timeouts equal, counting
			// both unset as equal. It is false whenever bIgnoreRef is false.
			k2SettingsToBeSaved.m_SameAsReference = bIgnoreRef && k2SettingsToBeSaved.server == k2SettingsRef.server && k2SettingsToBeSaved.database == k2SettingsRef.database && k2SettingsToBeSaved.login == k2SettingsRef.login && k2SettingsToBeSaved.password == k2SettingsRef.password && (k2SettingsToBeSaved.timeout.HasValue == k2SettingsRef.timeout.HasValue && (!k2SettingsToBeSaved.timeout.HasValue || k2SettingsToBeSaved.timeout.Value == k2SettingsRef.timeout.Value));

			return k2SettingsToBeSaved;
		}

		public K2Sql() { }

		public K2Sql(K2Sql refSql)
		{
			Merge(refSql);
		}

		/// <summary>
		/// Non-blank strings and a set timeout overwrite; blank or unset incoming fields keep the
		/// current value.
		/// </summary>
		public void Merge(K2Sql envSql)
		{
			// Replaces all values with those from the Merge string
			if (envSql != null)
			{
				if (!string.IsNullOrWhiteSpace(envSql.server))
					server = envSql.server;

				if (!string.IsNullOrWhiteSpace(envSql.database))
					database = envSql.database;

				if (!string.IsNullOrWhiteSpace(envSql.login))
					login = envSql.login;

				if (!string.IsNullOrWhiteSpace(envSql.password))
					password = envSql.password;

				if (envSql.timeout.HasValue)
					timeout = envSql.timeout.Value;
			}
		}

		/// <summary>
		/// Decrypts in place with the given key; sql must not be null. Blank fields and timeout are
		/// left untouched.
		/// </summary>
		public static void Decrypt(K2Sql sql, string Key)
		{
			if (!string.IsNullOrWhiteSpace(sql.server))
				sql.server = K2Crypt.DecryptString(sql.server, Key);

			if (!string.IsNullOrWhiteSpace(sql.database))
				sql.database = K2Crypt.DecryptString(sql.database, Key);

			if (!string.IsNullOrWhiteSpace(sql.login))
				sql.login = K2Crypt.DecryptString(sql.login, Key);

			if (!string.IsNullOrWhiteSpace(sql.password))
				sql.password = K2Crypt.DecryptString(sql.password, Key);
		}

		/// <summary>
		/// Encrypts in place with the given key, the mirror of Decrypt: blank fields and timeout
		/// are skipped.
		/// </summary>
		public static void Encrypt(K2Sql sql, string Key)
		{
			if (!string.IsNullOrWhiteSpace(sql.server))
				sql.server = K2Crypt.EncryptString(sql.server, Key);

			if (!string.IsNullOrWhiteSpace(sql.database))
				sql.database = K2Crypt.EncryptString(sql.database, Key);

			if (!string.IsNullOrWhiteSpace(sql.login))
				sql.login = K2Crypt.EncryptString(sql.login, Key);

			if (!string.IsNullOrWhiteSpace(sql.password))
				sql.password = K2Crypt.EncryptString(sql.password, Key);
		}
	}
}
