/*
 * Debit account held as type and number strings, listed under Oferta.CuentasDebito.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas
{
    public class CuentasDebito
    {
        public string Tipo { get; set; }
        public string Numero { get; set; }
    }
}
