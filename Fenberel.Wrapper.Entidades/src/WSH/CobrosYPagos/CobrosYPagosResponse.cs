/*
 * Response of the CobrosYPagos call: a list of InstanciaVariablePersona records plus Errors and
 * Meta. The default constructor stamps Meta with fixed method and operation strings, while the
 * Evento constructor fills only Errors through Funciones.MappearError. Which constructor runs
 * therefore decides whether Meta is null. InstanciaVariablePersona keeps each value in an explicit
 * backing field behind a plain property.
 */
namespace Fenberel.Wrapper.Entidades.WSH.CobrosYPagos
{
    using Fenberel.Wrapper.Entidades.Enums;
    using System.Collections.Generic;

    public class CobrosYPagosResponse
    {
        /// <summary>
        /// Meta gets a namespace URI as its method and a fixed operation name, while
        /// InstanciaVariablePersonas and Errors stay null.
        /// </summary>
        public CobrosYPagosResponse()
        {
            Meta = new Meta();
            Meta.method = "http://www.informatica.com/wsdl/";
            Meta.operation = "INSTANCIA_VARIABLE_PERSONAR";
        }

        /// <summary>
        /// Meta and InstanciaVariablePersonas stay null here, so code reading either from an error
        /// response must check for null.
        /// </summary>
        public CobrosYPagosResponse(Evento evento)
        {
            Errors = Funciones.MappearError(evento);
        }

        public List<InstanciaVariablePersona> InstanciaVariablePersonas { get; set; }
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
    }

    /// <summary>
    /// One variable instance per record: a group code and description, a variable code and
    /// description, four TIPO_ integer values, an update date, an accumulated year and month, and
    /// numeric and decimal instance values.
    /// </summary>
    public class InstanciaVariablePersona
    {
        private string gRUPO_VARIABLE_CDField;

        private string gRUPO_VARIABLE_DESCField;

        private string variable_CDField;

        private string vARIABLE_DESCField;

        /// <summary>
        /// TIPO_NUMERICO, TIPO_TEXTO, TIPO_DECIMAL and TIPO_FECHA are ints, so any of them left
        /// unset reads as 0.
        /// </summary>
        private int tIPO_NUMERICOField;

        private int tIPO_TEXTOField;

        private int tIPO_DECIMALField;

        private int tIPO_FECHAField;

        /// <summary>
        /// DateTime is a value type, so an instance never given a date reports DateTime.MinValue.
        /// </summary>
        private System.DateTime fECHA_ULTIMA_ACTUALIZACIONField;

        private int aNIO_ACUMULADOField;

        private int mES_ACUMULADOField;

        /// <summary>
        /// Whole and fractional instance values live in separate fields, INSTANCIA_NUMERICA as an
        /// int and INSTANCIA_DECIMAL as a decimal; both default to zero.
        /// </summary>
        private int iNSTANCIA_NUMERICAField;

        private decimal iNSTANCIA_DECIMALField;

        public string GRUPO_VARIABLE_CD
        {
            get
            {
                return this.gRUPO_VARIABLE_CDField;
            }
            set
            {
                this.gRUPO_VARIABLE_CDField = value;
            }
        }

        public string GRUPO_VARIABLE_DESC
        {
            get
            {
                return this.gRUPO_VARIABLE_DESCField;
            }
            set
            {
                this.gRUPO_VARIABLE_DESCField = value;
            }
        }

        /// <summary>
        /// Spelled Variable_CD, unlike the all-capital names around it, so anything that matches
        /// properties by exact name must use this spelling.
        /// </summary>
        public string Variable_CD
        {
            get
            {
                return this.variable_CDField;
            }
            set
            {
                this.variable_CDField = value;
            }
        }

        public string VARIABLE_DESC
        {
            get
            {
                return this.vARIABLE_DESCField;
            }
            set
            {
                this.vARIABLE_DESCField = value;
            }
        }

        public int TIPO_NUMERICO
        {
            get
            {
                return this.tIPO_NUMERICOField;
            }
            set
            {
                this.tIPO_NUMERICOField = value;
            }
        }

        public int TIPO_TEXTO
        {
            get
            {
                return this.tIPO_TEXTOField;
            }
            set
            {
                this.tIPO_TEXTOField = value;
            }
        }

        public int TIPO_DECIMAL
        {
            get
            {
                return this.tIPO_DECIMALField;
            }
            set
            {
                this.tIPO_DECIMALField = value;
            }
        }

        public int TIPO_FECHA
        {
            get
            {
                return this.tIPO_FECHAField;
            }
            set
            {
                this.tIPO_FECHAField = value;
            }
        }

        public System.DateTime FECHA_ULTIMA_ACTUALIZACION
        {
            get
            {
                return this.fECHA_ULTIMA_ACTUALIZACIONField;
            }
            set
            {
                this.fECHA_ULTIMA_ACTUALIZACIONField = value;
            }
        }

        public int ANIO_ACUMULADO
        {
            get
            {
                return this.aNIO_ACUMULADOField;
            }
            set
            {
                this.aNIO_ACUMULADOField = value;
            }
        }

        public int MES_ACUMULADO
        {
            get
            {
                return this.mES_ACUMULADOField;
            }
            set
            {
                this.mES_ACUMULADOField = value;
            }
        }

        public int INSTANCIA_NUMERICA
        {
            get
            {
                return this.iNSTANCIA_NUMERICAField;
            }
            set
            {
                this.iNSTANCIA_NUMERICAField = value;
            }
        }

        public decimal INSTANCIA_DECIMAL
        {
            get
            {
                return this.iNSTANCIA_DECIMALField;
            }
            set
            {
                this.iNSTANCIA_DECIMALField = value;
            }
        }
    }
}
