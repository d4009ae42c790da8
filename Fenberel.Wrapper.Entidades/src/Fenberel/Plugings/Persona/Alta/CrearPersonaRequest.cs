/*
 * Plain request object for creating a person that combines identity, tax and contact fields with
 * an address and a list of phone numbers.
 */
using Fenberel.Wrapper.Entidades.BUS.Personas;
using System.Collections.Generic;

namespace Fenberel.Plugings.Persona.Alta
{
    public class CrearPersonaRequest
    {
        /// <summary>
        /// Accion and Seccion are free text, and nothing here restricts their values.
        /// </summary>
        public string Accion { get; set; }
        public string Seccion { get; set; }
        public string TipoPersona { get; set; }
        public string TipodocumentoId { get; set; }
        public string SexoId { get; set; }
        public string EstadoCivilId { get; set; }
        public string NumeroDocumento { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string PaisNacimientoId { get; set; }
        public string NacionalidadId { get; set; }
        public string FechaNacimiento { get; set; }
        public string TipoIdentificacionTributariaId { get; set; }
        public string NumeroIdentificacionTributaria { get; set; }
        public string NaturalezaJuridica { get; set; }
        public string CorreoElectronico { get; set; }        
        /// <summary>
        /// Direccion and Telefonos have no initializer, so both are null until assigned, and
        /// callers that iterate Telefonos must check for null first.
        /// </summary>
        public Direccion Direccion { get; set; }
        public List<Telefono> Telefonos { get; set; }
    }
}
