/*
 * Holds the input data for the upcoming-expirations query and is used as
 * ListarProximosVencimientoPuntosRequest.Datos. It carries a benefit-program string, a contract id
 * string and a period, and each starts null. It is a different type from the Datos classes in the
 * other namespaces.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class Datos
    {
        private string programaDeBeneficioField;

        private string idContratoField;

        /// <summary>
        /// This is typed object, so any value can be assigned and nothing here fixes its shape.
        /// Whoever sets it and whoever reads it must agree on the runtime type.
        /// </summary>
        private object periodoField;

        public string ProgramaDeBeneficio
        {
            get
            {
                return this.programaDeBeneficioField;
            }
            set
            {
                this.programaDeBeneficioField = value;
            }
        }

        public string IdContrato
        {
            get
            {
                return this.idContratoField;
            }
            set
            {
                this.idContratoField = value;
            }
        }

        public object Periodo
        {
            get
            {
                return this.periodoField;
            }
            set
            {
                this.periodoField = value;
            }
        }
    }
}
