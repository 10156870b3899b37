using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace K2Data
{
    /// <summary>
    /// Web service endpoint with optional flags; nullable flags let a layer leave defaults
    /// untouched.
    /// </summary>
    public class K2WebService
    {
		public String subscription { get; set; }
		public String baseurl { get; set; }
        public bool? web { get; set; }
        public int? timeoutminutes { get; set; }
        public bool? singlelogin { get; set; }
        public bool? keeptb { get; set; }
        public bool? nomwconsole { get; set; }
        /// <summary>
        /// baseurl may hold a placeholder such as "[port]"; with PortName "port" and Port 8080 it
        /// is replaced by "8080". Both arguments are needed for the replacement. Returns null for
        /// an empty baseurl; new Uri throws on a malformed one.
        /// </summary>
        public Uri Url(String PortName = null, Int32? Port = null) 
        {
			if (!String.IsNullOrEmpty(baseurl))
			{
                var url = baseurl;
				if (PortName != null && Port != null) url = url.Replace($"[{PortName}]", ((int)Port).ToString(NumberFormatInfo.InvariantInfo));
                return new Uri(url);
			}
			else return null;
		}
        /// <summary>
        /// timeoutminutes overrides DefaultMinutes, e.g. unset with default 20 gives 20 minutes.
        /// </summary>
        public TimeSpan Timeout(int DefaultMinutes) {  return TimeSpan.FromMinutes(timeoutminutes != null ? (int)timeoutminutes : DefaultMinutes); }
        public IEnumerable<K2Login> users { get; set; }

		/// <summary>
		/// Case-insensitive login match; first match wins, null if none.
		/// </summary>
		public K2Login Get(String login)
		{
			if (users != null)
			{
				foreach (var user in users)
					if (string.Compare(user.login, login, true) == 0) return user;
			}
			return null;
		}

		public K2WebService()
        {
        }

        public K2WebService(K2WebService refWebService)
        {
            Merge(refWebService);
        }

        /// <summary>
        /// Users merge by position and appended users are copied; a blank subscription or baseurl
        /// keeps the existing value.
        /// </summary>
        public void Merge(K2WebService envWebService)
        {
           if (envWebService != null)
            {
                if (!String.IsNullOrWhiteSpace(envWebService.subscription)) subscription = envWebService.subscription;
                if (!String.IsNullOrWhiteSpace(envWebService.baseurl)) baseurl = envWebService.baseurl;
                if (envWebService.web != null) web = envWebService.web;
                if (envWebService.timeoutminutes != null) timeoutminutes = envWebService.timeoutminutes;
                if (envWebService.singlelogin != null) singlelogin = envWebService.singlelogin;
                if (envWebService.keeptb != null) keeptb = envWebService.keeptb;
                if (envWebService.nomwconsole != null) nomwconsole = envWebService.nomwconsole;
                if (envWebService.users != null) {
                    if (users == null) users = Enumerable.Empty<K2Login>();
                    for (Int32 i = 0; i < envWebService.users.Count(); i++)
                        if (i < users.Count()) users.ElementAt(i).Merge(envWebService.users.ElementAt(i));
                        else users = users.Append(new K2Login(envWebService.users.ElementAt(i)));
                }
            }
        }
	}
}
