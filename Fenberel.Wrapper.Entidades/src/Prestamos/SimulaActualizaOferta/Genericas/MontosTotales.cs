/*
 * Totals of a simulation: the overall Monto; the first, second, an intermediate and the last
 * installment, each as its own type; and a Detalle list for the total.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class MontosTotales
    {
        public double Monto { get; set; }
        public PrimerCuota PrimerCuota { get; set; }
        public SegundaCuota SegundaCuota { get; set; }
        public CuotaIntermedia CuotaIntermedia { get; set; }
        public UltimaCuota UltimaCuota { get; set; }
        public List<Detalle> Detalles { get; set; }

        public MontosTotales() { }
    }
}
