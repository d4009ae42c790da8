/*
 * One breakdown line of an amount: Codigo, Descripcion and a double Monto.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class Detalle
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public double Monto { get; set; }

        public Detalle() { }
    }
}
