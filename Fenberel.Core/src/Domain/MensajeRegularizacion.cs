/*
 * Extends the request message with the error text and the number of retries made.
 */
namespace Fenberel.Core.Domain
{
    public class MensajeRegularizacion : MensajeSolicitud
    {
        public string Error { get; set; }
        public int NumeroReintentos { get; set; }
    }
}
