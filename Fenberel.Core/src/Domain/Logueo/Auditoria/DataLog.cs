/*
 * Pairs a log header stamped at creation with a payload chosen by person type, and renders both as
 * indented JSON.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    [Serializable]
    public class DataLog
    {
        public LogHeader Header;
        public object Data;

        public DataLog(string tipoPersona)
        {
            this.Header = new LogHeader();

            // The match is exact and case-sensitive: "FISICA" and "JURIDICA" pick person records,
            // and any other value, "fisica" or null included, falls to BusquedaPersonas.
            switch (tipoPersona)
            {
                case "FISICA":
                    this.Data = new PersonaFisica();
                    break;
                case "JURIDICA":
                    this.Data = new PersonaJuridica();
                    break;
                default:
                    this.Data = new BusquedaPersonas();
                    break;
            }
        }

        public string getData()
        {
            // Passing through JObject lets ToString emit indented JSON.
            return JObject.Parse(JsonConvert.SerializeObject(this)).ToString();
        }
        
    }
}
