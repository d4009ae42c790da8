// Stand-in for IBM's MQ .NET client (IBM.WMQ, not served here): a topic. Publishing puts a copy
// on each subscribed queue; a subscription reads from its own queue.
using System.IO;

namespace IBM.WMQ
{
    public class MQTopic
    {
        private readonly MQQueueManager manager;
        private readonly string carpeta;
        private readonly MQQueue destino;

        internal MQTopic(MQQueueManager manager, string carpeta, MQQueue destino)
        {
            this.manager = manager;
            this.carpeta = carpeta;
            this.destino = destino;
        }

        public void Put(MQMessage message)
        {
            this.manager.VerificarConexion();
            if (!Directory.Exists(this.carpeta))
            {
                return;
            }

            foreach (string suscripcion in Directory.GetFiles(this.carpeta))
            {
                new MQQueue(this.manager, File.ReadAllText(suscripcion), MQC.MQOO_OUTPUT).Put(message);
            }
        }

        public void Get(MQMessage message, MQGetMessageOptions options)
        {
            if (this.destino == null)
            {
                // MQRC_NOT_OPEN_FOR_INPUT
                throw new MQException(2, 2037);
            }

            this.destino.Get(message, options);
        }

        public void Close()
        {
        }
    }
}
