/*
 * Disbursement data: the amount as a double, FechaDesembolso as a string and Retenciones as an
 * untyped object.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class DatosDesembolso
    {
        public double MontoDesembolsado { get; set; }
        public string FechaDesembolso { get; set; }
        public object Retenciones { get; set; }

        public DatosDesembolso() { }
    }
}
