/*
 * Checks the token parser and the refresh-token exchange. Jwt builds unsigned tokens from a
 * payload, which Token reads for expiry, user id and name. SignInServer answers on a local port
 * and records each request path and the posted form, so a test can check the discovery request and
 * the token exchange that OAuthenticator makes, and that a refused exchange leaves the old tokens
 * in place.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using OAuth;
using Xunit;

namespace Tests.OAuth
{
    public class OAuthTests
    {
        private static string Jwt(string payload)
        {
            // Base64url without padding, as JWT segments are encoded: + and / replaced, trailing =
            // stripped.
            string Enc(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // alg none with an empty third segment gives a token that carries no signature.
            return Enc("{\"alg\":\"none\",\"typ\":\"JWT\"}") + "." + Enc(payload) + ".";
        }

        [Fact]
        public void TokenReadsExpiryUserIdAndName()
        {
            // exp 4102444800 seconds since the Unix epoch is 2100-01-01 UTC, far enough ahead not
            // to be expired.
            var token = Token.FromString(Jwt("{\"exp\":4102444800,\"https://claims.ecm.objective.com/uid\":\"u42\",\"https://claims.ecm.objective.com/un\":\"Ann Smith\"}"));

            Assert.Equal(new DateTime(2100, 1, 1, 0, 0, 0, DateTimeKind.Utc), token.GetExpirationTime());
            Assert.False(token.IsExpired());
            Assert.Equal("u42", token.GetUserId());
            Assert.Equal("Ann Smith", token.GetUser());

            // A token with only a past exp is expired, and its missing user name reads as an empty
            // string.
            var bare = new Token(Jwt("{\"exp\":946684800}"));
            Assert.True(bare.IsExpired());
            Assert.Equal("", bare.GetUser());
        }

        /// <summary>The sign-in server's stand-in: discovery names the realm, the token end point answers with tokenStatus.</summary>
        private sealed class SignInServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// Paths and Posted are written on the listener's task and read by the test after the
            /// calls return.
            /// </summary>
            public readonly StringBuilder Paths = new StringBuilder();
            public string Posted;
            public readonly string Url;

            public SignInServer(HttpStatusCode tokenStatus)
            {
                Url = $"http://127.0.0.1:{Tests.Ecm.EcmTestServer.FreePort()}";
                _listener.Prefixes.Add(Url + "/");
                _listener.Start();
                Task.Run(() =>
                {
                    while (_listener.IsListening)
                    {
                        var context = _listener.GetContext();
                        Paths.Append(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + ";");
                        // Every GET gets the discovery body naming the auth URL and the realm
                        // redact.
                        var body = "{\"auth-server-url\":\"" + Url + "/auth\",\"realm\":\"redact\"}";
                        if (context.Request.HttpMethod == "POST")
                        {
                            Posted = new StreamReader(context.Request.InputStream).ReadToEnd();
                            // Only the token exchange answers with the status under test.
                            context.Response.StatusCode = (int)tokenStatus;
                            body = "{\"refresh_token\":\"refresh-2\",\"access_token\":\"access-2\"}";
                        }
                        var bytes = Encoding.UTF8.GetBytes(body);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });
            }

            public void Dispose() => _listener.Close();
        }

        [Theory]
        [InlineData(HttpStatusCode.OK, "refresh-2", "access-2")]
        [InlineData(HttpStatusCode.BadRequest, "refresh-1", "access-1")]
        public void RefreshTokensDiscoversTheRealmAndExchangesTheRefreshToken(HttpStatusCode status, string refresh, string access)
        {
            using (var server = new SignInServer(status))
            {
                var auth = new OAuthenticator("Redact", server.Url, "redact-client");
                // The starting tokens, which a refused exchange must leave unchanged.
                auth.SetTokens("refresh-1", "access-1");

                // RefreshTokens returns true when the exchange is answered with OK and false when
                // it is refused.
                Assert.Equal(status == HttpStatusCode.OK, auth.RefreshTokens(false, 0, 600, 800, out var canceled));

                Assert.False(canceled);
                auth.GetTokens(out var gotRefresh, out var gotAccess);
                Assert.Equal(refresh, gotRefresh);
                Assert.Equal(access, gotAccess);
                // The realm from discovery is built into the token path: the auth-server-url
                // followed by /realms/redact/protocol/openid-connect/token.
                Assert.Equal("GET /auth/oidc/authorise;POST /auth/realms/redact/protocol/openid-connect/token;", server.Paths.ToString());
                // The form posts the client id, the grant type and the refresh token set at the
                // start.
                Assert.Equal("client_id=redact-client&grant_type=refresh_token&refresh_token=refresh-1", server.Posted);
            }
        }
    }
}
