/*
 * Request message carrying the request id, the circuit, the current and next states as integers,
 * and a service state string.
 */
namespace Fenberel.Core.Domain
{
    public class MensajeSolicitud
    {
        public string SolicitudId { get; set; }
        public int Circuito { get; set; }
        public int EstadoActual { get; set; }
        public string EstadoServicio { get; set; }
        public int EstadoSiguiente { get; set; }
    }
}
