/*
 * Serializable audit snapshot of a legal entity, holding name, tax id, FATCA flag, bank level and
 * identifiers. Strings that are not set stay null.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;

    [Serializable]
    public class PersonaJuridica
    {
        public PersonaJuridica()
        {
        }

        public string RAZONSOCIAL { get; set; }

        public string NROCUITCUIL { get; set; }

        public bool FATCA { get; set; }

        public string NIVELBANCAPRIVADA { get; set; }

        public string GUID { get; set; }

        public string HOSTID { get; set; }
    }
}
