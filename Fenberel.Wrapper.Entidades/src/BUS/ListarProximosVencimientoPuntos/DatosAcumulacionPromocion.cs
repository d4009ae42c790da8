/*
 * Describes the promotion tied to an accrual: a string id and name, plus the transaction record it
 * links to. Transaccion starts null, and nothing here checks the id or name.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    public class DatosAcumulacionPromocion
    {

        private string idField;

        private string nombreField;

        /// <summary>
        /// The linked transaction holds its own Fechas object. Reaching its dates therefore takes
        /// two null checks: Transaccion first, then Transaccion.Fechas.
        /// </summary>
        private DatosAcumulacionPromocionTransaccion transaccionField;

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

        public DatosAcumulacionPromocionTransaccion Transaccion
        {
            get
            {
                return this.transaccionField;
            }
            set
            {
                this.transaccionField = value;
            }
        }
    }
}
