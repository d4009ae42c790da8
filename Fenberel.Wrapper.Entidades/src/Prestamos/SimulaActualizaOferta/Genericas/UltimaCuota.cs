/*
 * Last installment summary, held in MontosTotales. Like PrimerCuota it has Numero, a due-date
 * string, Monto, SaldoDeudor and untyped Detalles.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class UltimaCuota
    {
        public int Numero { get; set; }
        public string FechaVencimientoCuota { get; set; }
        public double Monto { get; set; }
        public double SaldoDeudor { get; set; }
        public object Detalles { get; set; }

        public UltimaCuota() { }
    }
}
