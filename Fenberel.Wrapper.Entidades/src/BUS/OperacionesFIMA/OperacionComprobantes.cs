/*
 * Wraps a single OperacionComprobantesComprobante, not a list, so only one entry per operation
 * fits; it is null until set.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionComprobantes
    {
        private OperacionComprobantesComprobante comprobanteField;

        public OperacionComprobantesComprobante Comprobante
        {
            get
            {
                return this.comprobanteField;
            }
            set
            {
                this.comprobanteField = value;
            }
        }
    }
}
