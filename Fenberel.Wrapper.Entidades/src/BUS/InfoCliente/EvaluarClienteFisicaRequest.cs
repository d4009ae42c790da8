/*
 * Request for evaluating an individual client: a Datos root with sales channel, person, requested
 * products and holdings, where the person splits into common tax data and identity data. The
 * constructor creates only the top level. DatosFisica's members start null, so callers must assign
 * CanalVenta, PersonaEvaluar and its parts before setting nested fields. Apart from IdHost, every
 * value is a string, dates included, so formats pass through unchecked.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{    
    public class EvaluarClienteFisicaRequest
    {
        /// <summary>
        /// Creates DatosFisica but none of its four members;
        /// request.Datos.PersonaEvaluar.DatosComunes throws NullReferenceException until
        /// PersonaEvaluar is assigned.
        /// </summary>
        public EvaluarClienteFisicaRequest()
        {
            this.Datos = new DatosFisica();
        }

        public DatosFisica Datos { get; set; }
    }

    /// <remarks/>
    public class DatosFisica
    {
        private CanalVenta canalVentaField;

        private PersonaEvaluarFisica personaEvaluarField;

        /// <summary>
        /// A reference to ProductosSolicitados, which nothing here creates; it stays null until a
        /// caller assigns one.
        /// </summary>
        private ProductosSolicitados productosSolicitadosField;

        /// <summary>
        /// Tenencias wraps a single Tenencia, not a list.
        /// </summary>
        private Tenencias tenenciasField;

        /// <remarks/>
        public CanalVenta CanalVenta
        {
            get
            {
                return this.canalVentaField;
            }
            set
            {
                this.canalVentaField = value;
            }
        }

        /// <remarks/>
        public PersonaEvaluarFisica PersonaEvaluar
        {
            // Pass-through with no defaulting; it returns null until set.
            get
            {
                return this.personaEvaluarField;
            }
            set
            {
                this.personaEvaluarField = value;
            }
        }

        /// <remarks/>
        public ProductosSolicitados ProductosSolicitados
        {
            get
            {
                return this.productosSolicitadosField;
            }
            set
            {
                this.productosSolicitadosField = value;
            }
        }

        /// <remarks/>
        public Tenencias Tenencias
        {
            get
            {
                return this.tenenciasField;
            }
            set
            {
                this.tenenciasField = value;
            }
        }
    }

    /// <remarks/>
    public class PersonaEvaluarFisica
    {
        private DatosComunesFisica datosComunesField;

        /// <summary>
        /// This PersonaFisica is the BUS.InfoCliente type below, not the audit type of the same
        /// name in Auditoria; importing both namespaces makes the unqualified name ambiguous.
        /// </summary>
        private PersonaFisica personaFisicaField;

        /// <remarks/>
        public DatosComunesFisica DatosComunes
        {
            // Returns null until a DatosComunesFisica is assigned; nothing creates one by default.
            get
            {
                return this.datosComunesField;
            }
            set
            {
                this.datosComunesField = value;
            }
        }

        /// <remarks/>
        public PersonaFisica PersonaFisica
        {
            get
            {
                return this.personaFisicaField;
            }
            set
            {
                this.personaFisicaField = value;
            }
        }
    }

    /// <remarks/>
    public class DatosComunesFisica
    {
        /// <summary>
        /// long, not string, so the host id must be numeric, and an unset id reads 0.
        /// </summary>
        private long idHostField;

        private string tipoPersonaField;

        private string tipoIdTributariaField;

        /// <summary>
        /// The tax id is kept as a string, so leading zeros and separators are preserved exactly.
        /// </summary>
        private string idTributariaField;

        /// <summary>
        /// The date is kept as text; its format is whatever the caller writes.
        /// </summary>
        private string fechaAltaClienteField;

        /// <summary>
        /// Plain string; an empty or null value passes through unchanged.
        /// </summary>
        private string categoriaMonotributoField;

        /// <remarks/>
        public long IdHost
        {
            get
            {
                return this.idHostField;
            }
            set
            {
                this.idHostField = value;
            }
        }

        /// <remarks/>
        public string TipoPersona
        {
            get
            {
                return this.tipoPersonaField;
            }
            set
            {
                this.tipoPersonaField = value;
            }
        }

        /// <remarks/>
        public string TipoIdTributaria
        {
            get
            {
                return this.tipoIdTributariaField;
            }
            set
            {
                this.tipoIdTributariaField = value;
            }
        }

        /// <remarks/>
        public string IdTributaria
        {
            get
            {
                return this.idTributariaField;
            }
            set
            {
                this.idTributariaField = value;
            }
        }

        /// <remarks/>
        public string FechaAltaCliente
        {
            get
            {
                return this.fechaAltaClienteField;
            }
            set
            {
                this.fechaAltaClienteField = value;
            }
        }

        /// <remarks/>
        public string CategoriaMonotributo
        {
            get
            {
                return this.categoriaMonotributoField;
            }
            set
            {
                this.categoriaMonotributoField = value;
            }
        }
    }

    /// <remarks/>
    public class PersonaFisica
    {
        private string tipoDocumentoField;

        /// <summary>
        /// Stored as a string, so leading zeros in the document number survive.
        /// </summary>
        private string numeroDocumentoField;

        private string nombreField;

        private string apellidoField;

        /// <summary>
        /// Free string; no set of allowed values is enforced.
        /// </summary>
        private string sexoField;

        /// <summary>
        /// The birth date is held as text, so it is never parsed or range-checked here.
        /// </summary>
        private string fechaNacimientoField;

        /// <remarks/>
        public string TipoDocumento
        {
            get
            {
                return this.tipoDocumentoField;
            }
            set
            {
                this.tipoDocumentoField = value;
            }
        }

        /// <remarks/>
        public string NumeroDocumento
        {
            get
            {
                return this.numeroDocumentoField;
            }
            set
            {
                this.numeroDocumentoField = value;
            }
        }

        /// <remarks/>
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

        /// <remarks/>
        public string Apellido
        {
            get
            {
                return this.apellidoField;
            }
            set
            {
                this.apellidoField = value;
            }
        }

        /// <remarks/>
        public string Sexo
        {
            get
            {
                return this.sexoField;
            }
            set
            {
                this.sexoField = value;
            }
        }

        /// <remarks/>
        public string FechaNacimiento
        {
            get
            {
                return this.fechaNacimientoField;
            }
            set
            {
                this.fechaNacimientoField = value;
            }
        }
    }
}
