/*
 * One product-domain data item, carrying an Offers list, a single offer and a domain list.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Datum
{
    public class DatumDominioProducto
    {
        public List<Dominio.Genericas.Offer> Offers { get; set; }

        public Offer offer { get; set; }
        public List<Domain> domain { get; set; }
    }
}
