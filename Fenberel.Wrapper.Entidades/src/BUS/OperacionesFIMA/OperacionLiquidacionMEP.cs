/*
 * Holds the two account identifiers for a MEP settlement of an OperacionFIMA. Both are typed as
 * object, so any value, null included, can be stored, and readers must check the runtime type
 * before using one as text or a number.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionLiquidacionMEP
    {
        private object cuentaMonetariaCBUField;

        private object cuentaMonetariaCUITField;

        public object CuentaMonetariaCBU
        {
            get
            {
                return this.cuentaMonetariaCBUField;
            }
            set
            {
                this.cuentaMonetariaCBUField = value;
            }
        }

        public object CuentaMonetariaCUIT
        {
            get
            {
                return this.cuentaMonetariaCUITField;
            }
            set
            {
                this.cuentaMonetariaCUITField = value;
            }
        }
    }
}
