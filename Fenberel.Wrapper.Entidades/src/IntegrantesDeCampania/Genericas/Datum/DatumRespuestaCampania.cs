/*
 * Wraps one EstadoGestion, which the constructor creates, so estado_gestion and its codigo both
 * start non-null.
 */
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum
{
    public class DatumRespuestaCampania
    {
        public DatumRespuestaCampania()
        {
            estado_gestion = new EstadoGestion();
        }
        public EstadoGestion estado_gestion { get; set; }
    }
}
