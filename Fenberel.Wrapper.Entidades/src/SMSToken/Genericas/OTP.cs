/*
 * Request bodies for sending and checking SMS one-time codes. SMSTokenRequest pairs a person id
 * with a nested phone number object. The by-code request wraps a person id and an otp inside
 * Token. SMSTokenValidateRequest carries a Token together with person, application and session
 * data, all as strings except the esPrestamoNoCliente flag.
 */
namespace Fenberel.Wrapper.Entidades.SMSToken.Genericas
{
    public class SMSTokenRequest
    {
        public string personaId { get; set; }
        /// <summary>
        /// No constructor creates this object, so it stays null until assigned, and cellphone
        /// cannot be written through it before then.
        /// </summary>
        public NumeroCelular NumeroCelular { get; set; }
    }

    public class NumeroCelular
    {
        public string cellphone { get; set; }
    }

    public class SMSTokenValidateByCodeRequest
    {
        /// <summary>
        /// Token is created before its otp is written, so a request built this way never has a null
        /// Token; a null _token only leaves otp null.
        /// </summary>
        public SMSTokenValidateByCodeRequest(string _idPersona, string _token)
        {
            IdPersona = _idPersona;
            Token = new Token();
            Token.otp = _token;
        }

        public string IdPersona { get; set; }

        public Token Token { get; set; }
    }

    public class SMSTokenValidateRequest
    {
        public DatosPersona datosPersona { get; set; }
        public DatosSolicitud datosSolicitud { get; set; }
        public Token Token { get; set; }
        public string legajo { get; set; }
        public string sucursal { get; set; }
        public string fechaHora { get; set; }
        public string tipo { get; set; }
        public string contrato { get; set; }
        public string idSesion { get; set; }
        public bool esPrestamoNoCliente { get; set; }
    }
    public class Token
    {
        public string otp { get; set; }
    }

    public class DatosPersona
    {
        public string idHost { get; set; }
        public string nombre { get; set; }
        public string dni { get; set; }
        public string numeroTelefono { get; set; }
        public string mail { get; set; }
        public string firma { get; set; }
        public string aclaracion { get; set; }
    }

    /// <summary>
    /// Amounts, rates and the instalment count such as monto, tea and cuotas are strings, so this
    /// type does no numeric parsing or rounding.
    /// </summary>
    public class DatosSolicitud
    {
        public string idSolicitud { get; set; }
        public string producto { get; set; }
        public string monto { get; set; }
        public string tea { get; set; }
        public string tna { get; set; }
        public string sistemaAmortizacion { get; set; }
        public string tasa { get; set; }
        public string cuotas { get; set; }
        public string cftea { get; set; }
        public string cfteaiva { get; set; }
    }
}
