/*
 * Data-contract record holding an id, a provider name and a message. DataLogInterno fills it from
 * the GUID prefix and the provider of a log line.
 */
namespace Fenberel.Core.Domain.Logueo
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class LogTemplate
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Proveedor { get; set; }

        [DataMember]
        public string Mensaje { get; set; }
    }
}
