/*
 * Holds a client evaluation reply as a tree: recall data with bureau requests, an evaluation
 * result with its verdict, an operation result, and margins split into a global figure and
 * per-line entries with sub-lines. Constructors create nested objects and set arrays to
 * zero-length ones, so a new reply can be walked down to ResultadoEvaluacion.Dictamen or
 * Margenes.Lineas without null checks, though every setter accepts null. Several members are typed
 * object and have no fixed shape. Amounts are int and dates are DateTime, so missing values read 0
 * and DateTime.MinValue rather than null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{   
    public class DatosClienteResponse
    {
        /// <summary>
        /// Fills the four backing fields directly instead of through the setters; the effect is the
        /// same, because the setters only store.
        /// </summary>
        public DatosClienteResponse()
        {
            this.datosRellamadaField = new DatosRellamada();
            this.resultadoEvaluacionField = new ResultadoEvaluacion();
            this.quateVoResultadoOperacionField = new QUATEVOResultadoOperacion();
            this.margenesField = new Margenes();
        }

        /// <summary>
        /// Each backing field is set in the constructor above and read only through its matching
        /// property.
        /// </summary>
        private DatosRellamada datosRellamadaField;

        private ResultadoEvaluacion resultadoEvaluacionField;

        private QUATEVOResultadoOperacion quateVoResultadoOperacionField;

        private Margenes margenesField;

        /// <remarks/>
        public DatosRellamada DatosRellamada
        {
            get
            {
                return this.datosRellamadaField;
            }
            set
            {
                this.datosRellamadaField = value;
            }
        }

        /// <remarks/>
        public ResultadoEvaluacion ResultadoEvaluacion
        {
            get
            {
                return this.resultadoEvaluacionField;
            }
            set
            {
                this.resultadoEvaluacionField = value;
            }
        }

        /// <remarks/>
        public QUATEVOResultadoOperacion ResultadoOperacion
        {
            // Exposed here as ResultadoOperacion, while InfoClienteResponse and
            // BlanquearPINResponse call the same type QUATEVOResultadoOperacion; any name-based
            // mapping between them has to bridge the two names.
            get
            {
                return this.quateVoResultadoOperacionField;
            }
            set
            {
                this.quateVoResultadoOperacionField = value;
            }
        }

        /// <remarks/>
        public Margenes Margenes
        {
            get
            {
                return this.margenesField;
            }
            set
            {
                this.margenesField = value;
            }
        }
    }

    /// <remarks/>
    public class DatosRellamada
    {
        public DatosRellamada()
        {
            // Zero-length rather than null, so a loop over InfoBureaus runs zero times instead of
            // throwing.
            this.InfoBureaus = new InfoBureau[0];
        }

        private string idEvaluacionField;

        private InfoBureau[] infoBureausField;

        /// <remarks/>
        public string IdEvaluacion
        {
            get
            {
                return this.idEvaluacionField;
            }
            set
            {
                this.idEvaluacionField = value;
            }
        }

        /// <remarks/>
        public InfoBureau[] InfoBureaus
        {
            // Returns the stored array itself; writing into its elements changes this object's
            // contents.
            get
            {
                return this.infoBureausField;
            }
            set
            {
                this.infoBureausField = value;
            }
        }
    }

    /// <remarks/>
    public class InfoBureau
    {
        private string codBureauField;

        /// <summary>
        /// int: 0 means unset and cannot be told apart from a real id of zero.
        /// </summary>
        private int idRequerimientoField;

        /// <summary>
        /// Non-nullable DateTime: an unset request time reads as DateTime.MinValue.
        /// </summary>
        private System.DateTime fechaHoraPedidoField;

        private int tiempoMaximoEsperaField;

        /// <summary>
        /// Reads false both when the request failed and when it was never set.
        /// </summary>
        private bool pedidoExitosoField;

        /// <remarks/>
        public string CodBureau
        {
            get
            {
                return this.codBureauField;
            }
            set
            {
                this.codBureauField = value;
            }
        }

        /// <remarks/>
        public int IdRequerimiento
        {
            get
            {
                return this.idRequerimientoField;
            }
            set
            {
                this.idRequerimientoField = value;
            }
        }

        /// <remarks/>
        public System.DateTime FechaHoraPedido
        {
            get
            {
                return this.fechaHoraPedidoField;
            }
            set
            {
                this.fechaHoraPedidoField = value;
            }
        }

        /// <remarks/>
        public int TiempoMaximoEspera
        {
            get
            {
                return this.tiempoMaximoEsperaField;
            }
            set
            {
                this.tiempoMaximoEsperaField = value;
            }
        }

        /// <remarks/>
        public bool PedidoExitoso
        {
            get
            {
                return this.pedidoExitosoField;
            }
            set
            {
                this.pedidoExitosoField = value;
            }
        }
    }

    /// <remarks/>
    public class ResultadoEvaluacion
    {
        public ResultadoEvaluacion()
        {
            // Pre-builds Dictamen so Dictamen.Codigo can be read on a new instance; it reads null
            // until assigned.
            this.Dictamen = new Dictamen();
        }

        private string idEvaluacionField;

        private string motorRiesgoField;

        private Dictamen dictamenField;

        /// <summary>
        /// Typed object: whatever is assigned is held with no type check, so readers must test the
        /// runtime type before casting.
        /// </summary>
        private object motivosDictamenField;

        /// <summary>
        /// Same as MotivosDictamen: shape unknown to this type.
        /// </summary>
        private object calculosMotorField;

        /// <remarks/>
        public string IdEvaluacion
        {
            get
            {
                return this.idEvaluacionField;
            }
            set
            {
                this.idEvaluacionField = value;
            }
        }

        /// <remarks/>
        public string MotorRiesgo
        {
            get
            {
                return this.motorRiesgoField;
            }
            set
            {
                this.motorRiesgoField = value;
            }
        }

        /// <remarks/>
        public Dictamen Dictamen
        {
            get
            {
                return this.dictamenField;
            }
            set
            {
                this.dictamenField = value;
            }
        }

        /// <remarks/>
        public object MotivosDictamen
        {
            get
            {
                return this.motivosDictamenField;
            }
            set
            {
                this.motivosDictamenField = value;
            }
        }

        /// <remarks/>
        public object CalculosMotor
        {
            get
            {
                return this.calculosMotorField;
            }
            set
            {
                this.calculosMotorField = value;
            }
        }
    }

    /// <remarks/>
    public class Dictamen
    {
        private string codigoField;

        private string descripcionField;

        /// <remarks/>
        public string Codigo
        {
            get
            {
                return this.codigoField;
            }
            set
            {
                this.codigoField = value;
            }
        }

        /// <remarks/>
        public string Descripcion
        {
            get
            {
                return this.descripcionField;
            }
            set
            {
                this.descripcionField = value;
            }
        }
    }

    /// <remarks/>
    public class Margenes
    {
        public Margenes()
        {
            // Global gets an empty MargenesGlobal and Lineas a zero-length array, so the totals
            // read 0 and loops over lines do nothing until filled.
            this.globalField = new MargenesGlobal();
            this.lineasField = new MargenesLinea[0];
        }

        private MargenesGlobal globalField;

        private MargenesLinea[] lineasField;

        /// <remarks/>
        public MargenesGlobal Global
        {
            get
            {
                return this.globalField;
            }
            set
            {
                this.globalField = value;
            }
        }

        /// <remarks/>
        public MargenesLinea[] Lineas
        {
            // Arrays cannot grow in place, so adding a line means building a new array and
            // assigning it through the setter.
            get
            {
                return this.lineasField;
            }
            set
            {
                this.lineasField = value;
            }
        }
    }

    /// <remarks/>
    public class MargenesGlobal
    {
        /// <summary>
        /// Whole-number amounts limited to the int range, up to 2,147,483,647; the global block has
        /// no currency field, unlike MargenesLinea.Moneda.
        /// </summary>
        private int montoCalificadoField;

        private int montoDisponibleField;

        /// <summary>
        /// Non-nullable: an absent due date reads as DateTime.MinValue.
        /// </summary>
        private System.DateTime fechaVencimientoField;

        private string estadoField;

        /// <summary>
        /// object again, so it is held without a type check.
        /// </summary>
        private object marcaGarantiaField;

        /// <remarks/>
        public int MontoCalificado
        {
            get
            {
                return this.montoCalificadoField;
            }
            set
            {
                this.montoCalificadoField = value;
            }
        }

        /// <remarks/>
        public int MontoDisponible
        {
            get
            {
                return this.montoDisponibleField;
            }
            set
            {
                this.montoDisponibleField = value;
            }
        }

        /// <remarks/>
        public System.DateTime FechaVencimiento
        {
            get
            {
                return this.fechaVencimientoField;
            }
            set
            {
                this.fechaVencimientoField = value;
            }
        }

        /// <remarks/>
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

        /// <remarks/>
        public object MarcaGarantia
        {
            get
            {
                return this.marcaGarantiaField;
            }
            set
            {
                this.marcaGarantiaField = value;
            }
        }
    }

    /// <remarks/>
    public class MargenesLinea
    {
        public MargenesLinea()
        {
            // Each line starts with its own zero-length sub-line array, so iterating over
            // sub-lines of a new line is safe.
            this.subLineasField = new MargenesLineaSubLinea[0];
        }

        private string codigoField;

        private string descripcionField;

        private string monedaField;

        /// <summary>
        /// The qualified and available amounts are independent ints; nothing here relates
        /// MontoDisponible to MontoCalificado.
        /// </summary>
        private int montoCalificadoField;

        private int montoDisponibleField;

        /// <summary>
        /// Replaced only through the SubLineas setter, which also accepts null.
        /// </summary>
        private MargenesLineaSubLinea[] subLineasField;

        /// <remarks/>
        public string Codigo
        {
            get
            {
                return this.codigoField;
            }
            set
            {
                this.codigoField = value;
            }
        }

        /// <remarks/>
        public string Descripcion
        {
            get
            {
                return this.descripcionField;
            }
            set
            {
                this.descripcionField = value;
            }
        }

        /// <remarks/>
        public string Moneda
        {
            get
            {
                return this.monedaField;
            }
            set
            {
                this.monedaField = value;
            }
        }

        /// <remarks/>
        public int MontoCalificado
        {
            get
            {
                return this.montoCalificadoField;
            }
            set
            {
                this.montoCalificadoField = value;
            }
        }

        /// <remarks/>
        public int MontoDisponible
        {
            get
            {
                return this.montoDisponibleField;
            }
            set
            {
                this.montoDisponibleField = value;
            }
        }

        /// <remarks/>
        public MargenesLineaSubLinea[] SubLineas
        {
            get
            {
                return this.subLineasField;
            }
            set
            {
                this.subLineasField = value;
            }
        }
    }

    /// <remarks/>
    public class MargenesLineaSubLinea
    {

        private string codigoField;

        /// <summary>
        /// Each sub-line has its own Moneda string; nothing here checks it against the parent
        /// line's currency.
        /// </summary>
        private string monedaField;

        private int montoCalificadoField;

        private int montoDisponibleField;

        /// <summary>
        /// A bool defaults to false, so an unset sub-line reads as not flagged.
        /// </summary>
        private bool marcaOfertaField;

        /// <remarks/>
        public string Codigo
        {
            get
            {
                return this.codigoField;
            }
            set
            {
                this.codigoField = value;
            }
        }

        /// <remarks/>
        public string Moneda
        {
            get
            {
                return this.monedaField;
            }
            set
            {
                this.monedaField = value;
            }
        }

        /// <remarks/>
        public int MontoCalificado
        {
            get
            {
                return this.montoCalificadoField;
            }
            set
            {
                this.montoCalificadoField = value;
            }
        }

        /// <remarks/>
        public int MontoDisponible
        {
            get
            {
                return this.montoDisponibleField;
            }
            set
            {
                this.montoDisponibleField = value;
            }
        }

        /// <remarks/>
        public bool MarcaOferta
        {
            get
            {
                return this.marcaOfertaField;
            }
            set
            {
                this.marcaOfertaField = value;
            }
        }
    }
}
