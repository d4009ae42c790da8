/*
 * A string value plus two object-typed members that accept any value and start null.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class IdCajaSeguridad
    {
        public string value { get; set; }
        public object id_esquema { get; set; }
        public object organizacion_id_esquema { get; set; }
    }
}
