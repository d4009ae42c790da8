/*
 * Carries an IdEvaluacion together with its InfoBureau entries. Both start empty, so a new
 * instance has no null members.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class DatosRellamada
    {
        public string IdEvaluacion { get; set; }
        public List<PideOferta.Genericas.InfoBureau> InfoBureau { get; set; }

        public DatosRellamada()
        {
            IdEvaluacion = string.Empty;
            InfoBureau = new List<InfoBureau>();
        }
    }
}
