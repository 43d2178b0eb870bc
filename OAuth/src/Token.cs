/*
 * Parses a JWT string, without checking its signature, to read its expiry and two custom claims. A
 * missing claim reads as an empty string. Expiry is judged in UTC against the current time.
 */
namespace OAuth
{
    using System;
    using System.IdentityModel.Tokens.Jwt;

    public class Token
    {
        private const string UserIdClaim = "https://claims.ecm.objective.com/uid";
        private const string UserNameClaim = "https://claims.ecm.objective.com/un";
        private JwtSecurityToken _securityToken;

        public static Token FromString(string token)
        {
            return new Token(token);
        }

        public Token(string token)
        {
            var tokenHandler = new JwtSecurityTokenHandler();
            // ReadToken throws for a string that is not in token form.
            _securityToken = tokenHandler.ReadToken(token) as JwtSecurityToken;
        }

        public DateTime GetExpirationTime()
        {
            // ValidTo comes from the exp claim and is DateTime.MinValue when that claim is absent,
            // so such a token counts as expired.
            return _securityToken.ValidTo.ToUniversalTime();
        }

        public bool IsExpired()
        {
            DateTime expDate = this.GetExpirationTime();
            // A token whose expiry equals the current instant still counts as valid.
            return expDate < DateTime.UtcNow;
        }

        public string GetUser()
        {
            object outValue;
            // The payload is looked up by the full claim name. A missing claim returns "" instead
            // of throwing.
            if (!_securityToken.Payload.TryGetValue(UserNameClaim, out outValue))
            {
                return "";
            }
            return outValue.ToString();
        }

        public string GetUserId()
        {
            object outValue;
            if (!_securityToken.Payload.TryGetValue(UserIdClaim, out outValue))
            {
                return "";
            }
            return outValue.ToString();
        }
    }
}
