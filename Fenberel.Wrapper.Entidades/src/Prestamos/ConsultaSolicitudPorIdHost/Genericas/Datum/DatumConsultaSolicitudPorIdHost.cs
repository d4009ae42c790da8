/*
 * Data of the solicitud query: a DescripcionError typed object and the list of Solicitude entries.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas.Datum
{
    public class DatumConsultaSolicitudPorIdHost
    {
        public object DescripcionError { get; set; }
        public List<Solicitude> Solicitudes { get; set; }
    }
}
