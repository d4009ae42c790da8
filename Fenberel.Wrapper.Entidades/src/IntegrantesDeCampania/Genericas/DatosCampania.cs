/*
 * Groups a DatosEjecutivo with a list of DatosIntegranteDeCampania, both created by the
 * DatosCampania constructor so they start non-null. DatosEjecutivo's parameterless constructor
 * leaves both fields null, while the puesto constructor sets nombre_usuario_principal to an empty
 * string. DatosIntegranteDeCampania has only a two-argument constructor, so host_id and
 * codigo_tratamiento must be given at creation; id and nombre_completo stay null until set.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class DatosCampania
    {
        public DatosCampania()
        {
            ejecutivo = new DatosEjecutivo();
            integrantes = new List<DatosIntegranteDeCampania>();
        }
        public DatosEjecutivo ejecutivo { get; set; }
        public List<DatosIntegranteDeCampania> integrantes { get; set; }
    }
    public class DatosEjecutivo
    {
        public DatosEjecutivo() { }
        public DatosEjecutivo(string puesto)
        {
            this.puesto = puesto;
            nombre_usuario_principal = "";
        }
        public string puesto { get; set; }
        public string nombre_usuario_principal { get; set; }
    }

    public class DatosIntegranteDeCampania
    {
        public string id { get; set; }
        public string nombre_completo { get; set; }
        public string host_id { get; set; }
        public string codigo_tratamiento { get; set; }
        public DatosIntegranteDeCampania(string host_id, string codigo_tratamiento)
        {
            this.host_id = host_id;
            this.codigo_tratamiento = codigo_tratamiento;
        }
    }
}
