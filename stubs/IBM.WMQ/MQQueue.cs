// Stand-in for IBM's MQ .NET client (IBM.WMQ, not served here): a queue kept as a folder with one
// JSON file per message, read first in, first out.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading;

namespace IBM.WMQ
{
    public class MQQueue
    {
        private static long secuencia;
        private readonly MQQueueManager manager;

        internal MQQueue(MQQueueManager manager, string carpeta, int openOptions)
        {
            this.manager = manager;
            this.Carpeta = carpeta;
            this.OpenOptions = openOptions;
            Directory.CreateDirectory(carpeta);
        }

        public int OpenOptions { get; private set; }

        internal string Carpeta { get; private set; }

        /// <summary>
        /// IBM MQ rejects a put on a queue not opened for output and a get on one not opened for
        /// input; this stub ignores OpenOptions in Put and Get.
        /// </summary>
        public void Put(MQMessage message)
        {
            this.manager.VerificarConexion();
            string nombre = string.Format("{0:D20}-{1:D10}-{2:N}", DateTime.UtcNow.Ticks, Interlocked.Increment(ref secuencia), Guid.NewGuid());
            string temporal = Path.Combine(this.Carpeta, nombre + ".tmp");
            using (FileStream archivo = File.Create(temporal))
            {
                new DataContractJsonSerializer(typeof(MQMessage)).WriteObject(archivo, message);
            }

            File.Move(temporal, Path.Combine(this.Carpeta, nombre + ".json"));
        }

        /// <summary>
        /// Takes the oldest message into the given one. With MQGMO_WAIT it waits WaitInterval
        /// milliseconds (-1: for ever) for one to arrive; then reason 2033.
        /// </summary>
        public void Get(MQMessage message, MQGetMessageOptions options)
        {
            this.manager.VerificarConexion();
            bool espera = options != null && (options.Options & MQC.MQGMO_WAIT) != 0;
            DateTime limite = espera && options.WaitInterval >= 0 ? DateTime.UtcNow.AddMilliseconds(options.WaitInterval) : DateTime.MaxValue;
            while (true)
            {
                foreach (string archivo in Directory.GetFiles(this.Carpeta, "*.json").OrderBy(a => a, StringComparer.Ordinal))
                {
                    string tomado = archivo + ".get";
                    try
                    {
                        File.Move(archivo, tomado);
                    }
                    catch (IOException)
                    {
                        continue;
                    }

                    using (FileStream lectura = File.OpenRead(tomado))
                    {
                        message.CopiarDe((MQMessage)new DataContractJsonSerializer(typeof(MQMessage)).ReadObject(lectura));
                    }

                    File.Delete(tomado);
                    return;
                }

                if (!espera || DateTime.UtcNow >= limite)
                {
                    throw new MQException(2, MQC.MQRC_NO_MSG_AVAILABLE);
                }

                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Does nothing here; IBM's client closes the queue's handle.
        /// </summary>
        public void Close()
        {
        }
    }
}
