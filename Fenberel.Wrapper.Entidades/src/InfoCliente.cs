/*
 * Nested data object for evaluating a client, made of a sales-channel block and a person block
 * that holds common data and natural-person data. The constructor and the field initializers
 * create every nested object up front. Every string property starts with a fixed literal, so a new
 * instance is fully populated before any caller assigns anything.
 */
namespace Fenberel.Wrapper.Entidades
{
    public class InfoCliente
    {
        /// <summary>
        /// These are public fields rather than properties. The constructor gives them fresh
        /// instances, so two InfoCliente objects share nested objects only if a caller assigns the
        /// same one to both.
        /// </summary>
        public CanalVentas CanalVenta;
        public PersonaEvaluars PersonaEvaluar;
        public InfoCliente()
        {
            CanalVenta = new CanalVentas();
            PersonaEvaluar = new PersonaEvaluars();
        }
        /// <summary>
        /// Each of the three channel strings defaults to a literal, so a caller that overwrites
        /// only some of them keeps the defaults on the rest.
        /// </summary>
        public class CanalVentas
        {
            public string CodigoCanal
            {
                get;
                set;
            } = "HB";
            public string PuntoVenta
            {
                get;
                set;
            } = "PV";
            public string NumeroSucursal
            {
                get;
                set;
            } = "80";
        }
        public class PersonaEvaluars
        {
            /// <summary>
            /// These are initialized inline, so DatosComunes and PersonaFisica are non-null on
            /// every new PersonaEvaluars even though the class has no constructor.
            /// </summary>
            public DatosComuness DatosComunes = new DatosComuness();
            public PersonaFisicas PersonaFisica = new PersonaFisicas();
            public class DatosComuness
            {
                public string IdHost
                {
                    get;
                    set;
                } = "285907";
                public string TipoPersona
                {
                    get;
                    set;
                } = "01";
                public string TipoIdTributaria
                {
                    get;
                    set;
                } = "CUIL";
                public string IdTributaria
                {
                    get;
                    set;
                } = "12345670";
                /// <summary>
                /// The default dates are year-month-day strings, but nothing enforces that format
                /// when a value is replaced.
                /// </summary>
                public string FechaAltaCliente
                {
                    get;
                    set;
                } = "2019-07-26";
                public string ActividadEconomicaQUATEVO
                {
                    get;
                    set;
                } = "0";
                public string ActividadAFIP
                {
                    get;
                    set;
                } = "0";
                public string CategoriaMonotributo
                {
                    get;
                    set;
                } = "0";
                public string FechaAltaMonotributo
                {
                    get;
                    set;
                } = "2019-07-26";
            }
            public class PersonaFisicas
            {
                public string TipoDocumento
                {
                    get;
                    set;
                } = "DU";
                public string NumeroDocumento
                {
                    get;
                    set;
                } = "1234567";
                public string Nombre
                {
                    get;
                    set;
                } = "JUAN";
                public string Apellido
                {
                    get;
                    set;
                } = "PEREZ";
                public string Sexo
                {
                    get;
                    set;
                } = "M";
                public string FechaNacimiento
                {
                    get;
                    set;
                } = "2019-07-26";
            }
        }
    }
}
