/*
 * Name and value string pair for a solicitud Linea; it is a separate type from the
 * ConsultaPorIdHost Atributo.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas
{
    public class Atributo
    {
        public string Nombre { get; set; }
        public string Valor { get; set; }
    }
}
