/*
 * Holds one operation of the list in ListarOperacionesResponse: identifying numbers, the account
 * and species it concerns, operation type and dates, amounts, settlement details, operator and
 * channel data, state and its receipt. Every member is a field-backed property with no logic, so
 * nothing validates values or keeps them consistent. Numbers are int, while dates and amounts are
 * strings that callers must parse. The four settlement objects and Comprobantes are null until
 * assigned.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionFIMA
    {
        /// <summary>
        /// These four numbers are independent ints that default to 0, so 0 cannot be told apart
        /// from a missing value; none is derived from another.
        /// </summary>
        private int referenciaExternaField;

        private int numeroOrdenField;

        private int numeroOperacionField;

        /// <summary>
        /// The same int account number as TenenciaFIMA.CuentaComitente, but with no bank or branch
        /// fields beside it in this class.
        /// </summary>
        private int cuentaComitenteField;

        private string denominacionCuentaComitenteField;

        /// <summary>
        /// An int, like TenenciaFondo.CodigoEspecie, so an operation can be matched to a holding by
        /// this code. The descriptive strings after it are stored separately, and nothing keeps
        /// them equal to the holding's.
        /// </summary>
        private int codigoEspecieField;

        private string denominacionEspecieField;

        /// <summary>
        /// ClaseEspecie and MonedaEspecie are free text and compare as plain strings when matched
        /// against TenenciaFondo.
        /// </summary>
        private string claseEspecieField;

        private string monedaEspecieField;

        private string denominacionFondoField;

        /// <summary>
        /// Operation and redemption types are free strings with no allowed values checked;
        /// TipoRescate stays null when nothing sets it.
        /// </summary>
        private string tipoOperacionField;

        private string tipoRescateField;

        /// <summary>
        /// The three dates are strings with no format enforced. Comparing or sorting them as dates
        /// needs parsing first, because text order matches date order only for year-first formats.
        /// </summary>
        private string fechaSolicitudField;

        private string fechaOperacionField;

        private string fechaLiquidacionField;

        /// <summary>
        /// The term is also text, so a numeric term must be parsed before any arithmetic.
        /// </summary>
        private string plazoLiquidacionField;

        /// <summary>
        /// Defaults to false, so an operation built without this value reads as not scheduled.
        /// </summary>
        private bool esProgramadaField;

        /// <summary>
        /// Importe, Cuotapartes and ValorCuotaparte are strings, unlike the decimal ValorCuotaparte
        /// in TenenciaFondo. Separators are not normalized, so parsing must use the culture the
        /// source writes. Example: the text 1.234,5 parses as 1234.5 under a comma-decimal culture
        /// but fails under the invariant culture.
        /// </summary>
        private string importeField;

        private string cuotapartesField;

        private string valorCuotaparteField;

        /// <summary>
        /// False by default; nothing here changes it when Estado changes.
        /// </summary>
        private bool esDefinitivaField;

        /// <summary>
        /// Free text naming the settlement method. Nothing ties it to which of the settlement
        /// objects below is filled, so check each one for null.
        /// </summary>
        private string metodoLiquidacionField;

        /// <summary>
        /// Each settlement object starts null, since there is no constructor, and assigning one
        /// does not clear the others.
        /// </summary>
        private OperacionLiquidacionEnCuenta liquidacionEnCuentaField;

        private OperacionLiquidacionMEP liquidacionMEPField;

        private OperacionLiquidacionSWIFT liquidacionSWIFTField;

        private OperacionMonedaCruzada monedaCruzadaField;

        /// <summary>
        /// Operator and channel fields are plain strings, null until set.
        /// </summary>
        private string legajoOperadorField;

        private string sucursalOperadorField;

        private string canalOperacionField;

        /// <summary>
        /// Carries each operation's own agent with no default, unlike
        /// ListarOperacionesRequest.AgenteColocador, which starts as QUATEVO.
        /// </summary>
        private string agenteColocadorField;

        /// <summary>
        /// Estado and EsAnulable are set independently; the class does not work out from the state
        /// whether an operation can be cancelled.
        /// </summary>
        private string estadoField;

        private bool esAnulableField;

        /// <summary>
        /// Holds one OperacionComprobantes, which wraps a single entry, so reaching the URL goes
        /// through Comprobantes.Comprobante.URLComprobante with a null check at each step.
        /// </summary>
        private OperacionComprobantes comprobantesField;

        /// <summary>
        /// Like the numbers at the top, these three ints default to 0.
        /// </summary>
        private int numeroSolicitudField;

        /// <summary>
        /// An int here, while ListarOperacionesRequest.IdFondo is a string, so filtering one by the
        /// other needs a conversion.
        /// </summary>
        private int idFondoField;

        /// <summary>
        /// A value of 0 looks the same as a related operation that was never set.
        /// </summary>
        private int numeroOperacionRelacionadaField;

        public int ReferenciaExterna
        {
            get
            {
                return this.referenciaExternaField;
            }
            set
            {
                this.referenciaExternaField = value;
            }
        }

        public int NumeroOrden
        {
            get
            {
                return this.numeroOrdenField;
            }
            set
            {
                this.numeroOrdenField = value;
            }
        }

        public int NumeroOperacion
        {
            get
            {
                return this.numeroOperacionField;
            }
            set
            {
                this.numeroOperacionField = value;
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

        public string TipoOperacion
        {
            get
            {
                return this.tipoOperacionField;
            }
            set
            {
                this.tipoOperacionField = value;
            }
        }

        public string TipoRescate
        {
            get
            {
                return this.tipoRescateField;
            }
            set
            {
                this.tipoRescateField = value;
            }
        }

        public string FechaSolicitud
        {
            get
            {
                return this.fechaSolicitudField;
            }
            set
            {
                this.fechaSolicitudField = value;
            }
        }

        public string FechaOperacion
        {
            get
            {
                return this.fechaOperacionField;
            }
            set
            {
                this.fechaOperacionField = value;
            }
        }

        public string FechaLiquidacion
        {
            get
            {
                return this.fechaLiquidacionField;
            }
            set
            {
                this.fechaLiquidacionField = value;
            }
        }

        public string PlazoLiquidacion
        {
            get
            {
                return this.plazoLiquidacionField;
            }
            set
            {
                this.plazoLiquidacionField = value;
            }
        }

        public bool EsProgramada
        {
            get
            {
                return this.esProgramadaField;
            }
            set
            {
                this.esProgramadaField = value;
            }
        }

        public string Importe
        {
            get
            {
                return this.importeField;
            }
            set
            {
                this.importeField = value;
            }
        }

        public string Cuotapartes
        {
            get
            {
                return this.cuotapartesField;
            }
            set
            {
                this.cuotapartesField = value;
            }
        }

        public string ValorCuotaparte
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

        public bool EsDefinitiva
        {
            get
            {
                return this.esDefinitivaField;
            }
            set
            {
                this.esDefinitivaField = value;
            }
        }

        public string MetodoLiquidacion
        {
            get
            {
                return this.metodoLiquidacionField;
            }
            set
            {
                this.metodoLiquidacionField = value;
            }
        }

        public OperacionLiquidacionEnCuenta LiquidacionEnCuenta
        {
            get
            {
                return this.liquidacionEnCuentaField;
            }
            set
            {
                this.liquidacionEnCuentaField = value;
            }
        }

        public OperacionLiquidacionMEP LiquidacionMEP
        {
            get
            {
                return this.liquidacionMEPField;
            }
            set
            {
                this.liquidacionMEPField = value;
            }
        }

        public OperacionLiquidacionSWIFT LiquidacionSWIFT
        {
            get
            {
                return this.liquidacionSWIFTField;
            }
            set
            {
                this.liquidacionSWIFTField = value;
            }
        }

        public OperacionMonedaCruzada MonedaCruzada
        {
            get
            {
                return this.monedaCruzadaField;
            }
            set
            {
                this.monedaCruzadaField = value;
            }
        }

        public string LegajoOperador
        {
            get
            {
                return this.legajoOperadorField;
            }
            set
            {
                this.legajoOperadorField = value;
            }
        }

        public string SucursalOperador
        {
            get
            {
                return this.sucursalOperadorField;
            }
            set
            {
                this.sucursalOperadorField = value;
            }
        }

        public string CanalOperacion
        {
            get
            {
                return this.canalOperacionField;
            }
            set
            {
                this.canalOperacionField = value;
            }
        }

        public string AgenteColocador
        {
            get
            {
                return this.agenteColocadorField;
            }
            set
            {
                this.agenteColocadorField = value;
            }
        }

        public string Estado
        {
            get
            {
                return this.estadoField;
            }
            set
            {
                this.estadoField = value;
            }
        }

        public bool EsAnulable
        {
            get
            {
                return this.esAnulableField;
            }
            set
            {
                this.esAnulableField = value;
            }
        }

        public OperacionComprobantes Comprobantes
        {
            get
            {
                return this.comprobantesField;
            }
            set
            {
                this.comprobantesField = value;
            }
        }

        public int NumeroSolicitud
        {
            get
            {
                return this.numeroSolicitudField;
            }
            set
            {
                this.numeroSolicitudField = value;
            }
        }

        public int IdFondo
        {
            get
            {
                return this.idFondoField;
            }
            set
            {
                this.idFondoField = value;
            }
        }

        public int NumeroOperacionRelacionada
        {
            get
            {
                return this.numeroOperacionRelacionadaField;
            }
            set
            {
                this.numeroOperacionRelacionadaField = value;
            }
        }
    }
}
