/*
 * Data item of a simulation reply: the IdOferta, its SimulacionPrestamo and an untyped ErrorCode.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum
{
    public class DatumSimulaOferta
    {
        public string IdOferta { get; set; }
        public SimulacionPrestamo SimulacionPrestamo { get; set; }
        public object ErrorCode { get; set; }

        public DatumSimulaOferta() { }
    }
}
