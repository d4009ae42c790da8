// Stand-in for IBM's MQ .NET client (IBM.WMQ, not served here): a message with a text body and
// string properties, stored by the stand-in queue as one JSON file.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IBM.WMQ
{
    [DataContract]
    public class MQMessage
    {
        [DataMember]
        public int MessageType { get; set; } = MQC.MQMT_DATAGRAM;

        [DataMember]
        public string Format { get; set; } = MQC.MQFMT_NONE;

        [DataMember]
        public string Body { get; set; } = string.Empty;

        [DataMember]
        public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

        public void WriteString(string texto)
        {
            this.Body += texto;
        }

        public void SetStringProperty(string nombre, string valor)
        {
            this.Properties[nombre] = valor;
        }

        /// <summary>
        /// Null when the message has no such property.
        /// </summary>
        public string GetStringProperty(string nombre)
        {
            string valor;
            return this.Properties.TryGetValue(nombre, out valor) ? valor : null;
        }

        internal void CopiarDe(MQMessage otro)
        {
            this.MessageType = otro.MessageType;
            this.Format = otro.Format;
            this.Body = otro.Body;
            this.Properties = otro.Properties ?? new Dictionary<string, string>();
        }
    }
}
