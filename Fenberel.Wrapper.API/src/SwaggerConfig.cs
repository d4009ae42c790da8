/*
 * Turns on Swagger document generation as version v1, plus the Swagger UI, for the global Web API
 * configuration.
 */
using System.Reflection;
using System.Web.Http;
using Swashbuckle.Application;
using WebActivatorEx;

namespace Fenberel.Wrapper.API
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                    {
                        c.SingleApiVersion("v1", "Fenberel.Wrapper.API");
                        // Schema ids use full type names, so same-named types from different
                        // namespaces do not collide.
                        c.UseFullTypeNameInSchemaIds();
                    })
                .EnableSwaggerUi(c => { });
        }
    }
}
