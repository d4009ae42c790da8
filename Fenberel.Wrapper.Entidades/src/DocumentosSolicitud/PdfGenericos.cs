/*
 * Three flat records for document data: PdfContrato, PdfSmsToken and PdfTerminosYCondiciones.
 * Every field is a string with no defaults or checks, so amounts, rates, counts and timestamps
 * must arrive already formatted, and any field left unset stays null.
 */
namespace Fenberel.Wrapper.Entidades.DocumentosSolicitud
{
    /// <summary>
    /// Shares Monto, the rate fields, Cuotas and IdHost with PdfTerminosYCondiciones. It adds Tipo,
    /// Legajo, Firma and Aclaracion, and it has no NumeroTelefono, Mail or IdSolicitud.
    /// </summary>
    public class PdfContrato
    {
        public string Nombre { get; set; }
        public string NumeroSolicitud { get; set; }
        public string Tipo { get; set; }
        public string Legajo { get; set; }
        public string Firma { get; set; }
        public string Aclaracion { get; set; }
        public string Dni { get; set; }
        public string Producto { get; set; }
        public string Sucursal { get; set; }
        public string FechaHora { get; set; }
        public string Monto { get; set; }
        public string TEA { get; set; }
        public string TNA { get; set; }
        public string SistemaAmortizacion { get; set; }
        public string Tasa { get; set; }
        public string Cuotas { get; set; }
        public string CFTEA { get; set; }
        public string CFTEAIVA { get; set; }
        public string IdHost { get; set; }
    }

    /// <summary>
    /// Has no Monto or rate fields. It carries only Dni, session, contract, token, time, phone,
    /// host, request, name and branch values.
    /// </summary>
    public class PdfSmsToken
    {
        public string Dni { get; set; }
        public string IdSesion { get; set; }
        public string Contrato { get; set; }
        public string SmsToken { get; set; }
        public string FechaHora { get; set; }
        public string Celular { get; set; }
        public string IdHost { get; set; }
        public string IdSolicitud { get; set; }
        public string Nombre { get; set; }
        public string Sucursal { get; set; }
    }
    /// <summary>
    /// Matches PdfContrato except that it has NumeroTelefono, Mail and IdSolicitud in place of
    /// Tipo, Legajo, Firma and Aclaracion.
    /// </summary>
    public class PdfTerminosYCondiciones
    {
        public string Nombre { get; set; }
        public string NumeroSolicitud { get; set; }
        public string Dni { get; set; }
        public string Producto { get; set; }
        public string NumeroTelefono { get; set; }
        public string Mail { get; set; }
        public string Sucursal { get; set; }
        public string FechaHora { get; set; }
        public string Monto { get; set; }
        public string TEA { get; set; }
        public string TNA { get; set; }
        public string SistemaAmortizacion { get; set; }
        public string Tasa { get; set; }
        public string Cuotas { get; set; }
        public string CFTEA { get; set; }
        public string CFTEAIVA { get; set; }
        public string IdHost { get; set; }
        public string IdSolicitud { get; set; }
    }
}
