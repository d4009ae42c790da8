/*
 * Creates and reads mcs_contingenciamq records in CRM, which store an ingest document's operation
 * id, its message, its document type and the error text, with the retry count starting at zero.
 * Creation returns the new record's Guid, and the lookup fetches one record by id.
 */
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.Ingesta;
using Microsoft.Xrm.Sdk;
using System;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class EntidadContingenciaMq<T, R> : CRMBaseRepository<T, R> where T : class where R : class
    {
        public Guid CrearContingenciaMq(DocumentoIngesta documentoIngesta, Exception excepcion = null)
        {
            Entity contingenciaMq = new Entity("mcs_contingenciamq");
            contingenciaMq.Attributes.Add("mcs_name", documentoIngesta.IdOperacion);
            contingenciaMq.Attributes.Add("mcs_reintentos", 0);
            contingenciaMq.Attributes.Add("mcs_mensaje", documentoIngesta.MensajeParaInsertar);
            contingenciaMq.Attributes.Add("mcs_tipodocumental", documentoIngesta.TipoDocumental.ToString());
            // A null exception is stored as an empty string, never as null.
            contingenciaMq.Attributes.Add("mcs_error", excepcion == null ? "" : excepcion.ToString());
            // The value returned by Crear is turned into text and parsed back, so Guid.Parse
            // throws unless that text is a Guid.
            return Guid.Parse(base.Crear(contingenciaMq as T).ToString());
        }

        public Entity ObtenerContingenciaMqPorId(string id)
        {
            // The id must be a Guid in text form; otherwise new Guid throws before any lookup.
            Entity entity = new Entity
            {
                LogicalName = "mcs_contingenciamq",
                Id = new Guid(id)
            };
            Entity etn = base.ObtenerPorId(entity as T) as Entity;
            return etn;
        }
    }
}
