/*
 * Request tree for CrearPersonaFisica. The constructors build the chain from
 * PersonaFisicaConOrganizacionCredito to Persona, then to Documentos and Documento, and also
 * create NombrePersona and DatosNacimiento, so a new request can be filled by assignment without
 * null checks along that path. Direccion, Telefonos and Email are not created and stay null until
 * set.
 */
using System.Collections.Generic;
namespace Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Fisica
{
    public class CrearPersonaFisica
    {
        public CrearPersonaFisica()
        {
            PersonaFisicaConOrganizacionCredito = new PersonaFisicaConOrganizacionCredito();
        }
        public PersonaFisicaConOrganizacionCredito PersonaFisicaConOrganizacionCredito { get; set; }
        public Direccion Direccion { get; set; }
        public List<Telefono> Telefonos { get; set; }
        public string Email { get; set; }
 
    }
    public class PersonaFisicaConOrganizacionCredito
    {
        public Persona Persona { get; set; }
        public PersonaFisicaConOrganizacionCredito()
        {
            Persona = new Persona();
        }
    }
    /// <summary>
    /// A different type from the Persona in the Juridica namespace, which has other members; code
    /// that uses both must qualify the name.
    /// </summary>
    public class Persona
    {
        public Persona()
        {
            Documentos = new Documentos();
            NombrePersona = new NombrePersona();
            DatosNacimiento = new DatosNacimiento();
        }
        public Documentos Documentos { get; set; }
        public NombrePersona NombrePersona { get; set; }
        public DatosNacimiento DatosNacimiento { get; set; }
        public string CodigoSexo { get; set; }
        public string CodigoEstadoCivil { get; set; }
        public string IdentificacionTributariaTipo { get; set; }
        public string IdentificacionTributariaNumero { get; set; }
    }

    public class Documentos
    {
        public Documentos()
        {
            // The fully qualified name binds to the Documento declared in this namespace.
            Documento = new Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Fisica.Documento();
        }
        /// <summary>
        /// Only one Documento fits; a second identity document cannot be added.
        /// </summary>
        public Documento Documento { get; set; }
    }
    public class Documento
    {
        public string Tipo { get; set; }
        public string Numero { get; set; }
    }
    public class NombrePersona
    {
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string ApellidoCasada { get; set; }
    }

    public class DatosNacimiento
    {
        public string CodigoPais { get; set; }
        public string CodigoNacionalidad { get; set; }
        /// <summary>
        /// The date is kept as a string with no format enforced.
        /// </summary>
        public string FechaNacimiento { get; set; }
    }
}
