/*
 * One data item of an offer-request reply. Only Ofertas is initialized, to an empty list.
 * DatosRellamada, ResultadoEvaluacion and the untyped VerificacionesAdicionales and
 * DescripcionError start null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Datum
{
    public class DatumPideOferta
    {
        public PideOferta.Genericas.DatosRellamada DatosRellamada { get; set; }
        public Prestamos.ResultadoEvaluacion ResultadoEvaluacion { get; set; }
        public object VerificacionesAdicionales { get; set; }
        public List<PideOferta.Genericas.Oferta> Ofertas { get; set; }
        public object DescripcionError { get; set; }

        public DatumPideOferta()
        {
            Ofertas = new List<PideOferta.Genericas.Oferta>();
        }
    }
}
