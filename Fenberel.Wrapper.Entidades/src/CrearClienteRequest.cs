/*
 * Mutable request object for creating a client, with eleven string properties that each read and
 * write a private field and nothing else. Values are stored and returned exactly as assigned.
 * Nothing is validated or defaulted, so every property is null on a new instance. Identifiers and
 * the birth date are kept as text, which leaves parsing and format checks to whoever consumes the
 * request.
 */
namespace Fenberel.Wrapper.Entidades
{
    public class CrearClienteRequest
    {
        /// <summary>
        /// The field and its property always hold the same value, because no accessor transforms,
        /// trims or copies it.
        /// </summary>
        private string _mcsTipopersonaId;
        public string mcsTipopersonaId
        {
            get
            {
                return _mcsTipopersonaId;
            }
            set
            {
                _mcsTipopersonaId = value;
            }
        }
        private string _mcsTipodocumentoId;
        public string mcsTipodocumentoId
        {
            get
            {
                return _mcsTipodocumentoId;
            }
            set
            {
                _mcsTipodocumentoId = value;
            }
        }
        /// <summary>
        /// The document number is text, so it is stored exactly as given, including any leading
        /// zeros.
        /// </summary>
        private string _mcsNumeroDocumento;
        public string mcsNumeroDocumento
        {
            get
            {
                return _mcsNumeroDocumento;
            }
            set
            {
                _mcsNumeroDocumento = value;
            }
        }
        private string _mcsNombre;
        public string mcsNombre
        {
            get
            {
                return _mcsNombre;
            }
            set
            {
                _mcsNombre = value;
            }
        }
        private string _mcsApellido;
        public string mcsApellido
        {
            get
            {
                return _mcsApellido;
            }
            set
            {
                _mcsApellido = value;
            }
        }
        private string _mcsSexoId;
        public string mcsSexoId
        {
            get
            {
                return _mcsSexoId;
            }
            set
            {
                _mcsSexoId = value;
            }
        }
        private string _mcsPaisNacimientoId;
        public string mcsPaisNacimientoId
        {
            get
            {
                return _mcsPaisNacimientoId;
            }
            set
            {
                _mcsPaisNacimientoId = value;
            }
        }
        private string _mcsNacionalidadId;
        public string mcsNacionalidadId
        {
            get
            {
                return _mcsNacionalidadId;
            }
            set
            {
                _mcsNacionalidadId = value;
            }
        }
        /// <summary>
        /// The birth date is a plain string, so any format or an empty value passes through
        /// unchecked.
        /// </summary>
        private string _mcsFechaNacimiento;
        public string mcsFechaNacimiento
        {
            get
            {
                return _mcsFechaNacimiento;
            }
            set
            {
                _mcsFechaNacimiento = value;
            }
        }
        /// <summary>
        /// The tax identification type and number are independent properties, and nothing here ties
        /// one to the other or requires both to be set.
        /// </summary>
        private string _mcsTipoIdentificacionTributariaId;
        public string mcsTipoIdentificacionTributariaId
        {
            get
            {
                return _mcsTipoIdentificacionTributariaId;
            }
            set
            {
                _mcsTipoIdentificacionTributariaId = value;
            }
        }
        private string _mcsNumeroIdentificacionTributaria;
        public string mcsNumeroIdentificacionTributaria
        {
            get
            {
                return _mcsNumeroIdentificacionTributaria;
            }
            set
            {
                _mcsNumeroIdentificacionTributaria = value;
            }
        }
    }
}
