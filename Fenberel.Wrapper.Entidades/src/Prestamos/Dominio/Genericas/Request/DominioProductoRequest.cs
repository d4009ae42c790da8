/*
 * Carries idPersona, idCatalogo, legajo and codigoProducto, all as strings.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Request
{
    public class DominioProductoRequest
    {
        public string idPersona { get; set; }
        public string idCatalogo { get; set; }
        public string legajo { get; set;}
        public string codigoProducto { get; set; }
    }
}
