/*
 * Defines audit and log shapes: a per-call outcome record, and log payloads for product actions
 * and person lookups that share a common Header. AuditoriaResponse starts from a method name and
 * message id and is then marked through setExitoso or setError, which update Exitoso and Error
 * together. Lookup logs carry either a single person object or a search query with its ids.
 */
namespace Fenberel.Wrapper.Entidades.Auditoria
{
    using System;
    using System.Collections.Generic;

    public class AuditoriaResponse
    {
        /// <summary>
        /// Exitoso starts false and Error null until one of the setters runs.
        /// </summary>
        public AuditoriaResponse(string name, Guid messageId)
        {
            this.MethodName = name;
            this.MessageId = messageId.ToString();
        }

        /// <summary>
        /// Sets Error to empty rather than null, so a record reused after a failure loses its
        /// earlier message.
        /// </summary>
        public void setExitoso()
        {
            this.Exitoso = true;
            this.Error = string.Empty;
        }

        /// <summary>
        /// Also forces Exitoso to false, so calling it after setExitoso turns the record back into
        /// a failure.
        /// </summary>
        public void setError(string error)
        {
            this.Exitoso = false;
            this.Error = error;
        }
        public bool Exitoso { get; set; }

        public string MessageId { get; set; }

        public string Error { get; set; }

        public string MethodName { get; set; }
    }

    public class BusquedaPersonas
    {
        public string QUERY { get; set; }
        public List<string> ID { get; set; } 
    }

    public class LogDataProducto
    {
        public string Servicio { get; set; }
        public string IdPersona { get; set; }
        public string NroProducto { get; set; }
        public string TipoCuenta { get; set; }
        public bool Movil { get; set; }
        public string Accion { get; set; }
    }

    public class LogDataConsultaPersona
    {
        public Header HEADER { get; set; }
        public string IDCLIENTE { get; set; }
        public string TIPOPERSONA { get; set; }
        public string IDENTIFICADORCONSULTA { get; set; }
        /// <summary>
        /// Typed object, so it can hold PersonaFisica, PersonaJuridica or any other value without a
        /// type check.
        /// </summary>
        public object PERSONA { get; set; }
    }

    public class LogDataBusquedaPersonas
    {
        public Header HEADER { get; set; }
        public string IDCLIENTE { get; set; }
        public string TIPOPERSONA { get; set; }
        public string IDENTIFICADORCONSULTA { get; set; }
        public BusquedaPersonas PERSONAS { get; set; }
    }

    public class Header
    {
        /// <summary>
        /// Computed on every read and not stored, so each access, serialization included, returns
        /// the current local time.
        /// </summary>
        public DateTime TMSINSERT => DateTime.Now;
        /// <summary>
        /// Expression-bodied with no setter, so every Header reports this same fixed value.
        /// </summary>
        public string CODSIGLA => "SMRT";
        public string TIORGINT { get; set; }
        public string IDORGINTE { get; set; }
        public string TXTTERMINAL { get; set; }
        public string CODLEGAJO { get; set; }
        public List<String> PERMISOSDEVISUALIZACION { get; set; }
        public bool DISPOSITIVOMOVIL { get; set; }
        public string ENTORNO { get; set; }
        public string GUIDUSUARIO { get; set; }
        public string ACCION { get; set; }
    }

    public class PersonaFisica
    {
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

    public class PersonaJuridica
    {
        public string RAZONSOCIAL { get; set; }
        public string NROCUITCUIL { get; set; }
        public bool FATCA { get; set; }
        public string NIVELBANCAPRIVADA { get; set; }
        public string GUID { get; set; }
        public string HOSTID { get; set; }

    }
}
