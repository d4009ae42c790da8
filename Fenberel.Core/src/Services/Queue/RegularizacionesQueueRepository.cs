/*
 * Reads and writes MensajeRegularizacion objects on a named queue through QueueAD, serialized as
 * JSON with Json.NET. One QueueAD is created in the constructor and reused for every call.
 */
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Interfaces;
using Newtonsoft.Json;

namespace Fenberel.Core.Services.Queue
{
    public class RegularizacionesQueueRepository : IGenericMQRepository<MensajeRegularizacion>
    {
        public QueueAD Queue { get; set; }

        public RegularizacionesQueueRepository(string nombreCola)
        {
            if (Queue == null)
            {
                Queue = new QueueAD(nombreCola);
            }
        }

        public MensajeRegularizacion Obtener()
        {
            // No null check is made on the string from Queue.Obtener before it is deserialized.
            return JsonConvert.DeserializeObject<MensajeRegularizacion>(Queue.Obtener());
        }

        public void Colocar(MensajeRegularizacion mensaje)
        {
            // The message is serialized to JSON before it is put on the queue, matching the
            // deserialization in Obtener.
            Queue.Colocar(JsonConvert.SerializeObject(mensaje));
        }
    }
}
