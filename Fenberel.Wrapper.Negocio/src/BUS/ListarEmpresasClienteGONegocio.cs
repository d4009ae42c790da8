/*
 * Calls the ListarEmpresasClienteGO bus service and turns its XML reply into a
 * ListarEmpresasClienteGOResponse. ListarEmpresasClienteGO fills the configured request template
 * and sends it through the inherited Ejecutar. If Funciones.VerificarRespuestaBUS flags the reply,
 * the result becomes a MaquinaResponsable event. Otherwise ObtenerRespuestaConsolidada walks the
 * reply, and its entry list goes to EntidadPersonaNegocio.ObtenerEmpresasRazonSocial. Every log
 * call is skipped when DataLogInterno is null.
 */
namespace Fenberel.Wrapper.Negocio.BUS
{
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Core.Helpers;
    using Fenberel.Wrapper.Entidades;
    using Fenberel.Wrapper.Entidades.EmpresasClienteGO;
    using Fenberel.Wrapper.Negocio.CRM;
    using Fenberel.Core.Services;
    using Fenberel.Wrapper.Entidades.Log;
    using Microsoft.Xrm.Sdk.Query;
    using Serilog.Events;
    using System;
    using System.Security;
    using System.Xml;

    /// <summary>
    /// Clase para el Negocio de "ListarEmpresasClienteGO".
    /// </summary>
    public class ListarEmpresasClienteGONegocio : BUSBaseRepository
    {
        /// <summary>
        /// Null unless the two-argument constructor was used; ListarEmpresasClienteGO then logs
        /// nothing.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// Obtiene las configuraciones del Ambiente donde se ejecuta la aplicación.
        /// </summary>
        /// <param name="configuracion">Configuración del Ambiente donde se ejecuta la aplicación.</param>
        public ListarEmpresasClienteGONegocio(ConfiguracionAmbiente configuracion) => Ambiente = configuracion;

