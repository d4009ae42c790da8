namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    using System.Collections.Generic;

    /// <summary>
    /// Summary response. The parameterless constructor fills the result, Dictamen and Margenes but
    /// leaves Errors null.
    /// </summary>
    [System.Serializable]
    public class InfoClienteResponse
    {
        public InfoClienteResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.Dictamen = new Dictamen();
            this.Margenes = new Margenes();
        }

        /// <summary>
        /// Error path. Errors and an empty operation result (for the MessageId) are filled here,
        /// so Dictamen and Margenes stay null.
        /// </summary>
        public InfoClienteResponse(Evento evento)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }

        public Dictamen Dictamen { get; set; }

        public Margenes Margenes { get; set; }

        public List<Errors> Errors { get; set; }
    }
}
