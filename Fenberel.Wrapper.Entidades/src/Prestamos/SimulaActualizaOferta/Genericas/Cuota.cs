/*
 * One installment of a simulation: number, due date as a string, amount, remaining balance and a
 * typed list of Detalle.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class Cuota
    {
        public int Numero { get; set; }
        public string FechaVencimientoCuota { get; set; }
        public double Monto { get; set; }
        public double SaldoDeudor { get; set; }
        public List<Detalle> Detalles { get; set; }
        
        public Cuota(){}
    }
}
