/*
 * Web API setup that maps attribute routes first and then the conventional api/{controller}/{id}
 * route.
 */
using System.Web.Http;

namespace Fenberel.Wrapper.API
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Error responses carry full exception details for every client, not only for local
            // ones.
            config.IncludeErrorDetailPolicy = System.Web.Http.IncludeErrorDetailPolicy.Always;
            // Rutas de API web
            config.MapHttpAttributeRoutes();

            config.Routes.MapHttpRoute(
                 name: "DefaultApi",
                 routeTemplate: "api/{controller}/{id}",
                 defaults: new { id = RouteParameter.Optional }
             );
        }
    }
}
