/*
 * Result of a loan simulation: DatosFinancieros, DatosDesembolso, the full Cuota schedule and
 * MontosTotales. All start null, because the constructor sets nothing.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class SimulacionPrestamo
    {
        public DatosFinancieros DatosFinancieros { get; set; }
        public DatosDesembolso DatosDesembolso { get; set; }
        public List<Cuota> Cuotas { get; set; }
        public MontosTotales MontosTotales { get; set; }

        public SimulacionPrestamo() { }
    }
}
