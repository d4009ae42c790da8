/*
 * Pairs the common identifying data of the entity under evaluation with its company details. Both
 * references start null, and DatosJuridica.PersonaEvaluar refers to an instance of this class.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class PersonaEvaluarJuridica
    {
        private DatosComunesJuridica datosComunesField;

        private PersonaJuridica personaJuridicaField;

        public DatosComunesJuridica DatosComunes
        {
            get
            {
                return this.datosComunesField;
            }
            set
            {
                this.datosComunesField = value;
            }
        }

        public PersonaJuridica PersonaJuridica
        {
            get
            {
                return this.personaJuridicaField;
            }
            set
            {
                this.personaJuridicaField = value;
            }
        }
    }


}
