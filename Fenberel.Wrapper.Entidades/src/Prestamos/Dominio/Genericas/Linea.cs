/*
 * Line of a domain offer. Its Atributos reuse the PideOferta name/value Atributo rather than the
 * Dominio one, and Domicilios and Roles are untyped lists.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class Linea
    {
        public string IdLinea { get; set; }
        public string IdCatalogo { get; set; }
        public string ProductoAsociado { get; set; }
        public List<Prestamos.PideOferta.Genericas.Atributo> Atributos { get; set; }
        public List<object> Domicilios { get; set; }
        public List<object> Roles { get; set; }

        public Linea() { }
    }
}
