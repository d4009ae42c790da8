using Fenberel.Wrapper.Entidades.BUS;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.EmpresasClienteGO
{
    /// <summary>
    /// One company CUIT tied to a user. AccountId defaults to Guid.Empty.
    /// </summary>
    public class ListaCuits
    {
        public string NumeroCuit { get; set; }
        public string NumeroCuilUsuario { get; set; }
        public string CodigoNacionalidad { get; set; }
        public string MarcaOfficeToken { get; set; }
        public string MarcaHardToken { get; set; }
        public string RazonSocial { get; set; }
        public Guid AccountId { get; set; }
    }

    /// <summary>
    /// The parameterless constructor starts the result and the list as non-null. The error
    /// constructor leaves the list null.
    /// </summary>
    [Serializable]
    public class ListarEmpresasClienteGOResponse
    {
        public ListarEmpresasClienteGOResponse()
        {
            QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            ListaCuits = new List<ListaCuits>();
        }

        /// <summary>
        /// Errors and an empty operation result (the caller stamps its MessageId) are set.
        /// ListaCuits stays null.
        /// </summary>
        public ListarEmpresasClienteGOResponse(Evento evento)
        {
            Errors = Funciones.MappearError(evento);
            QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
        }
        public List<ListaCuits> ListaCuits { get; set; }
        public List<Errors> Errors { get; set; }
        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion {get;set;}
    }

}
