/*
 * Credit account reference with Tipo and Numero as strings; both start empty rather than null.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class CuentasCredito
    {
        public string Tipo { get; set; }
        public string Numero { get; set; }

        public CuentasCredito()
        {
            Tipo = string.Empty;
            Numero = string.Empty;
        }
    }
}
