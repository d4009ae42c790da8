/*
 * Holds the BIC string for a SWIFT settlement of an OperacionFIMA; it is null until set and its
 * format is not checked.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionLiquidacionSWIFT
    {
        private string cuentaMonetariaBICField;

        public string CuentaMonetariaBIC
        {
            get
            {
                return this.cuentaMonetariaBICField;
            }
            set
            {
                this.cuentaMonetariaBICField = value;
            }
        }
    }
}
