using System.Net;

namespace NORDALIN
{
    /// <summary>
    /// How to reach and sign in to the ECM server. Without an AuthType the client signs in as the
    /// Windows user.
    /// </summary>
    public class EcmParams
    {
        public EcmParams(string serverUrl)
        {
            ServerUrl = serverUrl;
        }

        public string ServerUrl { get; }
        public string Product { get; set; }
        public EcmAuthType AuthType { get; set; } = EcmAuthType.Negotiate;
        public EcmOAuthParams OAuthParams { get; set; }
        /// <summary>
        /// User name and password for Basic sign-in.
        /// </summary>
        public NetworkCredential Credentials { get; set; }
    }

    public class EcmOAuthParams
    {
        public EcmOAuthParams(string clientId)
        {
            ClientId = clientId;
        }

        public string ClientId { get; }
    }
}
