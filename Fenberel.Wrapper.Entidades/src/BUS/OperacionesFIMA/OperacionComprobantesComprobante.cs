/*
 * Three strings describing one entry referenced from OperacionComprobantes: an identifier, a URL
 * and a type. All are null until set and none is parsed or validated, so URLComprobante can hold
 * any text.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionComprobantesComprobante
    {
        private string iDComprobanteField;

        private string uRLComprobanteField;

        /// <summary>
        /// Free text; no set of allowed types is enforced here.
        /// </summary>
        private string tipoComprobanteField;

        public string IDComprobante
        {
            get
            {
                return this.iDComprobanteField;
            }
            set
            {
                this.iDComprobanteField = value;
            }
        }

        public string URLComprobante
        {
            get
            {
                return this.uRLComprobanteField;
            }
            set
            {
                this.uRLComprobanteField = value;
            }
        }

        public string TipoComprobante
        {
            get
            {
                return this.tipoComprobanteField;
            }
            set
            {
                this.tipoComprobanteField = value;
            }
        }
    }
}
