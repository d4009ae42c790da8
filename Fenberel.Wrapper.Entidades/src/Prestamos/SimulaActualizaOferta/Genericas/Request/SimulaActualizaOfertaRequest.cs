/*
 * Request that covers both simulation and offer update: idPersona, a soloSimula flag, a legajo,
 * and one nested request for each step.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request
{
    public class SimulaActualizaOfertaRequest
    {
        public string idPersona { get; set; }
        public bool soloSimula { get; set; }
        public string legajo { get; set; }
        public SimulaOfertaRequest simulaOfertaRequest { get; set; }
        public ActualizaOfertaRequest actualizaOfertaRequest { get; set; }

        public SimulaActualizaOfertaRequest() { }
    }
}
