/*
 * Configures OWIN bearer-token authentication against Active Directory Federation Services,
 * reading the metadata endpoint, audience and issuer from appSettings.
 */
using Microsoft.IdentityModel.Logging;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security.ActiveDirectory;
using Owin;

namespace Fenberel.Wrapper.API
{
    public partial class Startup
    {
        public void ConfigureAuth(IAppBuilder app)
        {
            // Lets IdentityModel include personally identifiable details in its log and exception
            // messages.
            IdentityModelEventSource.ShowPII = true;

            // Tokens must match the audience in ida:Audience and the issuer in Issuer; signing
            // data comes from the metadata endpoint.
            app.UseActiveDirectoryFederationServicesBearerAuthentication(
                new ActiveDirectoryFederationServicesBearerAuthenticationOptions
                {
                    MetadataEndpoint = System.Configuration.ConfigurationManager.AppSettings["ida:AdfsMetadataEndpoint"],
                    TokenValidationParameters = new TokenValidationParameters
                    {
                        ValidAudience = System.Configuration.ConfigurationManager.AppSettings["ida:Audience"],
                        ValidIssuer = System.Configuration.ConfigurationManager.AppSettings["Issuer"]
                    }
                });
        }
    }
}
