/*
 * Represents one accrual in the upcoming-expirations result: its dates, its point counts and its
 * promotion, each a separate nested object.
 * ListarProximosVencimientoPuntosResponseDatos.Acumulaciones holds an array of these. This class
 * creates none of the three, so each is null until assigned or deserialized.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosAcumulacion
    {

        private DatosAcumulacionFechas fechasField;

        private DatosAcumulacionPuntos puntosField;

        private DatosAcumulacionPromocion promocionField;

        public DatosAcumulacionFechas Fechas
        {
            get
            {
                return this.fechasField;
            }
            set
            {
                this.fechasField = value;
            }
        }

        public DatosAcumulacionPuntos Puntos
        {
            get
            {
                return this.puntosField;
            }
            set
            {
                this.puntosField = value;
            }
        }

        public DatosAcumulacionPromocion Promocion
        {
            get
            {
                return this.promocionField;
            }
            set
            {
                this.promocionField = value;
            }
        }
    }
}
