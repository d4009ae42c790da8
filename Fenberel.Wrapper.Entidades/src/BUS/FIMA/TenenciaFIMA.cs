/*
 * Holds one holding record: an account given by bank, branch and account number, its names and
 * block state, two valued balances and an array of TenenciaFondo entries. Every member is a plain
 * field-backed property with no validation or derived value. TenenciaFIMAResponse collects these
 * records in its TenenciasFIMA list.
 */
namespace Fenberel.Wrapper.Entidades.BUS.FIMA
{
    public class TenenciaFIMA
    {
        /// <summary>
        /// A long, so identifiers above 2147483647 fit, unlike the three int account numbers below.
        /// </summary>
        private long idClienteField;

        /// <summary>
        /// Bank, branch and account are separate ints that default to 0. Nothing checks that they
        /// form an existing account, and 0 cannot be told apart from an unset value.
        /// </summary>
        private int bancoCuentaComitenteField;

        private int sucursalCuentaComitenteField;

        private int cuentaComitenteField;

        private string denominacionCuentaComitenteField;

        private string domicilioCuentaComitenteField;

        private string estadoBloqueoField;

        /// <summary>
        /// The two balances are stored independently. Nothing converts ARS to USD or keeps them
        /// consistent, so each must be set from the source data; both default to 0.
        /// </summary>
        private decimal saldoValorizadoARSField;

        private decimal saldoValorizadoUSDField;

        /// <summary>
        /// Null until assigned, not an empty array, so code that iterates Fondos must check for
        /// null. An array has a fixed length, so adding a fund means assigning a new array.
        /// </summary>
        private TenenciaFondo[] fondosField;

        public long IdCliente
        {
            get
            {
                return this.idClienteField;
            }
            set
            {
                this.idClienteField = value;
            }
        }
        public int BancoCuentaComitente
        {
            get
            {
                return this.bancoCuentaComitenteField;
            }
            set
            {
                this.bancoCuentaComitenteField = value;
            }
        }

        public int SucursalCuentaComitente
        {
            get
            {
                return this.sucursalCuentaComitenteField;
            }
            set
            {
                this.sucursalCuentaComitenteField = value;
            }
        }
        public int CuentaComitente
        {
            get
            {
                return this.cuentaComitenteField;
            }
            set
            {
                this.cuentaComitenteField = value;
            }
        }

        public string DenominacionCuentaComitente
        {
            get
            {
                return this.denominacionCuentaComitenteField;
            }
            set
            {
                this.denominacionCuentaComitenteField = value;
            }
        }

        public string DomicilioCuentaComitente
        {
            get
            {
                return this.domicilioCuentaComitenteField;
            }
            set
            {
                this.domicilioCuentaComitenteField = value;
            }
        }

        public string EstadoBloqueo
        {
            get
            {
                return this.estadoBloqueoField;
            }
            set
            {
                this.estadoBloqueoField = value;
            }
        }

        public decimal SaldoValorizadoARS
        {
            get
            {
                return this.saldoValorizadoARSField;
            }
            set
            {
                this.saldoValorizadoARSField = value;
            }
        }

        public decimal SaldoValorizadoUSD
        {
            get
            {
                return this.saldoValorizadoUSDField;
            }
            set
            {
                this.saldoValorizadoUSDField = value;
            }
        }

        public TenenciaFondo[] Fondos
        {
            get
            {
                return this.fondosField;
            }
            set
            {
                this.fondosField = value;
            }
        }

    }
}
