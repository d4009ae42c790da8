/*
 * Checks a valet key against the current HTTP request. It reads the caller's Dataverse user id
 * from the MSCRMCallerID header, then runs ordered checks: configured thumbprint, key user, caller
 * match, signature, expiry and allowed path. The first failure turns the result into false. Every
 * outcome is logged with the message id and path. It reads HttpContext.Current, so it must run on
 * a request thread.
 */
using System;
using System.Linq;
using Fenberel.Core.Domain.ValetKey;
using System.Collections.Specialized;

namespace Fenberel.Core.Helpers
{
    public abstract class ValetKeyMessageInspector
    {
        /// <summary>
        /// Header names are compared case-insensitively, and the first non-null value wins. A
        /// missing header leaves an empty string, whose Guid.Parse throws. That case and any other
        /// failure, including null headers, end in Guid.Empty.
        /// </summary>
        public static Guid ObtenerIdUsuarioCRM(NameValueCollection headers)
        {
            var idUsuarioCRM = Guid.Empty;
            try
            {
                var idUsuarioCrmTemporal = string.Empty;
                for (int i = 0; i < headers.Count; i++)
                {
                    if (headers.AllKeys[i].ToLower() == "MSCRMCallerID".ToLower())
                    {
                        if (headers[i] != null)
                        {
                            idUsuarioCrmTemporal = headers[i].ToString();
                            break;
                        }
                    }
                }
                idUsuarioCRM = Guid.Parse(idUsuarioCrmTemporal);
            }
            catch (Exception)
            {
            }
            return idUsuarioCRM;
        }

        public static bool ValidateValetKey(ValetKey pValetKey, byte[] token, byte[] signature, string pathMethod, Guid messageId, Serilog.ILogger Logueo)
        {
            var ValetKeyAprobada = true;
            try
            {
                // Keeps only the part from the first "/api/", so "/svc/api/clientes/obtener"
                // becomes "/api/clientes/obtener"; a path without it is compared whole.
                if (pathMethod.IndexOf("/api/") != -1)
                {
                    pathMethod = pathMethod.Substring(pathMethod.IndexOf("/api/"), pathMethod.Length - pathMethod.IndexOf("/api/"));
                }
                var idUsuarioCRM = ValetKeyMessageInspector.ObtenerIdUsuarioCRM(System.Web.HttpContext.Current.Request.Headers);

                // The BFF_Thumbprint setting is read before the key checks, so a failing lookup is
                // also reported as a rejection.
                var entityValetKeyThumbprint = Configuracion.Obtener<string>("BFF_Thumbprint");
                if (pValetKey == null)
                {
                    throw new Exception("Ocurrió un error al obtener Valet Key: ValetKey es nulo");
                }
                if (string.IsNullOrEmpty(entityValetKeyThumbprint))
                {
                    throw new Exception("No se encontró el thumbprint");
                }
                if (pValetKey == null)
                {
                    throw new Exception("Error en Valet Key: Valet Key es nulo");
                }
                if (pValetKey.Usuario == null || pValetKey.Usuario.Guid == Guid.Empty)
                {
                    throw new Exception("Error en Valet Key: Usuario es nulo");
                }
                if (idUsuarioCRM == Guid.Empty)
                {
                    throw new Exception("El request no posee usuario");
                }
                // The key's user must equal the caller id from the header exactly; an empty caller
                // id was already rejected just above.
                if (!pValetKey.Usuario.Guid.Equals(idUsuarioCRM))
                {
                    throw new Exception("Request no autorizado: Usuario no coincidente.");
                }
                // The signature is verified over the raw token bytes using the configured
                // thumbprint.
                if (!CriptographyUtils.VerifyData(token, signature, entityValetKeyThumbprint))
                {
                    throw new Exception("Request no autorizado: Token inválido.");
                }
                // TTL is compared with UTC now, so a key stored in local time would have its
                // expiry shifted by the zone offset.
                if (pValetKey.TTL < DateTime.UtcNow)
                {
                    throw new Exception("Request no autorizado: Token expirado.");
                }
                // Exact, case-sensitive match of the trimmed path against the allowed list; a null
                // list throws and counts as a rejection.
                if (!pValetKey.MetodosHabilitados.Contains(pathMethod))
                {
                    throw new Exception("Request no autorizado: Método no autorizado.");
                }
            }
            catch (Exception ex)
            {
                // Every thrown message is logged and the result set to false, whatever its source;
                // nothing propagates to the caller.
                Logueo.Information(" MessageId: " + messageId + " - pathMethod: " + pathMethod + " ERROR: " + ex.Message);
                ValetKeyAprobada = false;
            }
            Logueo.Information(" MessageId: " + messageId + "-pathMethod: " + pathMethod + "Devuelve: " + ValetKeyAprobada);
            return ValetKeyAprobada;
        }
    }
}
