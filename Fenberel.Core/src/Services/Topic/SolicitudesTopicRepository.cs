/*
 * Reads and publishes MensajeSolicitud objects on an IBM MQ topic through TopicAD, serialized as
 * JSON. Obtener returns null when no message is available, which ends the drain loop in
 * ProcesadorTopic.ObtenerMensajes.
 */
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Interfaces;
using IBM.WMQ;
using Newtonsoft.Json;
using System;

namespace Fenberel.Core.Services.Topic
{
    public class SolicitudesTopicRepository : IGenericMQRepository<MensajeSolicitud>
    {
        public TopicAD Topic { get; set; }

        public SolicitudesTopicRepository(string topicName, string topicString, string cola)
        {
            if (Topic == null)
            {
                Topic = new TopicAD(topicName, topicString, cola);
            }
        }

        public MensajeSolicitud Obtener()
        {
            try
            {
                string _mensajeString = Topic.Obtener();
                // A null read maps to null instead of being passed to the deserializer.
                return _mensajeString != null ? JsonConvert.DeserializeObject<MensajeSolicitud>(_mensajeString) : null;
            }
            catch (Exception _ex)
            {
                if(_ex is MQException)
                {
                    MQException mqe = _ex as MQException;
                    // Reason code 2471 and the no-message reason code are treated as "no more messages"
                    // so that a drain loop ends normally.
                    if (mqe.ReasonCode.Equals(2471) || mqe.ReasonCode == MQC.MQRC_NO_MSG_AVAILABLE)
                    {
                        return null;
                    }
                    throw mqe;
                }

                // Any exception other than an MQException is rethrown.
                throw _ex;
            }
        }

        public void Colocar(MensajeSolicitud mensaje)
        {
            Topic.Colocar(JsonConvert.SerializeObject(mensaje));
        }
    }
}
