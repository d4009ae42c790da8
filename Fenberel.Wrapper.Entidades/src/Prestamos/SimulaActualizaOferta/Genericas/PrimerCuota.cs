/*
 * First installment summary, shaped like SegundaCuota, CuotaIntermedia and UltimaCuota, with
 * Detalles as an untyped object.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class PrimerCuota
    {
        public int Numero { get; set; }
        public string FechaVencimientoCuota { get; set; }
        public double Monto { get; set; }
        public double SaldoDeudor { get; set; }
        public object Detalles { get; set; }

        public PrimerCuota() { }
    }
}
