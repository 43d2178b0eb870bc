/*
 * Gets and renews OpenID Connect tokens for one server, keeping the current refresh and access
 * tokens in fields that callers read and seed through GetTokens and SetTokens. RefreshTokens
 * builds an HttpClient with an optional proxy and finds the authorization URL once. It then tries
 * a refresh-token grant and, if that fails and login is allowed, shows AuthForm and exchanges the
 * returned code. Both grants post through PostRefresh. PostRefresh replaces the stored tokens only
 * when the response succeeds and parses. Failures are logged and returned as false rather than
 * thrown.
 */
namespace OAuth
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Windows.Forms;

    public class OAuthenticator
    {
        private ILog _log;
        private string _product;
        private string _server;
        private string _clientId;
        private string _proxyServer;
        private string _authUrl;
        /// <summary>
        /// Empty until SetTokens or a successful PostRefresh. An empty refresh token is still sent
        /// as is in the refresh grant.
        /// </summary>
        private string _refreshToken = "";
        private string _accessToken = "";

        public OAuthenticator(string product, string server, string clientId, ILog logger = null)
        {
            // A null logger is replaced, so _log is never null.
            _log = logger != null ? logger : new EmptyLog();
            _log.Info($"OAuthenticator(): server={server}, clientId={clientId}");
            _product = product;
            _server = server;
            _clientId = clientId;
            // ServicePointManager is process-wide, so this sets TLS 1.2 for every connection that
            // relies on it, not only this instance's.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public void SetProxy(string proxyServer)
        {
            // Read on each RefreshTokens call. A null or empty value turns off proxy use entirely,
            // including any system proxy.
            _proxyServer = proxyServer;
        }

        public void GetTokens(out string refreshToken, out string accessToken)
        {
            refreshToken = _refreshToken;
            accessToken = _accessToken;
        }

        public void SetTokens(string refreshToken, string accessToken)
        {
            _refreshToken = refreshToken;
            _accessToken = accessToken;
        }

        /// <summary>
        /// Returns true when either grant stored new tokens. canceled is true only when the login
        /// dialog closed without OK. For example, with loginIfNeeded false and a rejected refresh
        /// token, the method returns false and canceled stays false. An ownerWindow of 0 means the
        /// dialog has no owner.
        /// </summary>
        public bool RefreshTokens(bool loginIfNeeded, long ownerWindow, int width, int height, out bool canceled, bool winForms = false)
        {
            canceled = false;
            try
            {
                _log.Info($"RefreshTokens(): loginIfNeeded={loginIfNeeded}, ownerWindow={ownerWindow}, width={width}, height={height}");
                var handler = new HttpClientHandler();
                if (!string.IsNullOrEmpty(_proxyServer))
                {
                    handler.Proxy = new WebProxy(_proxyServer);
                    _log.Info($"RefreshTokens(): configuring proxy, proxyServer={_proxyServer}");
                }
                else
                {
                    handler.UseProxy = false;
                }
                // Disposing the client also disposes the handler it was given.
                using (var client = new HttpClient(handler))
                {
                    if (string.IsNullOrEmpty(_authUrl))
                    {
                        // Found once per instance and reused. If finding it throws, _authUrl stays
                        // empty and the next call tries again.
                        _authUrl = GetAuthUrl(client);
                    }

                    // The silent refresh runs first, so the login dialog appears only when the
                    // refresh token is missing or rejected.
                    bool result = RefreshTokensUsingRefreshToken(client);
                    if (!result && loginIfNeeded)
                    {
                        result = RefreshTokensUsingAuthCode(client, ownerWindow, width, height, out canceled, winForms);
                    }
                    return result;
                }
            }
            catch (Exception ex)
            {
                // Any exception is caught and logged here, including network errors, discovery
                // errors and exceptions wrapped by the blocking .Result calls. The method then
                // returns false.
                _log.Error($"RefreshTokens(): Exception occured, message={ex.Message}");
            }
            return false;
        }

        private string GetAuthUrl(HttpClient client)
        {
            _log.Info("GetAuthUrl()");
            var response = client.GetAsync($"{_server}/auth/oidc/authorise").Result;
            response.EnsureSuccessStatusCode();
            dynamic json = JsonConvert.DeserializeObject<object>(response.Content.ReadAsStringAsync().Result);
            object authServerUrl = json.Value<string>("auth-server-url");
            object realm = json.Value<string>("realm");
            // For example, an auth-server-url of "X" and a realm of "R" give "X/realms/R". The
            // token and auth endpoints are built under this URL.
            string authUrl = $"{authServerUrl}/realms/{realm}";
            _log.Info($"GetAuthServerUrl(): authUrl={authUrl}");
            return authUrl;
        }

        private bool RefreshTokensUsingRefreshToken(HttpClient client)
        {
            _log.Info("RefreshTokensUsingRefreshToken()");
            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("client_id", _clientId),
                new KeyValuePair<string, string>("grant_type", "refresh_token"),
                new KeyValuePair<string, string>("refresh_token", _refreshToken)
            };
            return PostRefresh(client, values);
        }

        private bool RefreshTokensUsingAuthCode(HttpClient client, long ownerWindow, int width, int height, out bool canceled, bool winForms = false)
        {
            _log.Info($"RefreshTokensUsingAuthCode(): ownerWindow={ownerWindow}, width={width}, height={height}");
            var values = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("client_id", _clientId),
                new KeyValuePair<string, string>("grant_type", "authorization_code"),
                new KeyValuePair<string, string>("redirect_uri", "urn:ietf:wg:oauth:2.0:oob")
            };
            // ShowDialog blocks until the form closes. IntPtr.Zero makes AuthForm center on the
            // screen.
            var authForm = new AuthForm(_product, _server, _authUrl, _clientId, new IntPtr(ownerWindow), width, height);
            if (authForm.ShowDialog() == DialogResult.OK)
            {
                _log.Info("RefreshTokensUsingAuthCode(): got authorization code (WinForms)");
                values.Add(new KeyValuePair<string, string>("code", authForm.AuthorizationCode));
                canceled = false;
                return PostRefresh(client, values);
            }
            else
            {
                // Any result other than OK counts as a cancel, including closing the window.
                canceled = true;
            }
            return false;
        }

        /// <summary>
        /// Posts the grant as form data to the token endpoint. A status outside the 2xx range
        /// throws in EnsureSuccessStatusCode and is turned into false. Both stored tokens are
        /// overwritten together on success and left unchanged on failure.
        /// </summary>
        private bool PostRefresh(HttpClient client, List<KeyValuePair<string, string>> keyValues)
        {
            try
            {
                _log.Info("PostRefresh()");
                var content = new FormUrlEncodedContent(keyValues);
                var response = client.PostAsync($"{_authUrl}/protocol/openid-connect/token", content).Result;
                response.EnsureSuccessStatusCode();
                var json = response.Content.ReadAsStringAsync().Result;
                try
                {
                    dynamic payload = JsonConvert.DeserializeObject(json);
                    _refreshToken = payload.refresh_token;
                    _accessToken = payload.access_token;
                    return true;
                }
                catch (JsonReaderException ex)
                {
                    // Only malformed JSON is caught here. Other errors go to the outer catch, and
                    // both catches log at Info level.
                    _log.Info($"PostRefresh(): coudn't parse json, message={ex.Message}");
                }
            }
            catch (Exception ex)
            {
                _log.Info($"PostRefresh(): Exception occured, message={ex.Message}");
            }
            return false;
        }
    }
}
