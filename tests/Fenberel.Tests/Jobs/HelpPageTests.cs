/*
 * Checks the generated API help pages through the started program. The index groups the APIs under
 * one heading per controller and links each to a friendly id built from its method, path and
 * parameter names. The detail page shows one API with its parameters, and an unknown id falls back
 * to a not-found page.
 */
using Xunit;

namespace Fenberel.Tests.Jobs
{
    [Collection("Programa")]
    public class HelpPageTests
    {
        private readonly Programa programa;

        public HelpPageTests(Programa programa)
        {
            this.programa = programa;
        }

        [Fact]
        public void HelpListsTheApisByControllerWithTheirFriendlyIds()
        {
            string pagina = this.programa.Get("Help");
            Assert.Contains("<h2>Test</h2>", pagina);
            // Example of the friendly id: "GET api/Test?IdPersona={IdPersona}" becomes
            // GET-api-Test_IdPersona, with dashes for separators and an underscore before the
            // parameter names.
            Assert.Contains("<a href=\"/Help/Api/GET-api-Test_IdPersona\">GET api/Test?IdPersona={IdPersona}</a>", pagina);
        }

        [Fact]
        public void HelpApiShowsTheMethodPathAndParametersOfThatApi()
        {
            string pagina = this.programa.Get("Help/Api/GET-api-Test_IdPersona");
            Assert.Contains("<h1>GET api/Test?IdPersona={IdPersona}</h1>", pagina);
            // Each parameter row lists its name, its type and where its value is bound from.
            Assert.Contains("<tr><td>IdPersona</td><td>String</td><td>FromUri</td></tr>", pagina);
        }

        [Fact]
        public void HelpApiOfAnUnknownIdShowsTheNotFoundPage()
        {
            string pagina = this.programa.Get("Help/Api/GET-api-NoExiste");
            Assert.Contains("<h1>Not found</h1>", pagina);
            // The not-found page must not render a parameters section.
            Assert.DoesNotContain("<h2>Parameters</h2>", pagina);
        }
    }
}
