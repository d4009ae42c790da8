/*
 * Two strings, tipo and id, both null until set; id is not numeric.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class Sucursal
    {
        public string tipo { get; set; }
        public string id { get; set; }
    }
}
