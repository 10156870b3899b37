using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace K2Data
{
    /// <summary>
    /// Token and API server of a name, asked of the K2 server (K2_ServerAPI): GET api/Tokens/token
    /// gives the caller's token; GET api/Tokens/apiserver?Name=..&amp;Token=.. the API server of that
    /// name as JSON, its values encrypted with the token.
    /// </summary>
    public static class K2Token
    {
        /// <summary>
        /// Gets the caller's token from Server; false when none is given.
        /// </summary>
        public static bool Refresh(K2WebService Server, out string Token, K2ServiceLog? Log)
        {
            Token = Get(Server, "api/Tokens/token", "Refresh", Log).Trim().Trim('"');
            return !string.IsNullOrWhiteSpace(Token);
        }

        /// <summary>
        /// Gets the API server of a name, decrypted with the token; null when there is none.
        /// </summary>
        public static K2AppServer? GetRemoteAPIServer(K2WebService Server, string Name, string Token, K2ServiceLog? Log)
        {
            if (Server == null || string.IsNullOrWhiteSpace(Name) || string.IsNullOrWhiteSpace(Token)) return null;
            string strResult = Get(Server, "api/Tokens/apiserver?Name=" + Uri.EscapeDataString(Name) + "&Token=" + Uri.EscapeDataString(Token), "GetRemoteAPIServer", Log);
            try
            {
                K2AppServer? oServer = string.IsNullOrWhiteSpace(strResult) ? null : JsonConvert.DeserializeObject<K2AppServer>(strResult);
                if (oServer != null) K2AppServer.Decrypt(oServer, Token);
                return oServer;
            }
            catch (Exception exc)
            {
                K2ServiceLog.LogException(Log, null, "K2Token", "GetRemoteAPIServer", exc);
            }
            return null;
        }

        private static string Get(K2WebService Server, string Route, string MethodName, K2ServiceLog? Log)
        {
            if (Server == null || Server.Url() == null) return string.Empty;
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.BaseAddress = Server.Url();
                httpClient.Timeout = Server.Timeout(5);
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                try
                {
                    HttpResponseMessage oResponse = httpClient.GetAsync(Route).ConfigureAwait(false).GetAwaiter().GetResult();
                    if (oResponse.IsSuccessStatusCode) return oResponse.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                    K2ServiceLog.LogAPINotCompleted(Log, null, "K2Token", MethodName, oResponse, httpClient.BaseAddress.ToString() + Route);
                }
                catch (Exception exc)
                {
                    K2ServiceLog.LogException(Log, null, "K2Token", MethodName, exc);
                }
            }
            return string.Empty;
        }
    }
}
