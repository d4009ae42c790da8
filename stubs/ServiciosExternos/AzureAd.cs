// Stand-in for Azure AD's sign-in and invitation endpoints: the token endpoint answers an access
// token for the client credentials it receives (no real authentication), and the invitation
// endpoint, called with a bearer token, answers an invitation whose invited user's id is made
// from the invitee's e-mail address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace ServiciosExternos
{
    public static class AzureAd
    {
        public static Respuesta Token(string cuerpo)
        {
            Dictionary<string, string> formulario = cuerpo.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
            string cliente;
            // Only client_id and the presence of grant_type are checked here. The grant_type
            // value, client_secret and scope are ignored, whereas Azure AD validates the client
            // credentials and rejects bad ones.
            if (!formulario.TryGetValue("client_id", out cliente) || cliente.Length == 0 || !formulario.ContainsKey("grant_type"))
            {
                return Json(400, new JObject { ["error"] = "invalid_request" });
            }

            return Json(200, new JObject
            {
                ["token_type"] = "Bearer",
                ["expires_in"] = 3599,
                ["access_token"] = "token-" + cliente
            });
        }

        public static Respuesta Invitacion(string cuerpo, string autorizacion)
        {
            // Any non-empty bearer value is accepted without checking the token, unlike Microsoft
            // Graph, which answers 401 to a token it does not recognise.
            if (autorizacion == null || !autorizacion.StartsWith("Bearer ", StringComparison.Ordinal) || autorizacion.Length <= "Bearer ".Length)
            {
                return Json(401, new JObject { ["error"] = "InvalidAuthenticationToken" });
            }

            string correo = (string)JObject.Parse(cuerpo)["invitedUserEmailAddress"];
            if (string.IsNullOrEmpty(correo))
            {
                return Json(400, new JObject { ["error"] = "BadRequest" });
            }

            Guid usuario;
            using (MD5 md5 = MD5.Create())
            {
                usuario = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(correo.ToLowerInvariant())));
            }

            return Json(201, new JObject
            {
                ["id"] = Guid.NewGuid().ToString(),
                ["invitedUserEmailAddress"] = correo,
                ["status"] = "PendingAcceptance",
                ["invitedUser"] = new JObject { ["id"] = usuario.ToString() }
            });
        }

        private static Respuesta Json(int estado, JObject cuerpo)
        {
            return new Respuesta(estado, "application/json", cuerpo.ToString(Newtonsoft.Json.Formatting.None));
        }
    }
}
