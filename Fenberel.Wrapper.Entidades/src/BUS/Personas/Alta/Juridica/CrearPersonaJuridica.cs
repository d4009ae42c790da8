/*
 * Request tree for CrearPersonaJuridica. The constructors create
 * PersonaJuridicaConOrganizacionCredito and its Persona, leaving Direccion and Telefonos null.
 * This Persona holds only NaturalezaJuridica, a name and tax identification, and shares its name
 * with the Persona in the Fisica namespace, so code that uses both must qualify it.
 */
using System.Collections.Generic;
namespace Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Juridica
{

    public class CrearPersonaJuridica
    {
        public CrearPersonaJuridica()
        {
            PersonaJuridicaConOrganizacionCredito = new PersonaJuridicaConOrganizacionCredito();
        }
        public PersonaJuridicaConOrganizacionCredito PersonaJuridicaConOrganizacionCredito { get; set; }
        public Direccion Direccion { get; set; }
        public List<Telefono> Telefonos { get; set; }

    }
    public class PersonaJuridicaConOrganizacionCredito
    {
        public Persona Persona { get; set; }
        public PersonaJuridicaConOrganizacionCredito()
        {
            Persona = new Persona();
        }
    }
    public class Persona
    {
        public string NaturalezaJuridica { get; set; }
        public string Nombre { get; set; }
        public string IdentificacionTributariaTipo { get; set; }
        public string IdentificacionTributariaNumero { get; set; }
    }
}
