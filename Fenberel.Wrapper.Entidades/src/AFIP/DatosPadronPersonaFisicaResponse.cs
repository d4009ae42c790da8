/*
 * Holds a lookup reply as a meta block, one data record of name, document and birth fields, and an
 * array of errors.
 */
namespace Fenberel.Wrapper.Entidades.AFIP
{
    using System;
    public class DatosPadronPersonaFisicaResponse
    {
        public Meta meta { get; set; }
        public Data data { get; set; }
        public Errors[] errors { get; set; }
    }

    public class Data
    {
        public string apellido { get; set; }
        /// <summary>
        /// Typed as Object, so this value has no fixed type; the string form is kept separately in
        /// fecha_nacimiento_formateada.
        /// </summary>
        public Object fecha_nacimiento { get; set; }
        public string nombre { get; set; }
        public string tipo_clave { get; set; }
        public string fecha_nacimiento_formateada { get; set; }
        public string numero_documento { get; set; }
    }
}
