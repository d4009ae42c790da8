/*
 * Address attached to a solicitud Linea. Every part here, including postal code, locality,
 * province and country, is plain text, unlike the reference-based Domicilio of the
 * person-modification code. CodigoPostal and CodigoPostalAlfa are kept as separate strings.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas
{
    public class Domicilio
    {
        public string DomicilioId { get; set; }
        public string Calle { get; set; }
        public string NumeroPuerta { get; set; }
        public string CodigoPostal { get; set; }
        public string Piso { get; set; }
        public string Departamento { get; set; }
        public string Localidad { get; set; }
        public string Provincia { get; set; }
        public string Pais { get; set; }
        public string TipoDomicilio { get; set; }
        public string CodigoDomicilio { get; set; }
        public string CodigoPostalAlfa { get; set; }
    }
}
