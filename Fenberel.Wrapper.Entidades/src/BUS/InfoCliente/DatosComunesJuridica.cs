/*
 * Holds the identifying values shared by a legal-entity record: a host id, a person-type code, and
 * a tax-id type with its value. PersonaEvaluarJuridica pairs this object with PersonaJuridica. The
 * setters store each value as given, with no format or range checks.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class DatosComunesJuridica
    {
        /// <summary>
        /// This is a long, not a string, so an absent host id reads as 0 rather than null, and any
        /// leading zeros in the source are lost.
        /// </summary>
        private long idHostField;

        private string tipoPersonaField;

        private string tipoIdTributariaField;

        private string idTributariaField;

        public long IdHost
        {
            get
            {
                return this.idHostField;
            }
            set
            {
                this.idHostField = value;
            }
        }

        public string TipoPersona
        {
            get
            {
                return this.tipoPersonaField;
            }
            set
            {
                this.tipoPersonaField = value;
            }
        }

        public string TipoIdTributaria
        {
            get
            {
                return this.tipoIdTributariaField;
            }
            set
            {
                this.tipoIdTributariaField = value;
            }
        }

        public string IdTributaria
        {
            get
            {
                return this.idTributariaField;
            }
            set
            {
                this.idTributariaField = value;
            }
        }
    }

}
