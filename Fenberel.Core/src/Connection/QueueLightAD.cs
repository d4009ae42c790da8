using Fenberel.Core.Helpers;
using IBM.WMQ;
using System;

namespace Fenberel.Core.Connection
{
    /// <summary>
    /// Clase para gestionar conexión hacia colas MQ
    /// </summary>
    public class QueueLightAD
    {
        private const string CAMPO_MENSAJE = "mensaje";
        /// <summary>
        /// El administrador de colas.
        /// </summary>
        public string QueueManagerName { get; set; }
        /// <summary>
        /// Nombre del canal a utilizar, por ejemplo: "CHENV10S.CANAL01".
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// Nombre de la conexión utilizada.
        /// </summary>
        public string ConnectionName { get; set; }

        // Propiedades privadas
        private String _internalQueueName { get; set; }
        private MQQueueManager _internalQueueManager { get; set; }
        private MQQueue _internalQueue { get; set; }
        private int _internalQueueOptions { get; set; }

        /// <summary>
        /// Constructor, crea una nueva instancia de la clase QueueLightAD.
        /// </summary>
        /// <param name="cola">nombre de la cola</param>
        public QueueLightAD(string cola)
        {
            // Nothing connects here; each put opens and then disconnects its own queue manager
            // connection.
            this._internalQueueName = cola;
        }
        /// <summary>
        /// Inicializa la cola con los valores seteados
        /// </summary>
        private void InicializarCola()
        {
            // Abre la conexión al QueueManager y configura el canal de conexión
            if (QueueManagerName == null)
                QueueManagerName = Configuracion.Obtener<string>("QueueManagerName", "WMQDESA1");

            if (ChannelName == null)
                ChannelName = Configuracion.Obtener<string>("ChannelName", "SYSTEM.ADMIN.SVRCONN");

            if (ConnectionName == null)
                ConnectionName = Configuracion.Obtener<string>("ConnectionName", "mqhost01.example(3014)");

            int queueOptions = MQC.MQOO_INPUT_SHARED | MQC.MQOO_BROWSE | MQC.MQOO_OUTPUT;

            this._internalQueueManager = new MQQueueManager(QueueManagerName, ChannelName, ConnectionName);
            // Accede a la cola para escribir mensajes
            this._internalQueue = this._internalQueueManager.AccessQueue(this._internalQueueName, queueOptions);
        }

        /// <summary>
        /// Inicializa la cola con propiedades indicadas
        /// </summary>
        private void InicializarCola(int queueOptions)
        {
            // Abre la conexión al QueueManager y configura el canal de conexión
            if (QueueManagerName == null)
                QueueManagerName = Configuracion.Obtener<string>("QueueManagerName", "CSQD");

            if (ChannelName == null)
                ChannelName = Configuracion.Obtener<string>("ChannelName", "APPXXXXXM.SVRCONN");

            if (ConnectionName == null)
                ConnectionName = Configuracion.Obtener<string>("ConnectionName", "mqhost02.example(3061)");

            this._internalQueueManager = new MQQueueManager(QueueManagerName, ChannelName, ConnectionName);
            // Accede a la cola para escribir mensajes
            this._internalQueue = this._internalQueueManager.AccessQueue(this._internalQueueName, queueOptions);
        }

        private void FinalizarCola()
        {
            if (_internalQueueManager == null)
                return;
            // Only disconnects the manager; the queue handle is not closed first.
            _internalQueueManager.Disconnect();
        }

        /// <summary>
        /// Coloca (escribe) mensajes en la cola.
        /// </summary>
        /// <param name="mensaje">Mensaje que se coloca en la cola.</param>
        public void Colocar(string mensaje)
        {
            InicializarCola();
            MQMessage putMessage = new MQMessage();//Define a new message
            putMessage.SetStringProperty(CAMPO_MENSAJE, mensaje);
            // If Put throws, FinalizarCola is not reached and the connection stays open.
            this._internalQueue.Put(putMessage);//Put the message on the queue
            FinalizarCola();
        }

        /// <summary>
        /// Unlike the other overload, this writes the text into the message body as a string-format
        /// reply, so a reader must read the body and not the property.
        /// </summary>
        public void Colocar(string mensaje, int queueOptions)
        {
            InicializarCola(queueOptions);
            MQMessage putMessage = new MQMessage();//Define a new message
            putMessage.MessageType = MQC.MQMT_REPLY;
            putMessage.Format = MQC.MQFMT_STRING;
            putMessage.WriteString(mensaje);
            this._internalQueue.Put(putMessage);//Put the message on the queue
            FinalizarCola();
        }
    }
}
