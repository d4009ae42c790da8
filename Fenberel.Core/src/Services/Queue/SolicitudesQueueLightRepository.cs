/*
 * Puts MensajeSolicitud messages, serialized as JSON, on the queue named at construction, creating
 * a new QueueLightAD for every message.
 */
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Interfaces;
using Newtonsoft.Json;

namespace Fenberel.Core.Services.Queue
{
    public class SolicitudesQueueLightRepository
    {
        private string _nombreCola = string.Empty;
        public SolicitudesQueueLightRepository(string nombreCola)
        {
            _nombreCola = nombreCola;
        }

        public void Colocar(MensajeSolicitud mensaje)
        {
            QueueLightAD _queue = new QueueLightAD(_nombreCola);
            _queue.Colocar(JsonConvert.SerializeObject(mensaje));
        }
    }
}
