/*
 * Wraps exactly one ProductoSolicitado reference, not a collection, so a request built from it
 * carries at most one requested product.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class ProductosSolicitados
    {
        private ProductoSolicitado productoSolicitadoField;

        public ProductoSolicitado ProductoSolicitado
        {
            get
            {
                return this.productoSolicitadoField;
            }
            set
            {
                this.productoSolicitadoField = value;
            }
        }
    }
}
