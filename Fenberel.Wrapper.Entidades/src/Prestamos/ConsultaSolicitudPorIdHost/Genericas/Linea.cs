/*
 * A line of a solicitud. Unlike the ConsultaPorIdHost Linea, every code here is a string, so a
 * CodSubsistema of "007" keeps its leading zeros. The catalog id, commercial id and description
 * sit on the line itself rather than in a DatosOferta. The two dates are unparsed strings, and
 * Atributos, Roles and Domicilios use this namespace's types.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas
{
    public class Linea
    {
        public string IdLinea { get; set; }
        public string CodSubsistema { get; set; }
        public string CodProducto { get; set; }
        public string CodSubproducto { get; set; }
        public string CodModificador { get; set; }
        public string IdCatalogo { get; set; }
        public string IdComercial { get; set; }
        public string Descripcion { get; set; }
        public string Estado { get; set; }
        public string ProductName { get; set; }
        public string Fecha_Alta { get; set; }
        public string Fecha_ultimo_estado { get; set; }
        public List<Atributo> Atributos { get; set; }
        public List<Role> Roles { get; set; }
        public List<Domicilio> Domicilios { get; set; }

    }
}
