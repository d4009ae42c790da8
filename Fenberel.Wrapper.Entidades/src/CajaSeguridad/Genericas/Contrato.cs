/*
 * One contract entry. The constructor creates all six nested objects, so a new Contrato has no
 * null members until something replaces them. Property names are lower case with underscores, and
 * name-based serializers use them exactly as written.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class Contrato
    {
        public Contrato()
        {
            numero_contrato = new NumeroContrato();
            periodo_vigente = new PeriodoVigente();
            ultimo_pago = new UltimoPago();
            saldo_actual = new SaldoActual();
            id_caja_seguridad = new IdCajaSeguridad();
            sucursal = new Sucursal();
        }
        public NumeroContrato numero_contrato { get; set; }
        public PeriodoVigente periodo_vigente { get; set; }
        public UltimoPago ultimo_pago { get; set; }
        public SaldoActual saldo_actual { get; set; }
        public IdCajaSeguridad id_caja_seguridad { get; set; }
        public Sucursal sucursal { get; set; }
    }
}
