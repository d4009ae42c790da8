using Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Offers;
using Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.EncabezadosComunComponent;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Datum
{
    public class DatumDominioProducto
    {
        /// <summary>
        /// One offer together with the domain lists that belong to it.
        /// </summary>
        public Offer offer { get; set; }
        public List<Domain> domain { get; set; }
    }
}
