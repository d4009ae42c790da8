/*
 * Describes one fund position inside a TenenciaFIMA: identifiers, descriptive text, two
 * operability flags, the unit value and balances both in units and valued. All values are stored
 * as set and none is computed from another, so SaldoValorizado does not follow from
 * SaldoCuotapartes and ValorCuotaparte on its own.
 */
namespace Fenberel.Wrapper.Entidades.BUS.FIMA
{
    public class TenenciaFondo
    {
        /// <summary>
        /// IdEspecie and CodigoEspecie are separate ints that default to 0; nothing ties one to the
        /// other.
        /// </summary>
        private int idEspecieField;

        private int codigoEspecieField;

        private string denominacionEspecieField;

        private string claseEspecieField;

        /// <summary>
        /// Both flags default to false, so a record built without them reads as not operative; a
        /// false that was set cannot be told from the default.
        /// </summary>
        private bool esEspecieOperativaField;

        private bool esFondoOperativoField;

        /// <summary>
        /// Currency is free text; no set of allowed values is checked.
        /// </summary>
        private string monedaEspecieField;

        private string denominacionFondoField;

        /// <summary>
        /// A decimal keeps base-10 digits exactly. Example: with SaldoCuotapartes 10 and
        /// ValorCuotaparte 2.5, SaldoValorizado stays 0 until it is assigned, so whoever fills the
        /// object must set it, for instance to 25 if that product is wanted.
        /// </summary>
        private decimal valorCuotaparteField;

        private decimal saldoCuotapartesField;

        private decimal saldoValorizadoField;

        /// <summary>
        /// The available balances are kept apart from the totals above; nothing enforces that an
        /// available balance is at most its total.
        /// </summary>
        private decimal saldoDisponibleCuotapartesField;

        private decimal saldoDisponibleValorizadoField;

        public int IdEspecie
        {
            get
            {
                return this.idEspecieField;
            }
            set
            {
                this.idEspecieField = value;
            }
        }
        public int CodigoEspecie
        {
            get
            {
                return this.codigoEspecieField;
            }
            set
            {
                this.codigoEspecieField = value;
            }
        }
        public string DenominacionEspecie
        {
            get
            {
                return this.denominacionEspecieField;
            }
            set
            {
                this.denominacionEspecieField = value;
            }
        }
        public string ClaseEspecie
        {
            get
            {
                return this.claseEspecieField;
            }
            set
            {
                this.claseEspecieField = value;
            }
        }

        public bool EsEspecieOperativa
        {
            get
            {
                return this.esEspecieOperativaField;
            }
            set
            {
                this.esEspecieOperativaField = value;
            }
        }

        public bool EsFondoOperativo
        {
            get
            {
                return this.esFondoOperativoField;
            }
            set
            {
                this.esFondoOperativoField = value;
            }
        }

        public string MonedaEspecie
        {
            get
            {
                return this.monedaEspecieField;
            }
            set
            {
                this.monedaEspecieField = value;
            }
        }

        public string DenominacionFondo
        {
            get
            {
                return this.denominacionFondoField;
            }
            set
            {
                this.denominacionFondoField = value;
            }
        }

        public decimal ValorCuotaparte
        {
            get
            {
                return this.valorCuotaparteField;
            }
            set
            {
                this.valorCuotaparteField = value;
            }
        }

        public decimal SaldoCuotapartes
        {
            get
            {
                return this.saldoCuotapartesField;
            }
            set
            {
                this.saldoCuotapartesField = value;
            }
        }

        public decimal SaldoValorizado
        {
            get
            {
                return this.saldoValorizadoField;
            }
            set
            {
                this.saldoValorizadoField = value;
            }
        }

        public decimal SaldoDisponibleCuotapartes
        {
            get
            {
                return this.saldoDisponibleCuotapartesField;
            }
            set
            {
                this.saldoDisponibleCuotapartesField = value;
            }
        }

        public decimal SaldoDisponibleValorizado
        {
            get
            {
                return this.saldoDisponibleValorizadoField;
            }
            set
            {
                this.saldoDisponibleValorizadoField = value;
            }
        }
    }
}
