/*
 * Legal-entity lookup reply: meta and errors, plus data narrowed down to a single razon_social
 * string.
 */
namespace Fenberel.Wrapper.Entidades.AFIP
{
    public class DatosPadronPersonaJuridicaResponse
    {
        public Meta meta { get; set; }
        /// <summary>
        /// Resolves to the nested Data below, not the namespace-level Data that the
        /// individual-person reply uses.
        /// </summary>
        public Data data { get; set; }
        public Errors[] errors { get; set; }

        public class Data
        {
            public DatosGenerales datos_generales { get; set; }
        }

        public class DatosGenerales
        {
            public string razon_social { get; set; }
        }
    }
}
