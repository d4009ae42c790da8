/*
 * On application start, registers MVC areas, then the Web API configuration, then global MVC
 * filters and then MVC routes, in that order.
 */
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Fenberel.Core.Helpers;

namespace Fenberel.Wrapper.API
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);
        }
    }
}
