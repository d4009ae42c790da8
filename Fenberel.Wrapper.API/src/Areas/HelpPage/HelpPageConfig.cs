/*
 * Holds the help-page customisations. Register is called during area registration and adds a fixed
 * text sample for the application/bson media type in place of a generated body.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Headers;
using System.Web.Http;
using Fenberel.Wrapper.API.Areas.HelpPage;

namespace Fenberel.Wrapper.API.Areas.HelpPage
{
    /// <summary>
    /// Use this class to customize the Help Page.
    /// </summary>
    public static class HelpPageConfig
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is a generated method that is likely to grow.")]
        public static void Register(HttpConfiguration config)
        {
            // Every action that shows an application/bson sample shows this fixed text.
            config.SetSampleForMediaType(
                new TextSample("Binary JSON content. See http://bsonspec.org for details."),
                new MediaTypeHeaderValue("application/bson"));
        }
    }
}
