/*
 * Financial figures of a simulated loan. All are doubles except CantidadCuotas, which is a string
 * and needs parsing before arithmetic. Nothing is initialized, so the doubles start at 0.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class DatosFinancieros
    {
        public double CFT { get; set; }
        public double CFTSinIIVA { get; set; }
        public double TEM { get; set; }
        public double TEA { get; set; }
        public double TNA { get; set; }
        public double MontoCredito { get; set; }
        public string CantidadCuotas { get; set; }
        public double CuotaPromedio { get; set; }

        public DatosFinancieros() { }
    }
}
