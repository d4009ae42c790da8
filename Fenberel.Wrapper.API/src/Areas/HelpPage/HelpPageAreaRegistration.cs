/*
 * Registers the help page MVC area. It maps Help/{action}/{apiId} to the Help controller, with
 * Index as the default action and apiId optional, and then applies the help-page settings.
 */
using System.Web.Http;
using System.Web.Mvc;
using Fenberel.Wrapper.API.Areas.HelpPage;

namespace Fenberel.Wrapper.API.Areas.HelpPage
{
    public class HelpPageAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get
            {
                return "HelpPage";
            }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            context.MapRoute(
                "HelpPage_Default",
                "Help/{action}/{apiId}",
                new { controller = "Help", action = "Index", apiId = UrlParameter.Optional });

            // The settings go onto the process-wide Web API configuration, not onto the MVC area
            // context used above.
            HelpPageConfig.Register(GlobalConfiguration.Configuration);
        }
    }
}
