/*
 * PIN reset reply. Default construction prepares an empty operation result; the Evento overload
 * maps errors and takes the caller's result object as is, leaving Respuesta null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.BlanqueoDePIN.Response
{
    using System.Collections.Generic;

    [System.Serializable]
    public class BlanquearPINResponse
    {
        public BlanquearPINResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
        }

        public BlanquearPINResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            // Stored by reference and may be null if the caller passes null.
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }

        public string Respuesta { get; set; }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }

        public List<Errors> Errors { get; set; }

    }
}
