/*
 * Puts raw string messages on the queue named at construction. A new QueueLightAD is created for
 * every message.
 */
using Fenberel.Core.Connection;

namespace Fenberel.Core.Services.Queue
{
    public class IngestaQueueRepository
    {
        private string nombreCola = string.Empty;
        public IngestaQueueRepository(string _nombreCola)
        {
            nombreCola = _nombreCola;
        }

        public void Colocar(string mensaje)
        {
            QueueLightAD _queue = new QueueLightAD(nombreCola);
            _queue.Colocar(mensaje, 8208);
        }
    }
}
