/*
 * Registers Startup as the OWIN startup class, whose Configuration passes the app builder to
 * ConfigureAuth.
 */
using Microsoft.Owin;
using Owin;

[assembly: OwinStartup(typeof(Fenberel.Wrapper.API.Startup))]
namespace Fenberel.Wrapper.API
{
    public partial class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            ConfigureAuth(app);
        }
    }
}
