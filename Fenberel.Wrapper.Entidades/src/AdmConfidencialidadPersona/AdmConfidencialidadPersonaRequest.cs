/*
 * Builds a request payload from a header and a body, both created by the constructor so callers
 * can set fields directly. Preset defaults fix the function, version and system code, and start
 * the size and cycle at zero.
 */
namespace Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona
{
    using System;
    [Serializable()]
    public class AdmConfidencialidadPersonaRequest
    {
        public AdmConfidencialidadPersonaRequest()
        {
            this.body = new Body();
            this.nv_header = new Nv_Header();
        }

        public Nv_Header nv_header { get; set; }
        public Body body { get; set; }
    }

    public class Nv_Header
    {
        //request
        public string client_ip { get; set; }
        public string function { get; set; } = "NVOURPCS";
        /// <summary>
        /// Starts at 0 rather than null; a caller has to assign null explicitly to clear it.
        /// </summary>
        public int? input_size { get; set; } = 0;
        public string version { get; set; } = "nv60";
    }

    public class Body
    {
        //request
        public string gen_system_code { get; set; } = "S2";
        /// <summary>
        /// Same pattern: nullable, but it defaults to 0, while the other numeric body fields start
        /// null.
        /// </summary>
        public int? cycle { get; set; } = 0;
        public int? operator_legacy { get; set; }
        public int? supervisor_legacy { get; set; }
        public string origin_ti { get; set; }
        public int? origin_id { get; set; }
        public int? person_id { get; set; }

    }
}
