/*
 * Returns the installation's user infos, each leaf element of UserInfo.config as a name and value
 * encrypted with the caller's token. The token comes from HasValid under the Tokens request
 * settings, so nothing is returned unless that request is enabled and the caller holds a token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using K2Data;

namespace K2_ServerAPI.Controllers
{
    /// <summary>
    /// The installation's local configuration. GET api/LocalConfig/user gives the user infos of
    /// appdatapath/UserInfo.config (each element holding only text is one info: its name and
    /// text), name and value encrypted with the caller's token; nothing without a token.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class LocalConfig : K2ControllerBase
    {
        public LocalConfig(ILogger<ControllerBase> Logger, IOptions<K2SettingsAPI> Settings) : base(Logger, Settings) { }

        [HttpGet("user")]
        public IEnumerable<K2Info> GetUser()
        {
            List<K2Info> oInfos = new List<K2Info>();
            // HasValid never creates a token, so a caller must first fetch one from
            // api/Tokens/token; a fixed token in the settings works for any caller.
            string sToken = HasValid(m_Settings?.requests?.Tokens?.token, "LocalConfig.user");
            if (!string.IsNullOrWhiteSpace(sToken) && !string.IsNullOrWhiteSpace(m_Settings?.appdatapath))
            {
                string sUserInfo = Path.Combine(m_Settings.appdatapath, "UserInfo.config");
                try
                {
                    if (System.IO.File.Exists(sUserInfo))
                    {
                        XmlDocument oUserInfo = new XmlDocument();
                        oUserInfo.Load(sUserInfo);
                        // The XPath picks every descendant of the root that has no child element,
                        // so nested groups flatten into their leaves; a root with no children
                        // yields nothing.
                        foreach (XmlElement oElement in oUserInfo.DocumentElement?.SelectNodes("descendant::*[not(*)]")?.OfType<XmlElement>() ?? Enumerable.Empty<XmlElement>())
                        {
                            oInfos.Add(new K2Info() { name = K2Crypt.EncryptString(oElement.LocalName, sToken), value = K2Crypt.EncryptString(oElement.InnerText, sToken) });
                        }
                    }
                }
                catch (Exception Exception)
                {
                    // Load or encryption failures are logged, and the list returned holds whatever
                    // was added before the failure.
                    K2ServiceLog.LogException(null, m_Logger, GetType().Name, nameof(GetUser), Exception);
                }
            }
            return oInfos;
        }
    }
}
