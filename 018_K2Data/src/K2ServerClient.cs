using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace K2Data
{
    /// <summary>
    /// Base of the older configuration-check clients (K2Server_MAGO4, K2Server_MAGOweb): they talk
    /// to the engine host (localESP, routes api/K2Server/...) when an ESP url is given, otherwise to
    /// the local K2_ServerAPI (localAPI, http://MAGOHost/). The remote check follows the service's
    /// VerifyConfiguration: the request goes encrypted with a token and the reply comes back
    /// URL-encoded and encrypted with the same token.
    /// </summary>
    public abstract class K2Server
    {
        public string LastErrorMsg { get; protected set; } = string.Empty;

        public string MAGOHost { get; protected set; }
        public string MAGOInstance { get; protected set; }
        public Uri localESP { get; protected set; }
        public Uri localAPI { get; set; }
        public TimeSpan Timeout { get; set; }

        protected K2Server(string MAGOHost, string MAGOInstance, bool M4GO, Uri ESPUrl, int TimeoutMinutes)
        {
            this.MAGOHost = MAGOHost;
            this.MAGOInstance = MAGOInstance;
            localESP = ESPUrl;
            if (ESPUrl == null && !string.IsNullOrWhiteSpace(MAGOHost))
                localAPI = new Uri("http://" + MAGOHost + "/");
            Timeout = TimeSpan.FromMinutes(TimeoutMinutes);
        }

        public abstract bool IsM4GO();

        public abstract Task<IEnumerable<K2Info>> GetInfo(string Token, string AuthorizationToken, string Subsription, string Login);

        public abstract Task<string> CheckConfiguration(string ConfigurationXml, string UserXml, string ApplicationsFolder, string AuthorizationToken, string Subsription, string Login, string ServerName);

        private HttpClient NewClient(Uri BaseAddress, string AuthorizationToken, string Subsription, string Login)
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = BaseAddress;
            client.Timeout = Timeout;
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (BaseAddress == localESP && localESP != null)
            {
                client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", AuthorizationToken);
                if (IsM4GO())
                {
                    client.DefaultRequestHeaders.TryAddWithoutValidation("SubscriptionKey", Subsription);
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User", Login);
                }
            }
            return client;
        }

        private void AddError(Exception ex)
        {
            LastErrorMsg += ex.Message + "\r\n";
            if (ex.InnerException != null)
                LastErrorMsg += ex.InnerException.Message + "\r\n";
        }

        private static string ReadString(string body)
        {
            return body.StartsWith("\"") ? JsonConvert.DeserializeObject<string>(body) : body;
        }

        /// <summary>
        /// Token of the local server: the engine host's token API, or K2_ServerAPI's through
        /// K2Token as the service asks it. Empty when none is had (LastErrorMsg tells why).
        /// </summary>
        protected string oldGetLocalToken()
        {
            LastErrorMsg = string.Empty;
            string token = string.Empty;
            if (localESP == null)
            {
                if (localAPI == null || !K2Token.Refresh(new K2WebService() { baseurl = localAPI.ToString() }, out token, null))
                    LastErrorMsg += (localAPI != null ? localAPI.ToString() : "") + "api/Tokens/token gave no token!\r\n";
                return token;
            }
            try
            {
                HttpResponseMessage response = NewClient(localESP, null, null, null).PostAsync("api/K2ServerRemote/Token/get", new StringContent(JsonConvert.SerializeObject(IsM4GO() ? "M4GO" : "MagoWeb"), Encoding.UTF8, "application/json")).Result;
                if (response.IsSuccessStatusCode)
                    return ReadString(response.Content.ReadAsStringAsync().Result);
                LastErrorMsg += localESP.ToString() + "api/K2ServerRemote/Token/get not completed with status: " + response.StatusCode.ToString() + "!\r\n";
            }
            catch (Exception ex)
            {
                AddError(ex);
            }
            return token;
        }

        /// <summary>
        /// API servers of the given name: the engine host's list, or the one K2_ServerAPI gives
        /// (encrypted with Token, decrypted by K2Token).
        /// </summary>
        protected IEnumerable<K2AppServer> GetRemoteAPIServers(string ServerName, string Token, string AuthorizationToken, string Subsription, string Login)
        {
            if (localESP == null)
            {
                K2AppServer srv = localAPI != null ? K2Token.GetRemoteAPIServer(new K2WebService() { baseurl = localAPI.ToString() }, ServerName, Token, null) : null;
                return srv != null ? new K2AppServer[] { srv } : null;
            }
            try
            {
                HttpResponseMessage response = NewClient(localESP, AuthorizationToken, Subsription, Login).PostAsync("api/K2Server/APIs/get", new StringContent(JsonConvert.SerializeObject(ServerName), Encoding.UTF8, "application/json")).Result;
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<IEnumerable<K2AppServer>>(response.Content.ReadAsStringAsync().Result);
                LastErrorMsg += localESP.ToString() + "api/K2Server/APIs/get not completed with status: " + response.StatusCode.ToString() + "!\r\n";
            }
            catch (Exception ex)
            {
                AddError(ex);
            }
            return null;
        }

        /// <summary>
        /// Sends the configuration to the remote API server's verifyconfiguration with a token of
        /// that server and returns its decrypted answer (attributes Verified, Expiry, Disabled);
        /// null when the server cannot be reached or answers nothing (offline).
        /// </summary>
        protected async Task<XElement> VerifyConfiguration(XmlDocument Data, K2WebService RemoteAPI)
        {
            try
            {
                HttpClient client = NewClient(RemoteAPI.Url(), null, null, null);
                client.Timeout = RemoteAPI.Timeout(10);
                string token;
                if (!K2Token.Refresh(RemoteAPI, out token, null))
                {
                    LastErrorMsg += client.BaseAddress.ToString() + "api/Tokens/token gave no token!\r\n";
                    return null;
                }
                string request = K2Crypt.EncryptString(Data.DocumentElement.OuterXml, token.Replace("-", ""));
                HttpResponseMessage response = await client.PostAsync("api/RemoteConfig/verifyconfiguration?Token=" + HttpUtility.UrlEncode(token) + "&Service=" + HttpUtility.UrlEncode(GetType().Name),
                    new StringContent("\"" + HttpUtility.UrlEncode(request) + "\"", Encoding.UTF8, "application/json")).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                {
                    string result = HttpUtility.UrlDecode(ReadString(await response.Content.ReadAsStringAsync().ConfigureAwait(false)));
                    if (!string.IsNullOrWhiteSpace(result))
                        return K2Crypt.DecryptElement(XElement.Parse(result), token.Replace("-", ""));
                }
                else
                    LastErrorMsg += client.BaseAddress.ToString() + "api/RemoteConfig/verifyconfiguration not completed with status: " + response.StatusCode.ToString() + "!\r\n";
            }
            catch (Exception ex)
            {
                AddError(ex);
            }
            return null;
        }
    }
}
