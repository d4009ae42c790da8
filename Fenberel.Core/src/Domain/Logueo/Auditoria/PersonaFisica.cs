/*
 * Serializable audit snapshot of a natural person, holding tax and document ids, name, flags and
 * bank-related fields, all set by the caller. Fields left unset serialize as false or null, and
 * FECHAULTIMOCONTACTO is held as text, not as a date.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;

    [Serializable]
    public class PersonaFisica
    {
        public PersonaFisica()
        {
        }

        public string TIPOCUITCUIL { get; set; }

        public string NROCUITCUIL { get; set; }

        public string TIPODOC { get; set; }

        public string NRODOC { get; set; }

        public string APELLIDONOMBRE { get; set; }

        public bool ESFAMOSO { get; set; }

        public string GUID { get; set; }

        public string HOSTID { get; set; }

        public bool PEP { get; set; }

        public bool FATCA { get; set; }

        public bool PROVEEDOR { get; set; }

        public string NIVELBANCAPRIVADA { get; set; }

        public string CODIGOEMPLEADOBANCO { get; set; }

        public string FECHAULTIMOCONTACTO { get; set; }
    }
}
