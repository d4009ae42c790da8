/*
 * Maps one environment configuration record from Dataverse onto a plain object: configuration
 * data, response text, name, type, URL and HTTP verb. The option-set type becomes its integer
 * value, and the verb's display label becomes a RestSharp Method.
 */
using Microsoft.Xrm.Sdk;
using RestSharp;

namespace Fenberel.Core.Domain
{
    public class ConfiguracionAmbiente
    {
        public string Datosdeconfiguracion { get; set; }

        public string Respuesta { get; set; }

        public string Nombre { get; set; }

        public int Tipoconfiguracion { get; set; }

        public string URL { get; set; }
        public bool esMock { get { return true; } set {; } }
        public Method Verbo { get; set; }

        public ConfiguracionAmbiente() { }

        /// <summary>
        /// Reads attributes by logical name. A missing string attribute comes back null, a missing
        /// type becomes 0 and a missing verb becomes GET.
        /// </summary>
        public ConfiguracionAmbiente(Entity ent)
        {
            this.Datosdeconfiguracion = ent.GetAttributeValue<string>("mcs_datosdeconfiguracion");
            this.Respuesta = ent.GetAttributeValue<string>("mcs_respuesta");
            this.Nombre = ent.GetAttributeValue<string>("mcs_nombre");
            this.Tipoconfiguracion = ent.Contains("mcs_tipoconfiguracion") ? ent.GetAttributeValue<OptionSetValue>("mcs_tipoconfiguracion").Value : 0;
            this.URL = ent.GetAttributeValue<string>("mcs_url");
            // Uses the formatted label rather than the option value, so the record must be
            // retrieved with its formatted values.
            this.Verbo = ent.Contains("mcs_verbo") ? ObtenerVerbo(ent.FormattedValues["mcs_verbo"].ToString()) : Method.GET;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so a label such as "Post" or any unknown text
        /// falls to GET.
        /// </summary>
        private Method ObtenerVerbo(string _verbo)
        {
            switch (_verbo)
            {
                case "GET":
                    return Method.GET;

                case "POST":
                    return Method.POST;

                case "PUT":
                    return Method.PUT;

                case "DELETE":
                    return Method.DELETE;

                case "PATCH":
                    return Method.PATCH;

                default:
                    return Method.GET;
            }
        }
    }
}
