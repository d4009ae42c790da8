/*
 * Forms the last link of the benefit cost chain: a provider name and the provider's product code,
 * both strings that start null and are stored without checks.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoBeneficioCostosCostoProveedor
    {

        private string nombreField;

        /// <summary>
        /// This is held as a string, so any leading zeros or letters in the code are kept exactly
        /// as sent.
        /// </summary>
        private string codigoProductoProveedorField;

        public string Nombre
        {
            get
            {
                return this.nombreField;
            }
            set
            {
                this.nombreField = value;
            }
        }

        public string CodigoProductoProveedor
        {
            get
            {
                return this.codigoProductoProveedorField;
            }
            set
            {
                this.codigoProductoProveedorField = value;
            }
        }
    }
}
