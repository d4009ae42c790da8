/*
 * Holds the claims-listing response and its Datos together. This Datos is a different type from
 * the Datos classes in the points namespaces, so code that imports more than one of them must
 * qualify the name.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class ListarReclamosResponse
    {

        public ListarReclamosResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.Datos = new Datos();
        }

        /// <summary>
        /// This is the error path. Errors comes from Funciones.MappearError, and the given result
        /// is kept; Datos stays null. The parameterless path does the opposite and leaves Errors
        /// null.
        /// </summary>
        public ListarReclamosResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }

        public List<Errors> Errors { get; set; }

        public Datos Datos { get; set; }
    }

    /// <summary>
    /// Reclamos starts null, even after the response's parameterless constructor has created this
    /// object.
    /// </summary>
    [System.Serializable()]
    public class Datos
    {

        private List<DatosReclamo> reclamosField;

        public List<DatosReclamo> Reclamos
        {
            get
            {
                return this.reclamosField;
            }
            set
            {
                this.reclamosField = value;
            }
        }
    }
}
