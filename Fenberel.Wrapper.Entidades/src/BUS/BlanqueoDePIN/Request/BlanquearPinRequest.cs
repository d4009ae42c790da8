/*
 * Request for the PIN reset call, shaped as a Datos root holding Terminal, Operador and Tarjeta,
 * each a plain holder of strings. The constructors build the whole chain, so a new
 * BlanquearPINRequest can be filled by paths such as request.Datos.Tarjeta.Numero without null
 * checks. Assigning null to any level through its setter undoes that guarantee.
 */
namespace Fenberel.Wrapper.Entidades.BUS.BlanqueoDePIN.Request
{
    public class BlanquearPINRequest
    {

        /// <summary>
        /// Creates Datos, whose own constructor then creates its three children, so the full tree
        /// exists after this call.
        /// </summary>
        public BlanquearPINRequest()
        {
            this.Datos = new Datos();
        }

        /// <remarks/>
        private Datos datosField;

        /// <remarks/>
        public Datos Datos
        {
            // Plain pass-through with no lazy creation; it returns null if a caller has set Datos
            // to null.
            get
            {
                return this.datosField;
            }
            set
            {
                this.datosField = value;
            }
        }

    }

    /// <remarks/>
    public class Datos
    {
        /// <remarks/>
        private Terminal terminalField;

        /// <remarks/>
        private Operador operadorField;

        /// <remarks/>
        private Tarjeta tarjetaField;

        /// <summary>
        /// Only Datos allocates children; Terminal, Operador and Tarjeta have no constructors, so
        /// all their strings start null.
        /// </summary>
        public Datos()
        {
            this.Terminal = new Terminal();
            this.Operador = new Operador();
            this.Tarjeta = new Tarjeta();
        }

        /// <remarks/>
        public Terminal Terminal
        {
            // Returns the stored reference as is; reading Terminal.DatosTerminal after setting
            // Terminal to null throws NullReferenceException.
            get
            {
                return this.terminalField;
            }
            set
            {
                this.terminalField = value;
            }
        }

        /// <remarks/>
        public Operador Operador
        {
            // Same as Terminal: the getter never recreates a missing Operador.
            get
            {
                return this.operadorField;
            }
            set
            {
                this.operadorField = value;
            }
        }

        /// <remarks/>
        public Tarjeta Tarjeta
        {
            get
            {
                return this.tarjetaField;
            }
            set
            {
                this.tarjetaField = value;
            }
        }

	}

    /// <remarks/>
    public class Operador
    {
        /// <remarks/>
        private string tipoDocumentoField;

        /// <remarks/>
        private string nroDocumentoField;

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
        public string NroDocumento
        {
            // Stored as a string, so leading zeros and non-digit characters pass through
            // unchanged.
            get
            {
                return this.nroDocumentoField;
            }
            set
            {
                this.nroDocumentoField = value;
            }
        }
    }

    /// <remarks/>
    public class Tarjeta
    {
        /// <remarks/>
        private string miembroField;

        /// <remarks/>
        private string numeroField;

        /// <remarks/>
        public string Miembro
        {
            get
            {
                return this.miembroField;
            }
            set
            {
                this.miembroField = value;
            }
        }

        /// <remarks/>
        public string Numero
        {
            // Also a string; no length or format check happens on assignment.
            get
            {
                return this.numeroField;
            }
            set
            {
                this.numeroField = value;
            }
        }
    }

    /// <remarks/>
    public class Terminal
    {
        
        /// <remarks/>
        private string datosTerminalField;

        /// <remarks/>
        private string direccionIPField;

        /// <remarks/>
        private string idSessionField;

        /// <remarks/>
        public string DatosTerminal
        {
            // Stored exactly as given; there is no validation of the terminal text.
            get
            {
                return this.datosTerminalField;
            }
            set
            {
                this.datosTerminalField = value;
            }
        }

        /// <remarks/>
        public string DireccionIP
        {
            // Free text, not parsed as an address, so any string is accepted.
            get
            {
                return this.direccionIPField;
            }
            set
            {
                this.direccionIPField = value;
            }
        }

        /// <remarks/>
        public string idSession
        {
            // Named with a lower-case first letter, unlike its siblings; name-based serialization
            // writes it that way.
            get
            {
                return this.idSessionField;
            }
            set
            {
                this.idSessionField = value;
            }
        }
    }
}
