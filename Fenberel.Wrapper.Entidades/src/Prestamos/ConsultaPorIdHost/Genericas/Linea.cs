/*
 * A line inside an Oferta. CodSubsistema is an int that reads 0 when unset, while the product,
 * subproduct and modifier codes are typed object and hold whatever is assigned. Roles and
 * Domicilios are untyped object lists.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas
{
    public class Linea
    {
        public string IdLinea { get; set; }
        public int CodSubsistema { get; set; }
        public object CodProducto { get; set; }
        public object CodSubproducto { get; set; }
        public object CodModificador { get; set; }
        public DatosOferta DatosOferta { get; set; }
        public List<object> Roles { get; set; }
        public List<object> Domicilios { get; set; }
    }
}
