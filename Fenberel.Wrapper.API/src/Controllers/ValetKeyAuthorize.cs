/*
 * Wraps the valet-key request validator for an HTTP context.
 */
using Fenberel.Core.Domain.ValetKey;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using System.Web.Http.Controllers;

namespace Fenberel.Wrapper.API.Controllers
{
    public class ValetKeyAuthorize
    {
        /// <summary>
        /// Returns the validator's result for the request and message id. Exceptions are rethrown
        /// unchanged, so callers see the validator's own error and stack.
        /// </summary>
        public ValetKeyValidation validateValetKey(HttpContext actionContext, Guid messageId)
        {
            ValetKeyValidation vk = new ValetKeyValidation();
            try
            {
                vk = RequestValidator.Validate(actionContext.Request, messageId);
            }
            catch (Exception)
            {
                throw;
            }

            return vk;
        }
    }
}
