namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    /// <summary>
    /// Filters for listing fund operations. The dates and ids are strings, passed as given.
    /// </summary>
    public class ListarOperacionesRequest
    {
        /// <summary>
        /// Defaults to "QUATEVO". Set it only when a different placing agent is meant.
        /// </summary>
        public string AgenteColocador { get; set; } = "QUATEVO";
        public string IdCliente { get; set; }

        public string IdFondo { get; set; }

        /// <summary>
        /// Date strings are not parsed or checked here, so their format must match what the service
        /// expects.
        /// </summary>
        public string FechaDesde { get; set; }

        public string FechaHasta { get; set; }
    }
}
