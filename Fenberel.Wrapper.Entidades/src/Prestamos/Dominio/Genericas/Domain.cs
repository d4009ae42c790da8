/*
 * Groups a product code with its Atributo definitions and Garantias entries; both lists start
 * null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class Domain
    {
        public string CodigoProducto { get; set; }
        public List<Atributo> Atributos { get; set; }
        public List<Garantias> Garantias { get; set; }

        public Domain() { }
    }
}
