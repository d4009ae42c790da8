/*
 * Serves the Web API help pages from GlobalConfiguration. Index lists every API description that
 * the API explorer finds, and Api looks one up by its friendly id, ignoring case. For that API it
 * gathers the media types of its request and response formatters, and from the samples kept by
 * HelpPageConfigurationExtensions it keeps only those whose media type is among them.
 */
using System;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Mvc;
using Fenberel.Wrapper.API.Areas.HelpPage.Models;

namespace Fenberel.Wrapper.API.Areas.HelpPage.Controllers
{
    /// <summary>
    /// The controller that serves the help pages of the API.
    /// </summary>
    public class HelpController : Controller
    {
        private const string ErrorViewName = "Error";

        private HttpConfiguration Configuration
        {
            get
            {
                return GlobalConfiguration.Configuration;
            }
        }

        public ActionResult Index()
        {
            return View(this.Configuration.Services.GetApiExplorer().ApiDescriptions);
        }

        /// <summary>
        /// The page of one API; an id that names no API shows the Error view.
        /// </summary>
        public ActionResult Api(string apiId)
        {
            ApiDescription apiDescription = this.Configuration.Services.GetApiExplorer().ApiDescriptions
                .FirstOrDefault(api => string.Equals(api.GetFriendlyId(), apiId, StringComparison.OrdinalIgnoreCase));
            if (apiDescription == null)
            {
                return View(ErrorViewName);
            }

            // Formatters that share a media type leave duplicates in this array; they do no harm,
            // since it is only used with Contains.
            string[] mediaTypes = apiDescription.SupportedRequestBodyFormatters
                .Concat(apiDescription.SupportedResponseFormatters)
                .SelectMany(formatter => formatter.SupportedMediaTypes)
                .Select(mediaType => mediaType.MediaType)
                .ToArray();
            return View(new HelpPageApiModel
            {
                ApiDescription = apiDescription,
                Samples = this.Configuration.GetSamples()
                    .Where(sample => mediaTypes.Contains(sample.Key))
                    .ToDictionary(sample => sample.Key, sample => sample.Value)
            });
        }
    }
}
