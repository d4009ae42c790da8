/*
 * Person data passed to assignment rules: a Guid id, idHost, segmentoId, modeloAtencion as an int,
 * sucursalMadreId and marcaConecta. The id starts as Guid.Empty.
 */
using System;

namespace Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas
{
    public class Persona
    {
        public Guid id { get; set; }
        public string idHost { get; set; }
        public string segmentoId { get; set; }
        public int modeloAtencion { get; set; }
        public string sucursalMadreId { get; set; }
        public bool marcaConecta { get; set; }

        public Persona() { }
    }
}
