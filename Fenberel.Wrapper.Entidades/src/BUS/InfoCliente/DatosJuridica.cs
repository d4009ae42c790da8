/*
 * Groups the four parts of a legal-entity evaluation request: the sales channel, the entity to
 * evaluate, the requested products and the holdings. EvaluarClienteJuridicaRequest creates one of
 * these in its constructor, but this class creates none of its four members. Each part therefore
 * reads null until a caller assigns it, and code reading any part must check for null first.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class DatosJuridica
    {
        private CanalVenta canalVentaField;

        private PersonaEvaluarJuridica personaEvaluarField;

        /// <summary>
        /// Wraps a single ProductoSolicitado rather than a list.
        /// </summary>
        private ProductosSolicitados productosSolicitadosField;

        private Tenencias tenenciasField;

        public CanalVenta CanalVenta
        {
            get
            {
                return this.canalVentaField;
            }
            set
            {
                this.canalVentaField = value;
            }
        }

        public PersonaEvaluarJuridica PersonaEvaluar
        {
            get
            {
                return this.personaEvaluarField;
            }
            set
            {
                this.personaEvaluarField = value;
            }
        }

        public ProductosSolicitados ProductosSolicitados
        {
            get
            {
                return this.productosSolicitadosField;
            }
            set
            {
                this.productosSolicitadosField = value;
            }
        }

        public Tenencias Tenencias
        {
            get
            {
                return this.tenenciasField;
            }
            set
            {
                this.tenenciasField = value;
            }
        }
    }

}
