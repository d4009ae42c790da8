/*
 * A string value plus two untyped list ids, all null until set.
 */
namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class Codigo
    {
        public string value { get; set; }
        public object id_lista { get; set; }
        public object organizacion_id_lista { get; set; }
    }
}
