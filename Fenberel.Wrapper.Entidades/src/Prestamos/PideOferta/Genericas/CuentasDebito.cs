/*
 * Debit account reference with Tipo and Numero as strings; both start empty rather than null.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class CuentasDebito
    {
        public string Tipo { get; set; }
        public string Numero { get; set; }

        public CuentasDebito()
        {
            Tipo = string.Empty;
            Numero = string.Empty;
        }
    }
}
