/*
 * Smoke tests over the started program, which xunit shares through the "Programa" collection: the
 * trivial Test endpoint and the list of environment configuration records loaded from CRM.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace Fenberel.Tests.Jobs
{
    [Collection("Programa")]
    public class ArranqueTests
    {
        private readonly Programa programa;

        public ArranqueTests(Programa programa)
        {
            this.programa = programa;
        }

        [Fact]
        public void TestAnswersHolaBruno()
        {
            Assert.Equal("\"Hola Bruno\"", this.programa.Get("api/Test?IdPersona=1"));
        }

        [Fact]
        public void ObtenerConfiguracionDeAmbienteReturnsTheActiveCrmRecords()
        {
            // The body is a JSON string that itself holds serialized JSON, so it is parsed twice,
            // first to the string and then into the array.
            JArray registros = JArray.Parse((string)JToken.Parse(this.programa.Get("api/ObtenerConfiguracionDeAmbiente")));
            JObject bff = (JObject)Assert.Single(registros, r => (string)r["Nombre"] == "Services BFF");
            Assert.Equal("http://localhost/services/bff", (string)bff["URL"]);
            // Records marked inactive in CRM must not reach the list.
            Assert.DoesNotContain(registros, r => (string)r["Nombre"] == "Registro inactivo");
        }
    }
}
