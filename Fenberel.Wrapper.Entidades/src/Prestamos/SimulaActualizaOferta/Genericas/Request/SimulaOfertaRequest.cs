/*
 * Simulation request that holds a single IdLinea string.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request
{
    public class SimulaOfertaRequest
    {
        public string IdLinea { get; set; }

        public SimulaOfertaRequest() { }
    }
}
