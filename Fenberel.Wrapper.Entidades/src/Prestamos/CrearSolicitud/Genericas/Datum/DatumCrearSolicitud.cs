/*
 * Result of creating a solicitud: the IdSolicitud, a DescripcionError typed object and a
 * ResultadoEvaluacion.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Datum
{
    public class DatumCrearSolicitud
    {
        public string IdSolicitud { get; set; }
        public object DescripcionError { get; set; }
        public ResultadoEvaluacion ResultadoEvaluacion { get; set; }
    }
}
