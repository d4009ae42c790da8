/*
 * Address parts shared by CrearPersonaFisica and CrearPersonaJuridica. Every part, street number
 * and postal code included, is a string, so values such as 12B or leading zeros are kept as given,
 * and nothing is validated.
 */
namespace Fenberel.Wrapper.Entidades.BUS.Personas
{
    public class Direccion
    {
        public string CodigoUsoPersona { get; set; }    
        public string Calle { get; set; }
        public string NumeroPuerta { get; set; }
        public string Piso { get; set; }
        public string Departamento { get; set; }
        public string Complemento { get; set; }
        public string EntreCalle1 { get; set; }
        public string EntreCalle2 { get; set; }
        public string CodigoPostal { get; set; }
        public string NombreLocalidad { get; set; }
        public string CodigoProvincia { get; set; }
        public string CodigoPais { get; set; }
    }
}
