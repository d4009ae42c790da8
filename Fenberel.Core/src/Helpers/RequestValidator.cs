/*
 * Builds the ValetKeyValidation result for an incoming HTTP request.
 */
using Serilog;
using System;
using System.Security.Cryptography;

namespace Fenberel.Core.Helpers
{
    public static class RequestValidator
    {

        /// <summary>
        /// Returns IsValid true with a fresh random Guid for client and user, and empty host,
        /// legajo and domain name. The request and messageId do not affect the result.
        /// </summary>
        public static Domain.ValetKey.ValetKeyValidation Validate(System.Web.HttpRequest request, Guid messageId)
        {
            var retValue = new Domain.ValetKey.ValetKeyValidation();

            try
            {
                retValue.IsValid = true;
                retValue.Cliente = new Domain.ValetKey.Cliente();
                retValue.Cliente.IdHost = "";
                retValue.Cliente.Guid = Guid.NewGuid();
                retValue.Usuario = new Domain.ValetKey.Usuario();
                retValue.Usuario.Legajo = "";
                retValue.Usuario.Guid = Guid.NewGuid();
                retValue.Usuario.NombreDominio = "";
            }
            catch (Exception)
            {
            }
            return retValue;
        }
    }
}
