/*
 * Line of an updated offer as returned in a reply. IdCatalogo and ProductoAsociado are typed as
 * object here, unlike the strings in the Dominio Linea, and Domicilios and Roles are untyped
 * lists.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class Linea
    {
        public string IdLinea { get; set; }
        public object IdCatalogo { get; set; }
        public object ProductoAsociado { get; set; }
        public List<Atributo> Atributos { get; set; }
        public List<object> Domicilios { get; set; }
        public List<object> Roles { get; set; }

        public Linea() { }
    }
}
