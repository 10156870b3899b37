using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using K2Data;

namespace K2_ServerAPI.Controllers
{
    /// <summary>
    /// Tokens: a Guid kept per caller (its remote address) with an expiry of the request's
    /// timeoutminutes (30 when unset), renewed on each use. GET api/Tokens/token gives the caller's
    /// token; GET api/Tokens/apiserver the API server of a name, its values encrypted with the token.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class Tokens : K2ControllerBase
    {
        private class K2IssuedToken
        {
            public string Caller = string.Empty;
            public string Token = Guid.NewGuid().ToString();
            public DateTime Expiry;
        }

        private static readonly List<K2IssuedToken> m_Tokens = new List<K2IssuedToken>();

        [ActivatorUtilitiesConstructor]
        public Tokens(ILogger<ControllerBase> Logger, IOptions<K2SettingsAPI> Settings) : base(Logger, Settings) { }

        public Tokens(ILogger<ControllerBase> Logger, K2SettingsAPI Settings) : base(Logger, Options.Create(Settings)) { }

        [HttpGet("token")]
        public string GetToken()
        {
            return GetTokenFor(m_Settings?.requests?.Tokens?.token, "Tokens.token", HttpContext?.Connection, true);
        }

        /// <summary>
        /// The API server of the name: the remote K2 server of the settings (K2_Server) and the
        /// applications of this installation (the folders of Standard/Applications beside the
        /// custom folder that hold an Application.config). Nothing for a bad token.
        /// </summary>
        [HttpGet("apiserver")]
        public K2AppServer? GetAPIServer(string Name, string Token)
        {
            if (string.IsNullOrWhiteSpace(Name) || !IsValidFor(Token, m_Settings?.requests?.Tokens?.token, "Tokens.apiserver"))
            {
                return null;
            }
            K2AppServer oServer = new K2AppServer();
            oServer.name = K2Crypt.EncryptString(Name, Token);
            oServer.remote = K2Crypt.EncryptString(m_Settings.K2_Server?.baseurl ?? string.Empty, Token);
            oServer.apps = new List<K2App>();
            if (!string.IsNullOrWhiteSpace(m_Settings.custpathM4GO))
            {
                string sApplications = Path.Combine(Path.GetDirectoryName(m_Settings.custpathM4GO.TrimEnd('/', '\\')) ?? string.Empty, "Standard", "Applications");
                if (Directory.Exists(sApplications))
                {
                    foreach (string sApplication in Directory.GetDirectories(sApplications).OrderBy(s => s))
                    {
                        if (System.IO.File.Exists(Path.Combine(sApplication, "Application.config")))
                        {
                            oServer.apps.Add(new K2App() { name = K2Crypt.EncryptString(Path.GetFileName(sApplication), Token) });
                        }
                    }
                }
            }
            return oServer;
        }

        /// <summary>
        /// The request's fixed token when it has one; else the caller's token, renewed, and made
        /// when bCreate and the caller has none. Empty when the request is not enabled.
        /// </summary>
        [NonAction]
        public string GetTokenFor(K2RequestAPICall? Request, string Name, ConnectionInfo? Connection, bool bCreate)
        {
            if (Request == null || Request.enabled != true)
            {
                K2ServiceLog.LogWarning(null, m_Logger, GetType().Name, nameof(GetTokenFor), "Request '" + Name + "' is not enabled!");
                return string.Empty;
            }
            if (!string.IsNullOrWhiteSpace(Request.token))
            {
                return Request.token;
            }
            string sCaller = Caller(Connection);
            lock (m_Tokens)
            {
                m_Tokens.RemoveAll(t => t.Expiry <= DateTime.Now);
                K2IssuedToken? oToken = m_Tokens.FirstOrDefault(t => t.Caller == sCaller);
                if (oToken == null && bCreate)
                {
                    oToken = new K2IssuedToken() { Caller = sCaller };
                    m_Tokens.Add(oToken);
                }
                if (oToken == null)
                {
                    return string.Empty;
                }
                oToken.Expiry = DateTime.Now.AddMinutes(Request.timeoutminutes ?? 30);
                return oToken.Token;
            }
        }

        /// <summary>
        /// True when the request is enabled and Token is its fixed token or an issued token not
        /// yet expired (renewed).
        /// </summary>
        [NonAction]
        public bool IsValidFor(string Token, K2RequestAPICall? Request, string Name)
        {
            if (Request == null || Request.enabled != true || string.IsNullOrWhiteSpace(Token))
            {
                return false;
            }
            if (Token == Request.token)
            {
                return true;
            }
            lock (m_Tokens)
            {
                m_Tokens.RemoveAll(t => t.Expiry <= DateTime.Now);
                K2IssuedToken? oToken = m_Tokens.FirstOrDefault(t => t.Token == Token);
                if (oToken != null)
                {
                    oToken.Expiry = DateTime.Now.AddMinutes(Request.timeoutminutes ?? 30);
                    return true;
                }
            }
            K2ServiceLog.LogWarning(null, m_Logger, GetType().Name, nameof(IsValidFor), "Invalid token for request '" + Name + "'!");
            return false;
        }

        private static string Caller(ConnectionInfo? Connection)
        {
            IPAddress? oAddress = Connection?.RemoteIpAddress;
            if (oAddress == null)
            {
                return "unknown";
            }
            return (oAddress.IsIPv4MappedToIPv6 ? oAddress.MapToIPv4() : oAddress).ToString();
        }
    }
}
