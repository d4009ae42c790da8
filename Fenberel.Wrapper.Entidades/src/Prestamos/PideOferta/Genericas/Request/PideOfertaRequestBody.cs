/*
 * Shapes the body of an outgoing offer request as nested plain classes. PideOfertaRequestBody
 * groups a Header carrying Canal and OrganizacionInterna data, a PersonaEvaluar that reaches the
 * person through DatosComunes.IdHost, the Producto entries asked for, and DatosRellamada.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Request
{
    public class OrganizacionInterna
    {
        public string Tipo { get; set; }
        public string ID { get; set; }
    }

    public class Header
    {
        public string Canal { get; set; }
        public OrganizacionInterna OrganizacionInterna { get; set; }
        public string PuntoVenta { get; set; }
        public string Operador { get; set; }
        public string IdProveedor { get; set; }

        public Header() { }
    }

    public class DatosComunes
    {
        public string IdHost { get; set; }
    }

    public class PersonaEvaluar
    {
        public DatosComunes DatosComunes { get; set; }
    }

    /// <summary>
    /// CodSubsistema and MarcaFuerzaOferta are value types, so an unset Producto holds 0 and false
    /// rather than null.
    /// </summary>
    public class Producto
    {
        public int CodSubsistema { get; set; }
        public string CodProducto { get; set; }
        public string CodSubproducto { get; set; }
        public string CodModificador { get; set; }
        public bool MarcaFuerzaOferta { get; set; }
    }

    public class TipoOfertasSolicitadas
    {
        public List<Producto> Productos { get; set; }
    }

    /// <summary>
    /// No class here creates its children, so each nested object must be assigned before its
    /// members are used.
    /// </summary>
    public class PideOfertaRequestBody
    {
        public Header Header { get; set; }
        public PersonaEvaluar PersonaEvaluar { get; set; }
        public TipoOfertasSolicitadas TipoOfertasSolicitadas { get; set; }
        public DatosRellamada DatosRellamada { get; set; }
    }
}
