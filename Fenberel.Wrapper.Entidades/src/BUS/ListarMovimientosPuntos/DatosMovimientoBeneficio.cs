/*
 * Describes the benefit tied to a points movement: string id, name, type and game type, plus a
 * cost chain. Reaching the provider takes Costos.Costo.Proveedor, which crosses three nested
 * objects. Any of them may be null, so readers must check every step.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoBeneficio
    {
        private string idField;

        private string nombreField;

        private string tipoField;

        private string tipoJuegoField;

        private DatosMovimientoBeneficioCostos costosField;

        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public string Nombre
        {
            get
            {
                return this.nombreField;
            }
            set
            {
                this.nombreField = value;
            }
        }

        public string Tipo
        {
            get
            {
                return this.tipoField;
            }
            set
            {
                this.tipoField = value;
            }
        }

        public string TipoJuego
        {
            get
            {
                return this.tipoJuegoField;
            }
            set
            {
                this.tipoJuegoField = value;
            }
        }

        /// <summary>
        /// This is the first link of the Costos, Costo, Proveedor chain. It stays null until
        /// assigned or deserialized.
        /// </summary>
        public DatosMovimientoBeneficioCostos Costos
        {
            get
            {
                return this.costosField;
            }
            set
            {
                this.costosField = value;
            }
        }
    }
}
