/*
 * Offer details for a Linea: a string catalog id, IdComercial and Descripcion typed object so any
 * value or null fits, and a list of name-value attributes.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas
{
    public class DatosOferta
    {
        public string IdCatalogo { get; set; }
        public object IdComercial { get; set; }
        public object Descripcion { get; set; }
        public List<Atributo> Atributos { get; set; }
    }
}
