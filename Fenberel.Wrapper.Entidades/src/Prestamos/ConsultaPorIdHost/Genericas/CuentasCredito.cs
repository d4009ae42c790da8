/*
 * Credit account held as type and number strings, listed under Oferta.CuentasCredito.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas
{
    public class CuentasCredito
    {
        public string Tipo { get; set; }
        public string Numero { get; set; }
    }
}