        /// <summary>
        /// Obtiene las configuraciones del Ambiente donde se ejecuta la aplicación.
        /// </summary>
        /// <param name="configuracion">Configuración del Ambiente donde se ejecuta la aplicación.</param>
        public ListarEmpresasClienteGONegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            // Ambiente is set first because the next line tags the log object with its URL; this
            // overload needs a non-null _DataLogInterno, or that line throws.
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// Método para invocar, mapear y evaluar la respuesta del WS ListarEmpresasClienteGO.
        /// </summary>
        /// <param name="header">Header para el Wsdl.</param>
        /// <param name="TipoDocumento">Tipo de documento del cliente.</param>
        /// <param name="NroDocumento">Número de documento del cliente.</param>
        /// <returns>XML con el response parseado.</returns>
        public ListarEmpresasClienteGOResponse ListarEmpresasClienteGO(EncabezadoBusRequest header, string TipoDocumento, string NroDocumento)
        {

            // Starts as an empty response, so the finally block always has an object to stamp the
            // MessageId on, even if the call fails early.
            var listarEmpresasClienteGOResponse = new ListarEmpresasClienteGOResponse();
            var xmlDocument = new XmlDocument();
            var url = Ambiente.URL;
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.LogNegocioNegocio));
            try
            {
                
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                var xmlRequest = Ambiente.Datosdeconfiguracion;
                // The template in Datosdeconfiguracion holds {0}, {1} and {2} markers.
                // string.Replace leaves any other braces in the XML untouched, where string.Format
                // would not.
                xmlRequest = xmlRequest.Replace("{0}", Misc.Serializar(header, "http://ws.bus.example/webservices/globales/encabezado/2_0_0", "_01"));
                // SecurityElement.Escape turns XML special characters into entities, so A&B goes
                // in as A&amp;B and cannot break the request; a null value yields null, and
                // Replace with null removes the marker.
                xmlRequest = xmlRequest.Replace("{1}", SecurityElement.Escape(TipoDocumento));
                xmlRequest = xmlRequest.Replace("{2}", SecurityElement.Escape(NroDocumento));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlRequest, TipoLog.RequestNegocio));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                xmlDocument = Ejecutar(xmlRequest);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocument.InnerXml, TipoLog.ResponseNegocio));
                // When this check returns true, the reply is logged at Error level and no entries
                // are parsed.
                if (Funciones.VerificarRespuestaBUS(xmlDocument))
                {
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocument.InnerXml, TipoLog.ResponseNegocio), LogEventLevel.Error);
                    listarEmpresasClienteGOResponse = new ListarEmpresasClienteGOResponse(new Evento(Wrapper.Entidades.Enums.TipoEventoEnum.MaquinaResponsable)); ;
                }
                else
                {
                    // Only a reply that passed the check is walked; the parsed entry list is then
                    // handed to ObtenerEmpresasRazonSocial on a new EntidadPersonaNegocio.
                    listarEmpresasClienteGOResponse = ObtenerRespuestaConsolidada(xmlDocument);
                    var busquedaCrmService = new EntidadPersonaNegocio<QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();
                    var cuitList = new System.Collections.Generic.List<ListaCuits>();
                    busquedaCrmService.ObtenerEmpresasRazonSocial(listarEmpresasClienteGOResponse.ListaCuits);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the CRM lookup, is logged with the exception. It
                // is then rethrown as a plain Exception with the same message and the original as
                // inner exception.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ListarEmpresasClienteGONegocio).Name}", TipoLog.ExceptionNegocio), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // This runs after either branch, so the MessageId also lands on the replacement
                // response built for a flagged reply; without a log object it stays unset.
                if (DataLogInterno != null) listarEmpresasClienteGOResponse.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.LogNegocioNegocio));
            }

            return listarEmpresasClienteGOResponse;
        }

        /// <summary>
        /// Método para Obtener la Respuesta Consolidada del WS ListarEmpresasClienteGO.
        /// </summary>
        /// <param name="xmlDocument">Resultado del WS ListarEmpresasClienteGO.</param>
        /// <returns></returns>
        private ListarEmpresasClienteGOResponse ObtenerRespuestaConsolidada(XmlDocument xmlDocument)
        {
            // Each child of the entry container becomes one ListaCuits added to this response;
            // fields whose elements are absent keep their defaults.
            var listarEmpresasClienteGOResponse = new ListarEmpresasClienteGOResponse();
            var listaCuits = new ListaCuits();
            try { 
                // The container is reached by position: last child, then its last child, then
                // first child, then first child again, then that node's second child. A reply
                // shaped differently at any step throws here.
                for (int i = 0; i < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes.Count; i++)
                {
                    // A fresh instance per entry keeps the added items separate; reusing one would
                    // add the same object for every entry.
                    listaCuits = new ListaCuits();
                    for (int j = 0; j < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes.Count; j++)
                    {
                        // Matching is on the qualified name with the _0 prefix, so the reply must
                        // use exactly that prefix; unknown elements are ignored.
                        switch (xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes[j].Name)
                        {
                            case "_0:NumeroCuit":
                                listaCuits.NumeroCuit = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes[j].InnerText;
                                break;
                            case "_0:NumeroCuilUsuario":
                                listaCuits.NumeroCuilUsuario = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes[j].InnerText;
                                break;
                            case "_0:CodigoNacionalidad":
                                listaCuits.CodigoNacionalidad = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes[j].InnerText;
                                break;
                            case "_0:MarcaOfficeToken":
                                listaCuits.MarcaOfficeToken = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes[j].InnerText;
                                break;
                            case "_0:MarcaHardToken":
                                listaCuits.MarcaHardToken = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[1].ChildNodes[i].ChildNodes[j].InnerText;
                                break;
                            default:
                                break;
                        }
                    }
                    listarEmpresasClienteGOResponse.ListaCuits.Add(listaCuits);
                }
            }
            catch (System.Exception)
            {}

            // Since the catch above swallows errors, a walk that fails midway returns the entries
            // added so far, or an empty list.
            return listarEmpresasClienteGOResponse;
        }
    }
}
