/*
 * Holds an IdSolicitud and an Estado, both as strings.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.CambiarEstado.Genericas.Datum
{
    public class DatumCambiarEstado
    {
        public string IdSolicitud { get; set; }
        public string Estado { get; set; }
    }
}
