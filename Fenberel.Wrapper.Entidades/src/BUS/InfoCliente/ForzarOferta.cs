/*
 * Holds two independent flags, RequiereEvaluacionCrediticia and MarcaFuerzaOferta, and nothing
 * links one to the other. Both default to false, so an instance that is created and left untouched
 * sets neither.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class ForzarOferta
    {
        private bool requiereEvaluacionCrediticiaField;

        private bool marcaFuerzaOfertaField;

        public bool RequiereEvaluacionCrediticia
        {
            get
            {
                return this.requiereEvaluacionCrediticiaField;
            }
            set
            {
                this.requiereEvaluacionCrediticiaField = value;
            }
        }

        public bool MarcaFuerzaOferta
        {
            get
            {
                return this.marcaFuerzaOfertaField;
            }
            set
            {
                this.marcaFuerzaOfertaField = value;
            }
        }
    }

}
