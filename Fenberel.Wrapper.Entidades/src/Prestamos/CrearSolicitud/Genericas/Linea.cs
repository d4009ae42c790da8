/*
 * Line sent when creating a solicitud: IdLinea plus the MarcaFuerzaOferta string.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas
{
    public class Linea
    {
        public string IdLinea { get; set; }
        public string MarcaFuerzaOferta { get; set; }
    }
}
