/*
 * Holds the shapes used around token calls: a generic Result, the error payload with its meta and
 * error list, the token returned with host and expiry, and the refresh request body. Lowercase,
 * underscored property names match the JSON keys by name.
 */
using Newtonsoft.Json;

namespace Fenberel.Core.Domain.POM
{
    public class Result
    {
        public bool Error { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Arguments come as error, message, code, which differs from the order of the properties.
        /// </summary>
        public Result(bool error, string message, string code)
        {
            this.Error = error;
            this.Message = message;
            this.Code = code;
        }
    }

    public class TokenError
    {
        public Meta meta { get; set; }
        public Error[] errors { get; set; }
    }

    public class Meta
    {
        public string method { get; set; }
        public string operation { get; set; }
    }

    public class Error
    {
        public string code { get; set; }
        public string detail { get; set; }
    }

    public class TokenPOM
    {
        public string id_host { get; set; }
        public string access_token { get; set; }
        public string id_pom { get; set; }
        public int expires_in { get; set; }
    }

    public class TokenRefreshBody
    {
        public string client_id { get; set; }
        public string refresh_token { get; set; }
        /// <summary>
        /// Defaults to "refresh_token", so callers only need to set client_id and refresh_token.
        /// </summary>
        public string grant_type { get; set; } = "refresh_token";
    }
}
