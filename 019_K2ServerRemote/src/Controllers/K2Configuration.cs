/*
 * Exposes two HTTP controllers: one that runs a posted configuration through a fixed sequence of
 * manager calls, and one that issues and checks short-lived access tokens. Each configuration
 * endpoint wraps the posted K2Configuration in one K2ConfigurationEnvelope attached to an
 * ERPObject. It sends that envelope first to K2ServerRemoteManager with Set, then to MAGO with
 * Verify, once per FunctionName step, changing flags on the same envelope between calls. The token
 * controller keeps a static, lock-guarded list of per-caller GUID tokens that last 30 minutes. The
 * check endpoint validates the Authorization header against that list, then writes token-encrypted
 * credentials read from EBCompany.json into the posted request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using ESBase.Enums;
using ESEngineCore.ESEAPI;
using ESPEngine.BaseLibrary;
using ESPEngine.Managers;
using ESPEngine.Models;
using ESPEngine.Services;
using Force.DeepCloner;
using K2Data;
using Microarea.Tbf.Model;
using Microarea.Tbf.Model.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace K2ServerRemote.Controllers
{
	//-----------------------------------------------------------------------
	[Route("api/K2ServerRemote/Configuration")]
	public class K2ServerRemoteConfiguration : ESPEngineController
	{
    // /api/K2ServerRemote/Configuration/get
    // /api/K2ServerRemote/Configuration/update
    // /api/K2ServerRemote/Configuration/verify

    	//-----------------------------------------------------------------------
    	[HttpPost("get")]
		public IActionResult GetConfiguration([FromBody]K2Configuration Cfg)
		{
			// Holds the name of the step in progress, so the catch can report which manager call
			// failed.
			string sSection = null;
			try
			{
				sSection = "Set configuration keys in Resource Kit Server Remote Manager";
				LogService.Information(sSection);
				ERPObject o = ERPObject.GetEmptyERPObject();
				// The same envelope instance stays in o.Object for every call below, so a flag set
				// for one step is still set for later steps unless it is overwritten.
				K2ConfigurationEnvelope c = new() { Configuration = Cfg };
				o.Object = c;
				o.FunctionName = "ConfigurationKeys";
				EP.ManagersProxy.Set(OperationTypeEnum.Set, ref o, "K2ServerRemoteManager");

				sSection = "Set configuration ID in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ConfigurationID";
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set modules/fragments in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ModulesFragments";
				c.addModulesFragments = true;
				// A null nfs counts as false, so options are added only when nfs is explicitly
				// true.
				c.addOptions = (Cfg.nfs != null && (bool)Cfg.nfs);
				c.checkOptions = false; // false avoids to reset current node information
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set user informations in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Informations";
				// Empty fill type is set again before each of the three fill steps (Informations,
				// Hosts, Companies).
				c.fillType = K2ConfigurationEnvelope.K2FillType.Empty;
				c.addPrivacyStatements = true;
				c.getCustomerLanguage = false;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set host addresses in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Hosts";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Empty;
				c.removeMultipleCurrent = true; // remove multiple current machines
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set company databases in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Companies";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Empty;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				// These flags are read after the MAGO calls, so they carry whatever the managers
				// wrote. A non-blank DisableReason is used only when neither BadVersion nor
				// BadOptions is set; otherwise BadVersion wins over BadOptions. For example,
				// IsDisabled with a reason and BadOptions true gives the invalid-options message.
				if (c.IsDisabled || c.BadVersion || c.BadOptions)
				{
					if (!string.IsNullOrWhiteSpace(c.DisableReason) && !c.BadVersion && !c.BadOptions)
						c.Configuration.disabled = c.DisableReason;
					else if (c.BadVersion)
						c.Configuration.disabled = $"Version '{c.Configuration.version}' is invalid for configuration '{c.Configuration.id}'!";
					else if (c.BadOptions)
						c.Configuration.disabled = $"Invalid options for configuration '{c.Configuration.id}'!";
					else
						c.Configuration.disabled = $"Configuration '{c.Configuration.id}' is diabled!";
				}

				sSection = "Response";
				LogService.Information(sSection);
				// The envelope wraps Cfg itself, not a copy, so changes the managers made to the
				// configuration are what is returned.
				return ESResponse.ResponseOK(c.Configuration);
			}
			catch (Exception e)
			{
				// Any exception becomes an API error whose message names the step held in
				// sSection.
				return EP.ESExceptionProxy.ApiException(e, null, $"Execution failed during operation '{sSection}'");
			}
		}

    	//-----------------------------------------------------------------------
    	[HttpPost("update")]
		public IActionResult UpdateConfiguration([FromBody]K2Configuration Cfg)
		{
			string sSection = null;
			try
			{
				sSection = "Set configuration keys in Resource Kit Server Remote Manager";
				LogService.Information(sSection);
				ERPObject o = ERPObject.GetEmptyERPObject();
				K2ConfigurationEnvelope c = new() { Configuration = Cfg };
				o.Object = c;
				o.FunctionName = "ConfigurationKeys";
				EP.ManagersProxy.Set(OperationTypeEnum.Set, ref o, "K2ServerRemoteManager");

				sSection = "Set configuration ID in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ConfigurationID";
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set modules/fragments in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ModulesFragments";
				c.addModulesFragments = true;
				// Unlike get, options are checked against the node but not added.
				c.addOptions = false; // false avoids to reset node options
				c.checkOptions = (Cfg.nfs != null && (bool)Cfg.nfs);
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set user informations in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Informations";
				// Merge is used for every fill step here, where get and verify use Empty.
				c.fillType = K2ConfigurationEnvelope.K2FillType.Merge;
				// These four field names remain on the envelope for all later steps.
				c.customerUserInfo = new StringCollection() {
					"COMPANY", "FISCALCODE", "VATNUMBER", "COUNTRY"
				};
				c.addPrivacyStatements = false;
				c.getCustomerLanguage = true;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set host addresses in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Hosts";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Merge;
				c.removeMultipleCurrent = false;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set company databases in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Companies";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Merge;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Update configuration to be verified in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ConfigurationUpdate";
				// Marks that the final update applies only to the current node; verify sends false
				// instead.
				c.onlyCurrent = true;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Response";
				LogService.Information(sSection);
				return ESResponse.ResponseOK(c.Configuration);
			}
			catch (Exception e)
			{
				return EP.ESExceptionProxy.ApiException(e, null, $"Execution failed during operation '{sSection}'");
			}
		}

    	//-----------------------------------------------------------------------
    	[HttpPost("verify")]
		public IActionResult VerifyConfiguration([FromBody]K2Configuration Cfg)
		{
			string sSection = null;
			try
			{
				sSection = "Set configuration keys in Resource Kit Server Remote Manager";
				LogService.Information(sSection);
				ERPObject o = ERPObject.GetEmptyERPObject();
				// The deep clone lets the managers change the envelope's copy while Cfg keeps the
				// posted values, which the joins below compare against.
				K2ConfigurationEnvelope c = new() { Configuration = Cfg.DeepClone() };
				o.Object = c;
				o.FunctionName = "ConfigurationKeys";
				EP.ManagersProxy.Set(OperationTypeEnum.Set, ref o, "K2ServerRemoteManager");

				sSection = "Set configuration ID in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ConfigurationID";
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set modules/fragments in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ModulesFragments";
				// Modules/fragments are not added during verification.
				c.addModulesFragments = false;
				c.addOptions = false; // false avoids to reset node options
				c.checkOptions = (Cfg.nfs != null && (bool)Cfg.nfs);
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set user informations in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Informations";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Empty;
				c.customerUserInfo = new StringCollection() {
					"COMPANY", "FISCALCODE", "VATNUMBER", "COUNTRY"
				};
				c.addPrivacyStatements = false;
				c.getCustomerLanguage = true;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set host addresses in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Hosts";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Empty;
				c.removeMultipleCurrent = true; // remove multiple current machines
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Set company databases in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "Companies";
				c.fillType = K2ConfigurationEnvelope.K2FillType.Empty;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Update configuration to be verified in MAGO";
				LogService.Information(sSection);
				o.FunctionName = "ConfigurationVerify";
				c.onlyCurrent = false;
				// Infos and ModulesFragments are cleared so the object passed to
				// ConfigurationVerify carries only hosts and companies.
				Cfg.Infos = null;
				Cfg.ModulesFragments = null;
				// Inner join on the (name, MAC) pair keeps the clone's version of each host that
				// was also posted. Posted hosts missing from the clone are dropped. A null list on
				// either side throws, which reaches the catch under this step's name.
				Cfg.Hosts = c.Configuration.Hosts
					.Join(Cfg.Hosts,
					(hIn) => new { hIn.name, hIn.MAC },
					(hOut) => new { hOut.name, hOut.MAC },
					(hIn, hOut) => hIn);
				// Same inner join for companies, keyed on (DBServer, Company), keeping the clone's
				// entries.
				Cfg.Companies = c.Configuration.Companies
					.Join(Cfg.Companies,
					(cIn) => new { cIn.DBServer, cIn.Company },
					(cOut) => new { cOut.DBServer, cOut.Company },
					(cIn, cOut) => cIn);
				// The manager receives both the envelope holding the clone (Object) and the
				// trimmed posted configuration (OtherObj).
				o.OtherObj = Cfg;
				EP.ManagersProxy.Set(OperationTypeEnum.Verify, ref o, "MAGO");

				sSection = "Response";
				LogService.Information(sSection);
				// Returns the trimmed posted configuration, not the clone.
				return ESResponse.ResponseOK(Cfg);
			}
			catch (Exception e)
			{
				return EP.ESExceptionProxy.ApiException(e, null, $"Execution failed during operation '{sSection}'");
			}
		}
	};

	//-----------------------------------------------------------------------
	[Route("api/K2ServerRemote/Token")]
	public class K2ServerRemoteToken : Controller
	{
    // /api/K2ServerRemote/Token/get

		private static IEnumerable<K2Token> m_cacheTokens = null;
		/// <summary>
		/// Serializes the pruning, lookup and append on the token list in GetToken.
		/// </summary>
		private static readonly object m_cacheLock = new object();

		/// <summary>
		/// Each token gets a new GUID and an expiry 30 minutes after construction, measured in
		/// local time. Renew moves the expiry to 30 minutes from the moment of the call.
		/// </summary>
		internal class K2Token
		{
			private Guid m_Token = Guid.NewGuid();
			private DateTime m_Creation = DateTime.Now;
			private DateTime m_Expiry = DateTime.Now.AddMinutes(30);
			public string Caller { get; set; } = null;
			public string Token => m_Token.ToString();
			internal DateTime Creation => m_Creation;
			public DateTime Expiry => m_Expiry;

			internal void Renew() => m_Expiry = DateTime.Now.AddMinutes(30);
		}

    	//-----------------------------------------------------------------------
    	[HttpPost("get")]
		public IActionResult GetToken([FromBody]string From)
		{
			string sSection = null;
			try
			{
				// Token creation
				string sToken = string.Empty;
				// Either address may be null; IsAllowed then denies the request.
				IPAddress remoteip = HttpContext.Connection.RemoteIpAddress;
				IPAddress localip = HttpContext.Connection.LocalIpAddress;

				sSection = $"Check token allowed from {From} {remoteip} to {localip}";
				LogService.Information(sSection);
				// IsAllowed always sets Caller to a string starting with '/', so an allowed
				// request always enters the next branch. A denied request returns an empty token
				// with an OK status.
				if (!IsAllowed(out string Caller, From, remoteip, localip))
				{
					LogService.Warning($"Not allowed from {Caller} to {localip}");
				}
				else if (!string.IsNullOrWhiteSpace(Caller))
				{
					sSection = $"Creating token for {Caller}";
					LogService.Information(sSection);
					lock (m_cacheLock)
					{
						// Pruning replaces the list with a new materialized list of unexpired
						// tokens, rather than editing the old one.
						if (m_cacheTokens == null) m_cacheTokens = Enumerable.Empty<K2Token>(); // initialize empty
						if (m_cacheTokens.Any()) // delete expired elements
							m_cacheTokens = m_cacheTokens.Where(t => t.Expiry > DateTime.Now).ToList();

						K2Token token = m_cacheTokens.Where(t => t.Caller == Caller).FirstOrDefault();
						if (token == null)
						{
							token = new K2Token() { Caller = Caller };
							// Append plus ToList builds a new list each time a token is added.
							m_cacheTokens = m_cacheTokens.Append(token).ToList();
						}
						else
							token.Renew(); // renew the expiry time

						sToken = token.Token;
					}
				}

				sSection = "Response";
				LogService.Information(sSection);
				return ESResponse.ResponseOK(sToken);
			}
			catch (Exception e)
			{
				// Failures are only logged, and execution falls through to an empty-token OK
				// response, so the caller never receives an error status.
				LogService.Warning(e, sSection);
			}

			return ESResponse.ResponseOK(string.Empty);
		}

    	//-----------------------------------------------------------------------
		private bool IsAllowed(out string Caller, string From, IPAddress RemoteIP, IPAddress LocalIP)
		{
			// A missing From becomes "unknown", which is not in the allowed list, so such calls
			// are denied.
			if (string.IsNullOrEmpty(From))
				From = "unknown"; // il named server (with network ports chooser) does not pass the path of the caller

			// Contains on the string array is an exact, case-sensitive match.
			string[] allowedControllers = { "M4GO", "MagoWeb", "ESP" };
			bool bAllowed = allowedControllers.Contains(From);
			// Caller is set before the address checks so it has a value on every return path.
			Caller = $"/{From}";

			// Called from ESRemote static DLL and network ports chooser so REMOTE and LOCAL address are different
			// Called from K2Server the REMOTE is 127.0.0.1 and the LOCAL is 0:0:0:0:0:0:0:1
			// Called from network ports chooser to new named instance the REMOTE and LOCAL are the same
			// Hence, allow if the call come from the same machine
			IPAddress ip = null;
			// If either address is null, ip stays null and the method falls through to return
			// false with Caller "/From".
			if (RemoteIP != null && LocalIP != null)
			{
				ip = RemoteIP;

				// "remote" and "local" address can come with different protocols (e.g. IPv4 and IPv6-mapped-to-IPv4)
				if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && ip.IsIPv4MappedToIPv6)
					ip = ip.MapToIPv4();
				if (LocalIP.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && LocalIP.IsIPv4MappedToIPv6)
					LocalIP = LocalIP.MapToIPv4();

				// special handling for loopback addresses (e.g. [::1], 127.0.0.1, 127.0.0.0, [::1]:0, etc.)
				if (ip.Equals(LocalIP) ||
					System.Net.IPAddress.IsLoopback(ip) ||
					ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 &&
					ip.Equals(System.Net.IPAddress.IPv6Loopback))
				{
					Caller = "127.0.0.0" + Caller; // same machine
					return bAllowed;
				}
			}

			if (ip != null)
			{
				Caller = ip.ToString() + Caller;
				return false; // not the same machine
			}

			return false;
		}

    	//-----------------------------------------------------------------------
    	// api/K2ServerRemote/Token/check
    	[HttpPost("check")]
		public IActionResult CheckAPI([FromBody]K2WebService API)
		{
			string sSection = null;
			try
			{
				// Option to check the token inside the request APIs
				sSection = "Check valid token";
				LogService.Information(sSection);
				// The header value must equal the token GUID string exactly, with no scheme
				// prefix.
				string Token = this.Request.Headers["Authorization"];

				if (!string.IsNullOrWhiteSpace(Token) && m_cacheTokens != null)
				{
					// Tokens that have expired but are not yet pruned are still rejected by the
					// Expiry test.
					K2Token x = m_cacheTokens.Where(t => t.Token == Token && t.Expiry > DateTime.Now).FirstOrDefault();
					if (x != null)
					{
						x.Renew(); // renew the expiry time upon each request

            K2App app;
            bool bTryEncrypt = false;
            // The first pass tries to decrypt the three values. If any decryption throws, they are
            // treated as plaintext: they are encrypted, the file is rewritten, and the loop runs
            // again to decrypt the fresh values. A failure on that second pass throws.
            while (true)
            {
              // The file is read on every valid check, from a DLLs folder under the application
              // base directory.
              string sFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLLs", "EBCompany.json");

              app = Newtonsoft.Json.JsonConvert.DeserializeObject<K2App>(System.IO.File.ReadAllText(sFile));
              bool bRepeat = true;
              try
              {
                app.name = K2Crypt.DecryptConfigValue(app.name);
                app.user.login = K2Crypt.DecryptConfigValue(app.user.login);
                app.user.password = K2Crypt.DecryptConfigValue(app.user.password);
              }
              catch (Exception e) // found an unencrypted value
              {
                if (bTryEncrypt) // it is the second loop so the value is already encrypted or missing
                  throw new Exception("Failed to decrypt configuration values.", e);

                // try to encrypt values
                bRepeat = false; // do not repeat the loop
              }
              if (bRepeat == false)
              {
                // encrypt values and rewrite CFG
                bTryEncrypt = true;
                app.name = K2Crypt.EncryptConfigValue(app.name);
                app.user.login = K2Crypt.EncryptConfigValue(app.user.login);
                app.user.password = K2Crypt.EncryptConfigValue(app.user.password);

                // Null properties are left out of the rewritten file.
                System.IO.File.WriteAllText(sFile, Newtonsoft.Json.JsonConvert.SerializeObject(app, Newtonsoft.Json.Formatting.Indented,
                  new Newtonsoft.Json.JsonSerializerSettings { NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore }));
              }
              else
                break;
            }
						// Valid token then replace Subscription with encrypted version and Logins with encrypted versions
						API.subscription = K2Crypt.EncryptString(app.name, Token);
						// The web value is copied as read, without encryption.
						API.web = app.web;
            // Login and password are encrypted with the token as key, so the ciphertext depends on
            // the caller's current token.
            string sLogin = K2Crypt.EncryptString(app.user.login, Token);
            string sPassword = K2Crypt.EncryptString(app.user.password, Token);
            if (API.users == null)
              API.users = Enumerable.Empty<K2Login>();
            // Matches an existing entry on the encrypted login; if none matches, a new entry is
            // appended, and its password is then set.
            K2Login ul = API.users.Where(u => u.login == sLogin).FirstOrDefault();
            if (ul == null)
            {
              ul = new K2Login() { login = sLogin };
              API.users = API.users.Append(ul);
            }
            ul.password = sPassword;

						sSection = "Response";
						LogService.Information(sSection);
						return ESResponse.ResponseOK(API);
					}
				}
			}
			catch (Exception e)
			{
				// An invalid token or any failure leaves API as posted, or only partly filled, and
				// still returns OK.
				LogService.Warning(e, $"{sSection} failed: {e.Message}");
			}

			return ESResponse.ResponseOK(API);
		}
	}
}
