// Stand-in for IBM's MQ .NET client and its queue manager (not served here). Queues are folders
// under the folder named by the appSetting "MQStandInFolder" (relative to the application's base
// folder; default: <temp>/fenberel-mq), one per queue manager and queue, so another process can
// see what was put.
using System;
using System.Configuration;
using System.IO;

namespace IBM.WMQ
{
    public class MQQueueManager
    {
        public MQQueueManager(string queueManagerName, string channelName, string connectionName)
        {
            this.Name = queueManagerName;
            string raiz = ConfigurationManager.AppSettings["MQStandInFolder"];
            raiz = string.IsNullOrEmpty(raiz) ? Path.Combine(Path.GetTempPath(), "fenberel-mq") : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, raiz);

            this.Carpeta = Path.Combine(raiz, queueManagerName);
            Directory.CreateDirectory(this.Carpeta);
            this.IsConnected = true;
        }

        public string Name { get; private set; }

        public bool IsConnected { get; private set; }

        internal string Carpeta { get; private set; }

        public MQQueue AccessQueue(string queueName, int openOptions)
        {
            this.VerificarConexion();
            return new MQQueue(this, Path.Combine(this.Carpeta, queueName), openOptions);
        }

        /// <summary>
        /// Opens a topic to publish on: a put goes to every queue subscribed to it.
        /// </summary>
        public MQTopic AccessTopic(string topicName, string topicObject, int openAs, int options)
        {
            this.VerificarConexion();
            return new MQTopic(this, this.CarpetaTopic(topicName, topicObject), null);
        }

        /// <summary>
        /// Subscribes the destination queue to the topic; gets read from that queue.
        /// </summary>
        public MQTopic AccessTopic(MQQueue destination, string topicName, string topicObject, int options)
        {
            this.VerificarConexion();
            string carpeta = this.CarpetaTopic(topicName, topicObject);
            Directory.CreateDirectory(carpeta);
            File.WriteAllText(Path.Combine(carpeta, Path.GetFileName(destination.Carpeta)), destination.Carpeta);
            return new MQTopic(this, carpeta, destination);
        }

        public void Disconnect()
        {
            this.IsConnected = false;
        }

        internal void VerificarConexion()
        {
            if (!this.IsConnected)
            {
                // MQRC_CONNECTION_BROKEN
                throw new MQException(2, 2009);
            }
        }

        private string CarpetaTopic(string topicName, string topicObject)
        {
            string nombre = (topicObject + "_" + topicName).Replace('/', '_').Replace('\\', '_');
            return Path.Combine(this.Carpeta, "topics", nombre);
        }
    }
}
