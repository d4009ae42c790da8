/*
 * Same shape as IdCajaSeguridad: a string value and two object members, all null until set.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class NumeroContrato
    {
        public string value { get; set; }
        public object id_esquema { get; set; }
        public object organizacion_id_esquema { get; set; }
    }
}
