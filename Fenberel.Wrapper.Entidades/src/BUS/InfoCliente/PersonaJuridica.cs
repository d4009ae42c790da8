/*
 * Holds a company's business name, incorporation date and legal-nature code as plain strings. It
 * is nested in PersonaEvaluarJuridica, and nothing here validates or converts the values.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class PersonaJuridica
    {
        private string razonSocialField;

        /// <summary>
        /// This is kept as a string, not a DateTime. Its format is whatever the caller writes, and
        /// nothing here parses or checks it.
        /// </summary>
        private string fechaConstitucionSociedadField;

        private string naturalezaJuridicaField;

        public string RazonSocial
        {
            get
            {
                return this.razonSocialField;
            }
            set
            {
                this.razonSocialField = value;
            }
        }

        public string FechaConstitucionSociedad
        {
            get
            {
                return this.fechaConstitucionSociedadField;
            }
            set
            {
                this.fechaConstitucionSociedadField = value;
            }
        }

        public string NaturalezaJuridica
        {
            get
            {
                return this.naturalezaJuridicaField;
            }
            set
            {
                this.naturalezaJuridicaField = value;
            }
        }
    }

}
