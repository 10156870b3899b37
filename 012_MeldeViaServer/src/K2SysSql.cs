/*
 * Holds the SQL, SQL-login and e-mail settings that are serialized with Newtonsoft.Json, and for
 * each one decides what gets stored. ToBeSaved takes a reference copy, the edited copy and the
 * current copy, and builds the field values through K2SettingsAPI.ToBeSaved or a nested ToBeSaved.
 * It returns null when nothing is left, and otherwise sets m_SameAsReference to show whether the
 * result equals the reference. Merge overlays another instance onto this one, field by field, and
 * the copy constructors use it to fill a fresh object. List members are IEnumerable sequences that
 * are rebuilt with Append and are matched by position rather than by key.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace K2Data
{
	/// <summary>
	/// Adds a provider string and a list of per-server SQL logins to the shared K2Sql settings.
	/// </summary>
	public class K2SysSql : K2Sql
	{
		public string				M4GOsqlprovider { get; set; }
		/// <summary>
		/// This is an IEnumerable and not a list, so every addition produces a new sequence that
		/// has to be assigned back; AddUser and Merge both do this.
		/// </summary>
		public IEnumerable<K2SqlLogin>	users { get; set; }

		/// <summary>
		/// Append does not change the existing sequence, so the result is reassigned. A null list
		/// is first replaced by an empty one.
		/// </summary>
		public void AddUser(K2SqlLogin user)
		{
			if (users == null)
				users = Enumerable.Empty<K2SqlLogin>();

			users = users.Append(user);
		}

		/// <summary>
		/// Finds the first login whose server and login both match, ignoring case. It returns null
		/// when users is null or when nothing matches.
		/// </summary>
		public K2SqlLogin Get(string server, string login)
		{
			if (users != null)
			{
				foreach (K2SqlLogin l in users)
				{
					if (string.Compare(l.server, server, true) == 0 &&
						string.Compare(l.login, login, true) == 0)
						return l;
				}
			}

			return null;
		}

		/// <summary>
		/// A user list that is present but empty still counts as null, so an empty list alone does
		/// not stop ToBeSaved from returning null.
		/// </summary>
		public bool IsNull()
		{
			return base.IsNull() &&
					(users == null || users.Count() == 0);
		}

		/// <summary>
		/// Missing inputs are replaced by empty instances, so every field access below can skip its
		/// own null check. bChanged is passed by reference through every nested call.
		/// </summary>
		internal static new K2SysSql ToBeSaved(K2SysSql k2SettingsRef, bool bIgnoreRef, K2SysSql k2Settings, K2SysSql k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
				k2SettingsRef = new K2SysSql();

			if (k2Settings == null)
				k2Settings = new K2SysSql();

			if (k2SettingsCurr == null)
				k2SettingsCurr = new K2SysSql();

			K2Sql k2Base = K2Sql.ToBeSaved(k2SettingsRef, bIgnoreRef, k2Settings, k2SettingsCurr, ref bChanged);
			// The argument is typed K2Sql, so this calls the K2Sql constructor overload, which
			// copies only the shared base fields into the new object.
			K2SysSql k2 = new K2SysSql(k2Base);
			k2.M4GOsqlprovider = K2SettingsAPI.ToBeSaved(k2SettingsRef.M4GOsqlprovider, bIgnoreRef, k2Settings.M4GOsqlprovider, k2SettingsCurr.M4GOsqlprovider, ref bChanged);
			// Loops over the longest of the three user lists. For example, with 2 reference, 3
			// edited and 1 current entries, iCount is 3, and at index 2 only the edited entry is
			// non-null.
			int iCount = 0;

			if (k2Settings.users != null)
				iCount = k2Settings.users.Count();

			if (k2SettingsRef.users != null &&
					k2SettingsRef.users.Count() > iCount)
				iCount = k2SettingsRef.users.Count();

			if (k2SettingsCurr.users != null &&
					k2SettingsCurr.users.Count() > iCount)
				iCount = k2SettingsCurr.users.Count();

			if (iCount > 0)
			{
				k2.users = Enumerable.Empty<K2SqlLogin>();
				bool bSameA = true;
				for (int i = 0; i < iCount; ++i)
				{
					// The elements are paired by position, and a list that is too short supplies
					// null. true is passed as bIgnoreRef for every element, whatever the caller
					// passed.
					K2SqlLogin u = K2SqlLogin.ToBeSaved(
							k2SettingsRef.users != null &&
									i < k2SettingsRef.users.Count() ?
								k2SettingsRef.users.ElementAt(i) :
								null, true,
							k2Settings.users != null &&
									i < k2Settings.users.Count() ?
								k2Settings.users.ElementAt(i) :
								null,
							k2SettingsCurr.users != null &&
									i < k2SettingsCurr.users.Count() ?
								k2SettingsCurr.users.ElementAt(i) :
								null, ref bChanged);

					if (u != null)
					{
						k2.users = k2.users.Append(u);
						bSameA &= u.m_SameAsReference;
					}
				}

				// When every element that was kept equals the reference, the whole list is
				// dropped. This also happens when no element survives, because bSameA starts out
				// true.
				if (bSameA)
					k2.users = null;
			}

			// Returns null when neither the base fields, the provider nor the users have anything
			// left.
			if (k2.IsNull())
				return null;

			// The base ToBeSaved has set the flag for the shared fields (k2Base), so this only
			// narrows it. It can never become true when bIgnoreRef is false.
			k2.m_SameAsReference = (k2Base == null || k2Base.m_SameAsReference) &&
					(bIgnoreRef && k2.M4GOsqlprovider == k2SettingsRef.M4GOsqlprovider);

			// A stored user list can only keep the flag true if each of its entries is itself the
			// same as the reference.
			if (k2.m_SameAsReference && k2.users != null)
				foreach (K2SqlLogin lg in k2.users)
					if (lg == null || !lg.m_SameAsReference)
						k2.m_SameAsReference = false;

			return k2;
		}

		public K2SysSql()
		{ }

		public K2SysSql(K2SysSql refSql)
		{
			Merge(refSql);
		}

		/// <summary>
		/// Only base fields are copied, because Merge(K2SysSql) does not apply to a K2Sql argument.
		/// </summary>
		public K2SysSql(K2Sql refSql)
		{
			Merge(refSql);
		}

		/// <summary>
		/// Runs the base merge first. After that, only a non-blank provider replaces the current
		/// one.
		/// </summary>
		new public void Merge(K2SysSql envSysSql)
		{
			base.Merge(envSysSql);
			if (envSysSql != null)
			{
				if (!string.IsNullOrWhiteSpace(envSysSql.M4GOsqlprovider))
					M4GOsqlprovider = envSysSql.M4GOsqlprovider;

				if (envSysSql.users != null)
				{
					if (users == null)
						users = Enumerable.Empty<K2SqlLogin>();

					// Users are merged by position: existing entry i absorbs incoming entry i, and
					// incoming entries beyond the current length are appended.
					for (int i = 0; i < envSysSql.users.Count(); ++i)
						if (i < users.Count())
							users.ElementAt(i).Merge(envSysSql.users.ElementAt(i));
						else
							users = users.Append(envSysSql.users.ElementAt(i));
				}
			}
		}
	}

	/// <summary>
	/// Adds subscription, company and user fields to the shared K2Sql settings.
	/// </summary>
	public class K2CompanySql : K2Sql
	{
		public string	subscription { get; set; }
		public string	company { get; set; }
		public string	user { get; set; }

		public bool IsNull()
		{
			return base.IsNull() &&
					subscription == null &
					company == null
					&& user == null;
		}

		/// <summary>
		/// Follows the same pattern as K2SysSql.ToBeSaved, but with three plain string fields and
		/// no list.
		/// </summary>
		internal static new K2CompanySql ToBeSaved(K2CompanySql k2SettingsRef, bool bIgnoreRef, K2CompanySql k2Settings, K2CompanySql k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
				k2SettingsRef = new K2CompanySql();

			if (k2Settings == null)
				k2Settings = new K2CompanySql();

			if (k2SettingsCurr == null)
				k2SettingsCurr = new K2CompanySql();

			K2Sql k2Base = K2Sql.ToBeSaved(k2SettingsRef, bIgnoreRef, k2Settings, k2SettingsCurr, ref bChanged);
			K2CompanySql k2 = new K2CompanySql(k2Base);
			k2.subscription = K2SettingsAPI.ToBeSaved(k2SettingsRef.subscription, bIgnoreRef, k2Settings.subscription, k2SettingsCurr.subscription, ref bChanged);
			k2.company = K2SettingsAPI.ToBeSaved(k2SettingsRef.company, bIgnoreRef, k2Settings.company, k2SettingsCurr.company, ref bChanged);
			k2.user = K2SettingsAPI.ToBeSaved(k2SettingsRef.user, bIgnoreRef, k2Settings.user, k2SettingsCurr.user, ref bChanged);

			if (k2.IsNull())
				return null;

			// The flag is true only when bIgnoreRef is set, the base part matched, and all three
			// strings equal the reference values.
			k2.m_SameAsReference = (k2Base == null || k2Base.m_SameAsReference) &&
					(bIgnoreRef &&
					k2.subscription == k2SettingsRef.subscription &&
					k2.company == k2SettingsRef.company &&
					k2.user == k2SettingsRef.user);

			return k2;
		}

		public K2CompanySql()
		{ }

		public K2CompanySql(K2CompanySql refSql)
		{
			Merge(refSql);
		}

		public K2CompanySql(K2Sql refSql)
		{
			Merge(refSql);
		}

		/// <summary>
		/// A null, empty or whitespace-only incoming string leaves the current value unchanged.
		/// </summary>
		new public void Merge(K2CompanySql envSql)
		{
			base.Merge(envSql);
			
			if (envSql != null)
			{
				if (!string.IsNullOrWhiteSpace(envSql.subscription))
					subscription = envSql.subscription;

				if (!string.IsNullOrWhiteSpace(envSql.company))
					company = envSql.company;

				if (!string.IsNullOrWhiteSpace(envSql.user))
					user = envSql.user;
			}
		}

		/// <summary>
		/// Decrypts the base fields and then each non-blank field in place with Key. sql must not
		/// be null, and blank fields are skipped.
		/// </summary>
		new public static void Decrypt(K2CompanySql sql, string Key)
		{
			K2Sql.Decrypt(sql, Key);
			if (!string.IsNullOrWhiteSpace(sql.subscription))
				sql.subscription = K2Crypt.DecryptString(sql.subscription, Key);

			if (!string.IsNullOrWhiteSpace(sql.company))
				sql.company = K2Crypt.DecryptString(sql.company, Key);

			if (!string.IsNullOrWhiteSpace(sql.user))
				sql.user = K2Crypt.DecryptString(sql.user, Key);
		}

		/// <summary>
		/// This mirrors Decrypt: base fields are encrypted first, then each non-blank string is
		/// replaced by its encrypted form.
		/// </summary>
		new public static void Encrypt(K2CompanySql sql, string Key)
		{
			K2Sql.Encrypt(sql, Key);
			if (!string.IsNullOrWhiteSpace(sql.subscription))
				sql.subscription = K2Crypt.EncryptString(sql.subscription, Key);

			if (!string.IsNullOrWhiteSpace(sql.company))
				sql.company = K2Crypt.EncryptString(sql.company, Key);

			if (!string.IsNullOrWhiteSpace(sql.user))
				sql.user = K2Crypt.EncryptString(sql.user, Key);
		}
	}

	/// <summary>
	/// Adds a nullable sync flag and a privatekey string to the shared K2Sql settings.
	/// </summary>
	public class K2ConfigSql : K2Sql
	{
		public bool?	syncro { get; set; }
		public string	privatekey { get; set; }

		public bool IsNull()
		{
			return base.IsNull() &&
					syncro == null &
					privatekey == null;
		}

		/// <summary>
		/// Same pattern as the other ToBeSaved methods. The flag additionally requires syncro and
		/// privatekey to equal the reference.
		/// </summary>
		internal static new K2ConfigSql ToBeSaved(K2ConfigSql k2SettingsRef, bool bIgnoreRef, K2ConfigSql k2Settings, K2ConfigSql k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
				k2SettingsRef = new K2ConfigSql();

			if (k2Settings == null)
				k2Settings = new K2ConfigSql();

			if (k2SettingsCurr == null)
				k2SettingsCurr = new K2ConfigSql();

			K2Sql k2Base = K2Sql.ToBeSaved(k2SettingsRef, bIgnoreRef, k2Settings, k2SettingsCurr, ref bChanged);
			K2ConfigSql k2 = new K2ConfigSql(k2Base);
			k2.syncro = K2SettingsAPI.ToBeSaved(k2SettingsRef.syncro, bIgnoreRef, k2Settings.syncro, k2SettingsCurr.syncro, ref bChanged);
			k2.privatekey = K2SettingsAPI.ToBeSaved(k2SettingsRef.privatekey, bIgnoreRef, k2Settings.privatekey, k2SettingsCurr.privatekey, ref bChanged);

			if (k2.IsNull())
				return null;

			k2.m_SameAsReference = (k2Base == null || k2Base.m_SameAsReference) &&
					(bIgnoreRef &&
					k2.syncro == k2SettingsRef.syncro &&
					k2.privatekey == k2SettingsRef.privatekey);

			return k2;
		}

		public K2ConfigSql()
		{ }

		public K2ConfigSql(K2ConfigSql refSql)
		{
			Merge(refSql);
		}

		public K2ConfigSql(K2Sql refSql)
		{
			Merge(refSql);
		}

		new public void Merge(K2ConfigSql envConfigSql)
		{
			base.Merge(envConfigSql);

			if (envConfigSql != null)
			{
				// syncro is copied whenever it has a value, so an incoming false does overwrite a
				// current true.
				if (envConfigSql.syncro != null)
					syncro = envConfigSql.syncro;

				if (!string.IsNullOrWhiteSpace(envConfigSql.privatekey))
					privatekey = envConfigSql.privatekey;
			}
		}
	}

	/// <summary>
	/// Adds the server name to the K2Login fields. Get uses server together with login to pick an
	/// entry.
	/// </summary>
	public class K2SqlLogin : K2Login
	{
		public string server { get; set; }

		public bool IsNull()
		{
			return base.IsNull() &&
					server == null;
		}

		/// <summary>
		/// Builds the base login part through K2Login.ToBeSaved and the server through
		/// K2SettingsAPI.ToBeSaved. It returns null when both are empty.
		/// </summary>
		internal static new K2SqlLogin ToBeSaved(K2SqlLogin k2SettingsRef, bool bIgnoreRef, K2SqlLogin k2Settings, K2SqlLogin k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
				k2SettingsRef = new K2SqlLogin();

			if (k2Settings == null)
				k2Settings = new K2SqlLogin();

			if (k2SettingsCurr == null)
				k2SettingsCurr = new K2SqlLogin();

			K2Login k2Base = K2Login.ToBeSaved(k2SettingsRef, bIgnoreRef, k2Settings, k2SettingsCurr, ref bChanged);
			K2SqlLogin k2 = new K2SqlLogin(k2Base);
			k2.server = K2SettingsAPI.ToBeSaved(k2SettingsRef.server, bIgnoreRef, k2Settings.server, k2SettingsCurr.server, ref bChanged);

			if (k2.IsNull())
				return null;

			// When called from K2SysSql.ToBeSaved, bIgnoreRef is always true, so only the field
			// comparisons decide this flag.
			k2.m_SameAsReference = (k2Base == null || k2Base.m_SameAsReference) && (bIgnoreRef && k2.server == k2SettingsRef.server);

			return k2;
		}

		public K2SqlLogin()
		{ }

		public K2SqlLogin(K2SqlLogin refLogin)
		{
			Merge(refLogin);
		}

		/// <summary>
		/// Only base login fields are copied, because the argument is typed K2Login.
		/// </summary>
		public K2SqlLogin(K2Login refLogin)
		{
			Merge(refLogin);
		}

		new public void Merge(K2SqlLogin envLogin)
		{
			base.Merge(envLogin);
			if (envLogin != null)
			{
				if (!string.IsNullOrWhiteSpace(envLogin.server))
					server = envLogin.server;
			}
		}
	}

	public partial class K2eMail
	{
		/// <summary>
		/// Excluded from JSON, so this flag exists only at runtime and is set by ToBeSaved.
		/// </summary>
		[JsonIgnore]
		public bool					m_SameAsReference;

		public bool? useaim { get; set; }
		public K2eMailAddress	from { get; set; }
		public IEnumerable<K2eMailAddress> to { get; set; }
		/// <summary>
		/// Like AddCC and AddBCC, this starts an empty sequence when needed and reassigns the
		/// appended result.
		/// </summary>
		public void AddTo(K2eMailAddress address)
		{
			if (to == null)
				to = Enumerable.Empty<K2eMailAddress>();

			to = to.Append(address);
		}

		public IEnumerable<K2eMailAddress> cc { get; set; }
		public void AddCC(K2eMailAddress address)
		{
			if (cc == null)
				cc = Enumerable.Empty<K2eMailAddress>();

			cc = cc.Append(address);
		}

		public IEnumerable<K2eMailAddress> bcc { get; set; }
		public void AddBCC(K2eMailAddress address)
		{
			if (bcc == null)
				bcc = Enumerable.Empty<K2eMailAddress>();

			bcc = bcc.Append(address);
		}

		public K2eMailServer	smtp { get; set; }

		/// <summary>
		/// Lists that are empty and sub-objects that report IsNull count as absent.
		/// </summary>
		public bool IsNull()
		{
			return (useaim == null &&
					(from == null || from.IsNull()) &&
					(to == null || to.Count() == 0) &&
					(cc == null || cc.Count() == 0) &&
					(bcc == null || bcc.Count() == 0) &&
					(smtp == null || smtp.IsNull()));
		}

		/// <summary>
		/// Combines useaim, from and smtp through their own ToBeSaved calls. The to, cc and bcc
		/// lists each go through the same longest-list, by-position loop that K2SysSql uses for
		/// users.
		/// </summary>
		internal static K2eMail ToBeSaved(K2eMail k2SettingsRef, bool bIgnoreRef, K2eMail k2Settings, K2eMail k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
				k2SettingsRef = new K2eMail();

			if (k2Settings == null)
				k2Settings = new K2eMail();

			if (k2SettingsCurr == null)
				k2SettingsCurr = new K2eMail();

			K2eMail k2 = new K2eMail();
			k2.useaim = K2SettingsAPI.ToBeSaved(k2SettingsRef.useaim, bIgnoreRef, k2Settings.useaim, k2SettingsCurr.useaim, ref bChanged);
			k2.from = K2eMailAddress.ToBeSaved(k2SettingsRef.from, bIgnoreRef, k2Settings.from, k2SettingsCurr.from, ref bChanged);

			// iCount is the largest length among the three to lists. For example, 0, 2 and 1
			// entries give 2 passes.
			int iCount = 0;
			if (k2Settings.to != null)
				iCount = k2Settings.to.Count();

			if (k2SettingsRef.to != null &&
					k2SettingsRef.to.Count() > iCount)
				iCount = k2SettingsRef.to.Count();

			if (k2SettingsCurr.to != null &&
					k2SettingsCurr.to.Count() > iCount)
				iCount = k2SettingsCurr.to.Count();

			if (iCount > 0)
			{
				k2.to = Enumerable.Empty<K2eMailAddress>();
				bool bSameA = true;
				for (int i = 0; i < iCount; ++i)
				{
					// Each recipient is compared with bIgnoreRef set to true. A null result is
					// skipped and not appended.
					K2eMailAddress ma = K2eMailAddress.ToBeSaved(
							k2SettingsRef.to != null &&
									i < k2SettingsRef.to.Count() ?
								k2SettingsRef.to.ElementAt(i) :
								null, true,
							k2Settings.to != null &&
									i < k2Settings.to.Count() ?
								k2Settings.to.ElementAt(i) : null,
							k2SettingsCurr.to != null &&
									i < k2SettingsCurr.to.Count() ?
								k2SettingsCurr.to.ElementAt(i) : null, ref bChanged);

					if (ma != null)
					{
						k2.to = k2.to.Append(ma);
						bSameA &= ma.m_SameAsReference;
					}
				}

				if (bSameA)
					k2.to = null;
			}

			// Resets the counter so that cc is sized from its own lists, independently of to.
			iCount = 0;
			if (k2Settings.cc != null)
				iCount = k2Settings.cc.Count();

			if (k2SettingsRef.cc != null &&
					k2SettingsRef.cc.Count() > iCount)
				iCount = k2SettingsRef.cc.Count();

			if (k2SettingsCurr.cc != null &&
					k2SettingsCurr.cc.Count() > iCount)
				iCount = k2SettingsCurr.cc.Count();

			if (iCount > 0)
			{
				k2.cc = Enumerable.Empty<K2eMailAddress>();
				bool bSameA = true;
				for (int i = 0; i < iCount; ++i)
				{
					K2eMailAddress ma = K2eMailAddress.ToBeSaved(
							k2SettingsRef.cc != null &&
									i < k2SettingsRef.cc.Count() ?
								k2SettingsRef.cc.ElementAt(i) :
								null, true,
							k2Settings.cc != null &&
									i < k2Settings.cc.Count() ?
								k2Settings.cc.ElementAt(i) : null,
							k2SettingsCurr.cc != null &&
									i < k2SettingsCurr.cc.Count() ?
								k2SettingsCurr.cc.ElementAt(i) :
								null, ref bChanged);

					if (ma != null)
					{
						k2.cc = k2.cc.Append(ma);
						bSameA &= ma.m_SameAsReference;
					}
				}

				if (bSameA)
					k2.cc = null;
			}

			// Same sizing for bcc, independent of the to and cc lengths.
			iCount = 0;
			if (k2Settings.bcc != null)
				iCount = k2Settings.bcc.Count();

			if (k2SettingsRef.bcc != null &&
					k2SettingsRef.bcc.Count() > iCount)
				iCount = k2SettingsRef.bcc.Count();

			if (k2SettingsCurr.bcc != null &&
					k2SettingsCurr.bcc.Count() > iCount)
				iCount = k2SettingsCurr.bcc.Count();

			if (iCount > 0)
			{
				k2.bcc = Enumerable.Empty<K2eMailAddress>();
				bool bSameA = true;
				for (int i = 0; i < iCount; ++i)
				{
					K2eMailAddress ma = K2eMailAddress.ToBeSaved(
							k2SettingsRef.bcc != null &&
									i < k2SettingsRef.bcc.Count() ?
								k2SettingsRef.bcc.ElementAt(i) :
								null, true,
							k2Settings.bcc != null &&
									i < k2Settings.bcc.Count() ?
								k2Settings.bcc.ElementAt(i) : null,
							k2SettingsCurr.bcc != null &&
									i < k2SettingsCurr.bcc.Count() ?
								k2SettingsCurr.bcc.ElementAt(i) :
								null, ref bChanged);

					if (ma != null)
					{
						k2.bcc = k2.bcc.Append(ma);
						bSameA &= ma.m_SameAsReference;
					}
				}

				if (bSameA)
					k2.bcc = null;
			}

			// smtp is resolved before the IsNull check, so an smtp block that still has content
			// keeps the whole e-mail object.
			k2.smtp = K2eMailServer.ToBeSaved(k2SettingsRef.smtp, bIgnoreRef, k2Settings.smtp, k2SettingsCurr.smtp, ref bChanged);
			if (k2.IsNull())
				return null;

			// from and smtp match when both they and the reference are absent, or when the stored
			// part carries its own flag. If the result lacks from but the reference has one, the
			// flag is false.
			k2.m_SameAsReference =
					(bIgnoreRef &&
					k2.useaim == k2SettingsRef.useaim &&
					(((k2.from == null && k2SettingsRef.from == null) ||
					  (k2.from != null && k2.from.m_SameAsReference)) &&
					 ((k2.smtp == null && k2SettingsRef.smtp == null) ||
					  (k2.smtp != null && k2.smtp.m_SameAsReference))));

			// Any recipient list that is still stored keeps the flag only if every entry matches
			// its reference.
			if (k2.m_SameAsReference && k2.to != null)
				foreach (K2eMailAddress mea in k2.to)
					if (mea == null || !mea.m_SameAsReference)
						k2.m_SameAsReference = false;

			if (k2.m_SameAsReference && k2.cc != null)
				foreach (K2eMailAddress mea in k2.cc)
					if (mea == null || !mea.m_SameAsReference)
						k2.m_SameAsReference = false;

			if (k2.m_SameAsReference && k2.bcc != null)
				foreach (K2eMailAddress mea in k2.bcc)
					if (mea == null || !mea.m_SameAsReference)
						k2.m_SameAsReference = false;

			return k2;
		}

		public K2eMail()
		{ }

		public K2eMail(K2eMail refeMail)
		{
			Merge(refeMail);
		}

		/// <summary>
		/// Unlike the SQL classes, there is no base to merge. Every field is handled here, and from
		/// and smtp are copied when missing or merged when present.
		/// </summary>
		public void Merge(K2eMail enveMail)
		{
			if (enveMail != null)
			{
				if (enveMail.useaim != null)
					useaim = enveMail.useaim;

				if (enveMail.from != null)
				{
					if (from == null)
						from = new K2eMailAddress(enveMail.from);
					else
						from.Merge(enveMail.from);
				}

				// Recipients are merged by position: entry i absorbs incoming entry i, and further
				// incoming entries are appended.
				if (enveMail.to != null)
				{
					if (to == null)
						to = Enumerable.Empty<K2eMailAddress>();

					for (int i = 0; i < enveMail.to.Count(); ++i)
						if (i < to.Count())
							to.ElementAt(i).Merge(enveMail.to.ElementAt(i));
						else
							to = to.Append(enveMail.to.ElementAt(i));
				}

				if (enveMail.cc != null)
				{
					if (cc == null)
						cc = Enumerable.Empty<K2eMailAddress>();

					for (int i = 0; i < enveMail.cc.Count(); ++i)
						if (i < cc.Count())
							cc.ElementAt(i).Merge(enveMail.cc.ElementAt(i));
						else
							cc = cc.Append(enveMail.cc.ElementAt(i));
				}

				if (enveMail.bcc != null)
				{
					if (bcc == null)
						bcc = Enumerable.Empty<K2eMailAddress>();

					for (int i = 0; i < enveMail.bcc.Count(); ++i)
						if (i < bcc.Count())
							bcc.ElementAt(i).Merge(enveMail.bcc.ElementAt(i));
						else
							bcc = bcc.Append(enveMail.bcc.ElementAt(i));
				}

				if (enveMail.smtp != null)
				{
					if (smtp == null)
						smtp = new K2eMailServer(enveMail.smtp);
					else
						smtp.Merge(enveMail.smtp);
				}
			}
		}
	}

	/// <summary>
	/// A single recipient or sender, made of an address and a display name.
	/// </summary>
	public class K2eMailAddress
	{
		[JsonIgnore]
		public bool		m_SameAsReference;

		public string	address { get; set; }
		public string	display { get; set; }

		public bool IsNull()
		{
			return (address == null &&
					display == null);
		}

		/// <summary>
		/// Both fields go through K2SettingsAPI.ToBeSaved. The result is null when both come back
		/// null.
		/// </summary>
		internal static K2eMailAddress ToBeSaved(K2eMailAddress k2SettingsRef, bool bIgnoreRef, K2eMailAddress k2Settings, K2eMailAddress k2SettingsCurr, ref bool bChanged)
		{
			if (k2SettingsRef == null)
				k2SettingsRef = new K2eMailAddress();

			if (k2Settings == null)
				k2Settings = new K2eMailAddress();

			if (k2SettingsCurr == null)
				k2SettingsCurr = new K2eMailAddress();

			K2eMailAddress k2 = new K2eMailAddress();
			k2.address = K2SettingsAPI.ToBeSaved(k2SettingsRef.address, bIgnoreRef, k2Settings.address, k2SettingsCurr.address, ref bChanged);
			k2.display = K2SettingsAPI.ToBeSaved(k2SettingsRef.display, bIgnoreRef, k2Settings.display, k2SettingsCurr.display, ref bChanged);

			if (k2.IsNull())
				return null;

			// Requires bIgnoreRef and both strings equal to the reference. With bIgnoreRef false
			// the flag is always false.
			k2.m_SameAsReference = (bIgnoreRef &&
					k2.address == k2SettingsRef.address &&
					k2.display == k2SettingsRef.display);

			return k2;
		}

		public K2eMailAddress()
		{ }

		public K2eMailAddress(K2eMailAddress refAddress)
		{
			Merge(refAddress);
		}

		/// <summary>
		/// Only non-blank values replace the current address or display name.
		/// </summary>
		public void Merge(K2eMailAddress envAdress)
		{
			if (envAdress != null)
			{
				if (!string.IsNullOrWhiteSpace(envAdress.address))
					address = envAdress.address;

				if (!string.IsNullOrWhiteSpace(envAdress.display))
					display = envAdress.display;
			}
		}
	}
}
