using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using K2Data;

namespace K2_ServerAPI.Controllers
{
    /// <summary>
    /// Base of the API controllers: the logger, the K2 settings and the token checks of a request
    /// (the request settings of requests.*: enabled, fixed token, token minutes).
    /// </summary>
    public abstract class K2ControllerBase : ControllerBase
    {
        protected readonly ILogger<ControllerBase> m_Logger;
        protected readonly K2SettingsAPI m_Settings;

        public K2ControllerBase(ILogger<ControllerBase> Logger, IOptions<K2SettingsAPI> Settings)
        {
            m_Logger = Logger;
            m_Settings = Settings.Value;
        }

        /// <summary>
        /// The token a caller that sends none may use for the request: its fixed token, else the
        /// token issued to this caller and not yet expired. Empty when the request is not served
        /// or the caller holds no token.
        /// </summary>
        protected string HasValid(K2RequestAPICall? Request, string Name)
        {
            return new Tokens(m_Logger, m_Settings).GetTokenFor(Request, Name, HttpContext?.Connection, false);
        }

        /// <summary>
        /// True when the request is served and the token is its fixed token or an issued token not
        /// yet expired.
        /// </summary>
        protected bool IsValid(string Token, K2RequestAPICall? Request, string Name)
        {
            return new Tokens(m_Logger, m_Settings).IsValidFor(Token, Request, Name);
        }
    }
}
