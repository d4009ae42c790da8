/*
 * Same fields as Cuota, except that Detalles is an untyped object rather than a List of Detalle,
 * so its contents need a cast.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class CuotaIntermedia
    {
        public int Numero { get; set; }
        public string FechaVencimientoCuota { get; set; }
        public double Monto { get; set; }
        public double SaldoDeudor { get; set; }
        public object Detalles { get; set; }

        public CuotaIntermedia() { }
    }
}
