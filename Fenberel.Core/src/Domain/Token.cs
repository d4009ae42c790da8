/*
 * Defines the token request body, the token response with its access and refresh tokens, and an
 * enum for the kind of token operation. Snake-case property names line up with the JSON keys by
 * name.
 */
using System.Security.Cryptography.X509Certificates;

namespace Fenberel.Core.Domain
{
    public class TokenBody
    {
        public string grant_type { get; set; }

        public string client_id { get; set; }

        public string legajo { get; set; }

        public string id_host { get; set; }
    }

    public class TokenResponse
    {
        public string id_host { get; set; }
        public string id_pom { get; set; }
        public string access_token { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public int not_before_policy { get; set; }
        public string session_state { get; set; }
        public string scope { get; set; }

        public TokenResponse() { }
        /// <summary>
        /// Fills only the access token, refresh token and id_pom. The expiry fields stay 0 and the
        /// other strings stay null.
        /// </summary>
        public TokenResponse(string accesstoken, string refreshtoken, string ID_POM)
        {
            this.access_token = accesstoken;
            this.refresh_token = refreshtoken;
            this.id_pom = ID_POM;
        }
    }

    public enum TipoToken
    {
        Create,
        AccessToken,
        RefreshToken
    }
}
