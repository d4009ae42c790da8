using Fenberel.Core.Helpers;
using IBM.WMQ;
using System;

namespace Fenberel.Core.Connection
{
    /// <summary>
    /// Clase para gestionar conexión hacia topics MQ: publica en el topic y lee de la cola
    /// suscripta a él.
    /// </summary>
    public class TopicAD
    {
        private const string CAMPO_MENSAJE = "mensaje";

        public string QueueManagerName { get; set; }
        public string ChannelName { get; set; }
        public string ConnectionName { get; set; }

        private string _topicName;
        private string _topicString;
        private MQQueueManager _internalQueueManager;
        private MQTopic _publicacion;
        private MQTopic _suscripcion;

        /// <summary>
        /// Constructor, abre el topic para publicar y lo suscribe a la cola indicada.
        /// </summary>
        public TopicAD(string topicName, string topicString, string cola)
        {
            _topicName = topicName;
            _topicString = topicString;
            QueueManagerName = Configuracion.Obtener<string>("QueueManagerName", "WMQDESA1");
            ChannelName = Configuracion.Obtener<string>("ChannelName", "SYSTEM.ADMIN.SVRCONN");
            ConnectionName = Configuracion.Obtener<string>("ConnectionName", "mqhost01.example(3014)");

            _internalQueueManager = new MQQueueManager(QueueManagerName, ChannelName, ConnectionName);
            MQQueue destino = _internalQueueManager.AccessQueue(cola, MQC.MQOO_INPUT_SHARED | MQC.MQOO_BROWSE);
            _suscripcion = _internalQueueManager.AccessTopic(destino, _topicString, _topicName, MQC.MQSO_CREATE | MQC.MQSO_FAIL_IF_QUIESCING);
            _publicacion = _internalQueueManager.AccessTopic(_topicString, _topicName, MQC.MQTOPIC_OPEN_AS_PUBLICATION, MQC.MQOO_OUTPUT);
        }

        /// <summary>
        /// Publica el mensaje en el topic.
        /// </summary>
        public void Colocar(string mensaje)
        {
            MQMessage putMessage = new MQMessage();
            putMessage.SetStringProperty(CAMPO_MENSAJE, mensaje);
            _publicacion.Put(putMessage);
        }

        /// <summary>
        /// Obtiene el siguiente mensaje suscripto. Sin mensajes, MQ lanza MQRC_NO_MSG_AVAILABLE,
        /// que SolicitudesTopicRepository toma como fin de los mensajes.
        /// </summary>
        public string Obtener()
        {
            MQMessage mensaje = new MQMessage();
            _suscripcion.Get(mensaje, new MQGetMessageOptions());
            return mensaje.GetStringProperty(CAMPO_MENSAJE);
        }
    }
}
