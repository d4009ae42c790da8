/*
 * Represents one credit-card movement, with every field kept as a string, including dates, amounts
 * and the debit/credit marker. Nothing is parsed, so Importe and FechaMovimiento keep the source's
 * format. Callers must convert them, with the matching culture, before computing or sorting.
 */
namespace Fenberel.Wrapper.Entidades.BUS.Tarjetas
{
    public class MovimientoTarjetaCredito
    {
        public string ConsumosGenuinos { get; set; }
        public string CodigoAjuste { get; set; }
        public string FechaCierre { get; set; }
        public string MarcaTarjeta { get; set; }
        public string CuentaCredito { get; set; }
        public string NumeroPlastico { get; set; }
        public string DescripcionMovimiento { get; set; }
        public string RazonSocial { get; set; }
        public string VisaRubro { get; set; }
        public string CreditoDebito { get; set; }
        public string FechaMovimiento { get; set; }
        public string Moneda { get; set; }
        public string Importe { get; set; }

    }
}
