/*
 * Resets a card PIN through a SOAP call and returns the mapped result. The request text comes from
 * the environment's Datosdeconfiguracion template: {0} takes the serialized header, {1} takes the
 * serialized body built by CrearRequest, and every "_01" is then rewritten to "_0". The inherited
 * Ejecutar returns an XmlDocument, which BlanqueoDePINMapeo reads into the response. When mapping
 * does not set Exitoso, a new response carrying an AdvertenciaRol event and the result-operation
 * data is returned instead. Errors are logged and rethrown wrapped, and a finally block copies the
 * log's message id.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.BlanqueoDePIN.Request;
using Fenberel.Wrapper.Entidades.BUS.BlanqueoDePIN.Response;
using System;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.BlanqueoDePIN
{
    public class BlanqueoDePINNegocio : BUSBaseRepository
    {
        /// <summary>
        /// Stays null when the one-argument constructor is used; every use is guarded by ?. or a
        /// null check.
        /// </summary>
        private DataLogInterno DataLogInterno;
        public BlanqueoDePINNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }
        /// <summary>
        /// This constructor is the only one that sets DataLogInterno; without it BlanquearPIN
        /// writes no internal log.
        /// </summary>
        public BlanqueoDePINNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            // Records the environment URL as the log's service, so the log object must not be
            // null.
            DataLogInterno.Servicio = this.Ambiente.URL;
        }

        public BlanquearPINResponse BlanquearPIN( EncabezadoBusRequest header, string IdPersona, string NroTarjeta, string Tipo, string NroDocumento, string TipoDocumento)
        {
            BlanquearPINResponse response = new BlanquearPINResponse();
            XmlDocument respuesta = new XmlDocument();
            // The URL is only logged here; the call itself goes through Ejecutar.
            string url = Ambiente.URL;

            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.LogServicio));

            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                string datosDeConfiguracion = this.Ambiente.Datosdeconfiguracion;
                // The template's {0} placeholder receives the header, serialized with prefix _01.
                datosDeConfiguracion = datosDeConfiguracion.Replace("{0}", Misc.Serializar<EncabezadoBusRequest>(header, "http://ws.bank.example/webservices/globales/bgbaheader/2_0_0", "_01"));
                BlanquearPINRequest request = CrearRequest(IdPersona, NroTarjeta, Tipo, NroDocumento, TipoDocumento, header);
                // The rename applies to every "_01" in the whole text, including the header
                // inserted at {0}; for example, "<_01:Datos>" becomes "<_0:Datos>".
                datosDeConfiguracion = datosDeConfiguracion.Replace("{1}", Misc.Serializar<BlanquearPINRequest>(request, "http://ws.bank.example/webservices/globales/bgbaheader/2_0_0", "_01")).Replace("_01", "_0");
                // The complete request text is logged before it is sent.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(datosDeConfiguracion, TipoLog.LogResSoapComplet));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));


                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                respuesta = Ejecutar(datosDeConfiguracion);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(respuesta.InnerXml, TipoLog.LogResSoapOrigen));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Mapeo de respuesta del Servicio."));
                BlanqueoDePINMapeo mapeo = new BlanqueoDePINMapeo(respuesta);
                // The mapper fills the same response object that was passed in.
                mapeo.EvaluarRespuesta(response);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Mapeo de respuesta del Servicio."));

                if (mapeo.Exitoso)
                {
                    response = mapeo._response;
                }
                else
                {
                    // The warning response carries over the result-operation data that mapping
                    // read, when that data was present.
                    response = new BlanquearPINResponse(new Entidades.Evento(Entidades.Enums.TipoEventoEnum.AdvertenciaRol), response.QUATEVOResultadoOperacion);
                }
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(BlanqueoDePINNegocio).Name), TipoLog.LogError), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // On the exception path, response is still the object created at the start, so the
                // message id is set on it.
                if (DataLogInterno != null) response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.LogServicio));
            }

            return response;
        }
        
        /// <summary>
        /// Copies the terminal data from the header (operation id, IP and name) and the operator's
        /// document into the request, along with the card number and a fixed member value.
        /// </summary>
        private BlanquearPINRequest CrearRequest( string IdPersona, string NroTarjeta, string Tipo, string NroDocumento, string TipoDocumento, EncabezadoBusRequest header)
        {
            BlanquearPINRequest blanqueoDePINRequest = new BlanquearPINRequest();


            #region mapeo request

            // Reads .Value directly, so IdOperacion must hold a value when this method is called.
            blanqueoDePINRequest.Datos.Terminal.idSession = header.Identificadores.IdOperacion.Value;
            blanqueoDePINRequest.Datos.Terminal.DireccionIP = header.Equipo.ip;
            blanqueoDePINRequest.Datos.Terminal.DatosTerminal = header.Equipo.nombre;
            blanqueoDePINRequest.Datos.Operador.NroDocumento = NroDocumento;
            blanqueoDePINRequest.Datos.Operador.TipoDocumento = TipoDocumento;
            blanqueoDePINRequest.Datos.Tarjeta.Numero= NroTarjeta;
            blanqueoDePINRequest.Datos.Tarjeta.Miembro = "001";

            #endregion mapeo request
            return blanqueoDePINRequest;
        }
    }
}
