/*
 * Acknowledgement with a description, a code, a valido flag that reads false when unset, and a
 * messageId.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Response
{
    public class ResponseNVSM
    {
        public string descripcion {get;set;}
        public string codigo {get;set;}
        public bool valido {get;set;}
        public string messageId { get; set; }
    }
}
