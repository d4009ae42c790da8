/*
 * Account-settlement details for an OperacionFIMA: a backend identifier plus six parts of a
 * monetary account, all strings. There is no constructor or validation, so every part is null
 * until set and nothing checks that the parts together name one account.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionLiquidacionEnCuenta
    {
        /// <summary>
        /// Kept as a string, so leading zeros survive; converting it to a number would drop them,
        /// turning 007 into 7.
        /// </summary>
        private string backendIDField;

        /// <summary>
        /// Country, bank, branch, type and currency are held as text codes; no list of allowed
        /// codes is checked.
        /// </summary>
        private string cuentaMonetariaPaisField;

        private string cuentaMonetariaBancoField;

        /// <summary>
        /// The account number is a string, unlike the int CuentaComitente in OperacionFIMA, so it
        /// keeps any separators or leading zeros exactly as given.
        /// </summary>
        private string cuentaMonetariaField;

        private string cuentaMonetariaTipoField;

        private string cuentaMonetariaMonedaField;

        private string cuentaMonetariaSucursalField;

        public string BackendID
        {
            get
            {
                return this.backendIDField;
            }
            set
            {
                this.backendIDField = value;
            }
        }

        public string CuentaMonetariaPais
        {
            get
            {
                return this.cuentaMonetariaPaisField;
            }
            set
            {
                this.cuentaMonetariaPaisField = value;
            }
        }

        public string CuentaMonetariaBanco
        {
            get
            {
                return this.cuentaMonetariaBancoField;
            }
            set
            {
                this.cuentaMonetariaBancoField = value;
            }
        }

        public string CuentaMonetaria
        {
            get
            {
                return this.cuentaMonetariaField;
            }
            set
            {
                this.cuentaMonetariaField = value;
            }
        }

        public string CuentaMonetariaTipo
        {
            get
            {
                return this.cuentaMonetariaTipoField;
            }
            set
            {
                this.cuentaMonetariaTipoField = value;
            }
        }

        public string CuentaMonetariaMoneda
        {
            get
            {
                return this.cuentaMonetariaMonedaField;
            }
            set
            {
                this.cuentaMonetariaMonedaField = value;
            }
        }

        public string CuentaMonetariaSucursal
        {
            get
            {
                return this.cuentaMonetariaSucursalField;
            }
            set
            {
                this.cuentaMonetariaSucursalField = value;
            }
        }
    }
}
