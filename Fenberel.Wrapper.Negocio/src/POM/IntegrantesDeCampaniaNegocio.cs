/*
 * Fetches campaign data from a remote service and, for the officer-team case, enriches it with
 * person and position details. Each public method logs the URL and request, calls a base-class
 * request helper with the token, and parses the response text as JSON. It builds a typed result
 * from that JSON, then stamps the logging message id on it in a finally block.
 * GetCampaignsByOfficerList chains GetOfficerCampaigns, ValidarRespuestaCampaniasPorOficial and
 * ObtenerDatosCampanias. ObtenerDatosCampanias calls the executive lookup once per campaign and
 * the member lookup once per treatment.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Excepciones;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum;
using Fenberel.Wrapper.Negocio.CRM;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class IntegrantesDeCampaniaNegocio : POMBaseRepository
    {
        /// <summary>
        /// Shared log context for every method here; it is dereferenced without null checks, so the
        /// public methods need an instance built with the two-argument constructor.
        /// </summary>
        private DataLogInterno DataLogInterno;

        public IntegrantesDeCampaniaNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        public IntegrantesDeCampaniaNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
        }

        public Campanias GetCustomerCampaigns(string token, string member_id, string body)
        {
            var objCampanias = new Campanias();

            // Substitutes member_id into every "{0}" placeholder of the configured URL; for a
            // template "base/{0}/campaigns" and member_id "42" the result is "base/42/campaigns",
            // and a URL without a placeholder is used unchanged.
            string url = Ambiente.URL.Replace("{0}", member_id).ToString();
            var data = DataLogInterno.objLogueo.Get(url, TipoLog.ParametrosEntrada);
            DataLogInterno.SetDataLog(data);
            data = DataLogInterno.objLogueo.Get(body, TipoLog.RequestJson);
            DataLogInterno.SetDataLog(data);

            try
            {
                data = DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio");
                DataLogInterno.SetDataLog(data);
                // Each step is logged by building an entry with objLogueo.Get and recording it
                // with SetDataLog, so the log shows whether a failure happened before or after the
                // remote call.
                var response = base.EjecutarSolicitud(url, body, token);
                data = DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio");
                DataLogInterno.SetDataLog(data);
                data = DataLogInterno.objLogueo.Get(response, TipoLog.ResponseJson);
                DataLogInterno.SetDataLog(data);
                data = DataLogInterno.objLogueo.Get($"Voy a deserializar el response");
                DataLogInterno.SetDataLog(data);
                // Parsing and then calling ToString checks that the response is valid JSON, so a
                // parse error lands in the catch, and hands Campanias re-formatted JSON text
                // rather than the raw string.
                dynamic jsonResponse = JsonConvert.DeserializeObject(response);
                objCampanias = new Campanias(jsonResponse.ToString());
            }
            catch (Exception ex)
            {
                data = DataLogInterno.objLogueo.Get($"Error en GetCustomerCampaigns", TipoLog.ErrorFuncionalidad);
                DataLogInterno.SetDataLog(data, Serilog.Events.LogEventLevel.Error, ex);
                // Rethrows as a plain Exception with the same message and the original as
                // InnerException, so callers lose the specific exception type.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure; after a failure the id goes onto the initial
                // empty object, which is not returned because the exception keeps propagating.
                objCampanias.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                data = DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.ParametrosEntrada);
                DataLogInterno.SetDataLog(data);
            }

            return objCampanias;
        }

        public CampaniasPorOficial GetOfficerCampaigns(string token, string officer_id, string body)
        {
            var objEstruc = new CampaniasPorOficial();

            // Same placeholder substitution as GetCustomerCampaigns, using officer_id.
            string url = Ambiente.URL.Replace("{0}", officer_id).ToString();
            var data = DataLogInterno.objLogueo.Get(url, TipoLog.ParametrosEntrada);
            DataLogInterno.SetDataLog(data);
            data = DataLogInterno.objLogueo.Get(body, TipoLog.RequestJson);
            DataLogInterno.SetDataLog(data);

            try
            {
                data = DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio");
                DataLogInterno.SetDataLog(data);
                var response = base.EjecutarSolicitud(url, body, token);
                data = DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio");
                DataLogInterno.SetDataLog(data);
                data = DataLogInterno.objLogueo.Get(response, TipoLog.ResponseJson);
                DataLogInterno.SetDataLog(data);
                data = DataLogInterno.objLogueo.Get($"Voy a deserializar el response");
                DataLogInterno.SetDataLog(data);
                dynamic jsonResponse = JsonConvert.DeserializeObject(response);
                objEstruc = new CampaniasPorOficial(jsonResponse.ToString());
            }
            catch (Exception ex)
            {
                data = DataLogInterno.objLogueo.Get($"Error en GetOfficerCampaigns", TipoLog.ErrorFuncionalidad);
                DataLogInterno.SetDataLog(data, Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                objEstruc.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                data = DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.ParametrosEntrada);
                DataLogInterno.SetDataLog(data);
            }

            return objEstruc;
        }

        public RespuestaCampania CampaignAnswer(string token, string body)
        {
            var objRespuestaCampanias = new RespuestaCampania();

            // Uses the configured URL as is, with no placeholder substitution, and sends the body
            // through EjecutarPost rather than EjecutarSolicitud.
            string url = Ambiente.URL.ToString();
            var data = DataLogInterno.objLogueo.Get(url, TipoLog.ParametrosEntrada);
            DataLogInterno.SetDataLog(data);
            data = DataLogInterno.objLogueo.Get(body, TipoLog.RequestJson);
            DataLogInterno.SetDataLog(data);

            try
            {
                data = DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio");
                DataLogInterno.SetDataLog(data);
                var response = base.EjecutarPost(Ambiente.URL, body, token);
                data = DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio");
                DataLogInterno.SetDataLog(data);
                data = DataLogInterno.objLogueo.Get(response, TipoLog.ResponseJson);
                DataLogInterno.SetDataLog(data);
                data = DataLogInterno.objLogueo.Get($"Voy a deserializar el response");
                DataLogInterno.SetDataLog(data);
                dynamic jsonResponse = JsonConvert.DeserializeObject(response);
                objRespuestaCampanias = new RespuestaCampania(jsonResponse.ToString());
            }
            catch (Exception ex)
            {
                data = DataLogInterno.objLogueo.Get($"Error en CampaignAnswer", TipoLog.ErrorFuncionalidad);
                DataLogInterno.SetDataLog(data, Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                objRespuestaCampanias.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                data = DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.ParametrosEntrada);
                DataLogInterno.SetDataLog(data);
            }

            return objRespuestaCampanias;
        }

        /// <summary>
        /// Returns the officer's campaigns with resolved executive and member details. Missing data
        /// yields a result carrying a Warning event and a service fault yields an Error event, both
        /// tagged with the message id as a Guid. Any other exception is logged and rethrown.
        /// </summary>
        public CampaniasPorOficialMiEquipo GetCampaignsByOfficerList(string token, string officer_id, string body)
        {
            var domainCampaniasPorOficialMiEquipo = new CampaniasPorOficialMiEquipo();
            var domainCampaniasPorOficial = new CampaniasPorOficial();

            var data = DataLogInterno.objLogueo.Get($"Voy a ejecutar la función para obtener Campanias por Oficial Mi Equipo");
            DataLogInterno.SetDataLog(data);

            try
            {
                // Failures inside GetOfficerCampaigns arrive already wrapped as plain Exception,
                // so they reach the last catch rather than the two specific ones.
                domainCampaniasPorOficial = GetOfficerCampaigns(token, officer_id, body);

                ValidarRespuestaCampaniasPorOficial(domainCampaniasPorOficial);

                domainCampaniasPorOficialMiEquipo.Datum.campanias.AddRange(ObtenerDatosCampanias(domainCampaniasPorOficial));
            }
            catch (ExcepcionRespuestaSinDatos ex)
            {
                data = DataLogInterno.objLogueo.Get($"Error en GetCampaignsByOfficerList", TipoLog.ErrorFuncionalidad);
                DataLogInterno.SetDataLog(data, Serilog.Events.LogEventLevel.Error, ex);

                // new Guid requires MessageId to be a GUID string, otherwise it throws
                // FormatException from inside this catch. The finally block still runs but stamps
                // the id on domainCampaniasPorOficialMiEquipo, not on this returned object.
                return new CampaniasPorOficialMiEquipo(new Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Warning), new Guid(DataLogInterno.objLogueo.MessageId));
            }
            catch (ExcepcionFalloEnServicio ex)
            {
                data = DataLogInterno.objLogueo.Get($"Error en GetCampaignsByOfficerList", TipoLog.ErrorFuncionalidad);
                DataLogInterno.SetDataLog(data, Serilog.Events.LogEventLevel.Error, ex);

                return new CampaniasPorOficialMiEquipo(new Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(DataLogInterno.objLogueo.MessageId));
            }
            catch (Exception ex)
            {
                data = DataLogInterno.objLogueo.Get($"Error en GetCampaignsByOfficerList", TipoLog.ErrorFuncionalidad);
                DataLogInterno.SetDataLog(data, Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                domainCampaniasPorOficialMiEquipo.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                data = DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.ParametrosEntrada);
                DataLogInterno.SetDataLog(data);
            }

            return domainCampaniasPorOficialMiEquipo;
        }

        #region Métodos privados

        /// <summary>
        /// Sorts an officer response into outcomes: a failed ValidarResponsePOM with a non-null but
        /// empty Datum means no data. Any other failed validation is a service failure, and the
        /// serialized response is kept in DataLogInterno.Response.
        /// </summary>
        private void ValidarRespuestaCampaniasPorOficial(CampaniasPorOficial campaniasPorOficial)
        {
            var data = DataLogInterno.objLogueo.Get($"Voy a validar la respuesta de {nameof(this.GetOfficerCampaigns)}");
            DataLogInterno.SetDataLog(data);

            if (!Funciones.ValidarResponsePOM(campaniasPorOficial))
            {
                // Checked first so that an empty list is reported as a Warning rather than an
                // Error by GetCampaignsByOfficerList.
                if (campaniasPorOficial.Datum != null && campaniasPorOficial.Datum.Count == 0)
                {
                    throw new ExcepcionRespuestaSinDatos("El servicio no retorno datos");
                }

                DataLogInterno.Response = JsonConvert.SerializeObject(campaniasPorOficial);

                throw new ExcepcionFalloEnServicio("El objeto Datum es null o la respuesta posee errores");
            }

            // A response that passes validation with zero campaigns is still treated as no data.
            if (campaniasPorOficial.Datum.Count == 0)
                throw new ExcepcionRespuestaSinDatos("El servicio no retorno datos");
        }

        /// <summary>
        /// Builds one DatosCampania per campaign, with the executive from its first official and
        /// the members from all its treatments. Campaigns with no resolved member are dropped: if
        /// one of three campaigns resolves no member, two are returned. If none remain,
        /// ExcepcionRespuestaSinDatos is thrown, which the caller turns into a Warning.
        /// </summary>
        private List<DatosCampania> ObtenerDatosCampanias(CampaniasPorOficial campaniasPorOficial)
        {
            var data = DataLogInterno.objLogueo.Get($"Voy a obtener datos de las campanias");
            DataLogInterno.SetDataLog(data);

            var DatosCampanias = new List<DatosCampania>();

            foreach (var campania in campaniasPorOficial.Datum)
            {
                var DatosCampania = new DatosCampania();

                DatosCampania.ejecutivo = ObtenerDatosEjecutivo(campania);

                foreach (var tratamiento in campania.treatments)
                {
                    DatosCampania.integrantes.AddRange(ObtenerDatosIntegrantesDeCampania(tratamiento));
                }

                if (DatosCampania.integrantes.Any())
                {
                    DatosCampanias.Add(DatosCampania);
                }
            }

            if (!DatosCampanias.Any())
                throw new ExcepcionRespuestaSinDatos("No se resolvieron los integrantes de las campanias obtenidas por el servicio");

            data = DataLogInterno.objLogueo.Get($"Finalicé la obtención de datos de las campanias");
            DataLogInterno.SetDataLog(data);

            return DatosCampanias;
        }

        /// <summary>
        /// Each member is tagged with the treatment code and filled in place by the lookup; one
        /// EntidadPersonaNegocio serves all members of the treatment.
        /// </summary>
        private List<DatosIntegranteDeCampania> ObtenerDatosIntegrantesDeCampania(Treatment tratamiento)
        {
            var membersPorTratamiento = tratamiento.members;

            var datosIntegranteDeCampanias = new List<DatosIntegranteDeCampania>();
            var entidadPersonaNegocio = new EntidadPersonaNegocio<QueryExpression, EntityCollection>();

            foreach (var member in membersPorTratamiento)
            {
                var datosIntegranteDeCampania = new DatosIntegranteDeCampania(member.member_id, tratamiento.treatment_code);
                entidadPersonaNegocio.ObtenerInformacionIntegranteDeCampania(datosIntegranteDeCampania);

                // Members whose id is still null or empty after the lookup are left out, so a
                // campaign can end up with fewer members than the service returned.
                if (string.IsNullOrEmpty(datosIntegranteDeCampania.id))
                {
                    continue;
                }

                datosIntegranteDeCampanias.Add(datosIntegranteDeCampania);
            }

            return datosIntegranteDeCampanias;
        }

        private DatosEjecutivo ObtenerDatosEjecutivo(DatumCampaniasPorOficial campania)
        {
            var entidadPuestoNegocio = new EntidadPuestoNegocio<QueryExpression, EntityCollection>();

            // Only the first official is used; with an empty officials list FirstOrDefault passes
            // the element type's default value to the DatosEjecutivo constructor.
            var datosEjecutivo = new DatosEjecutivo(campania.officials.FirstOrDefault());
            entidadPuestoNegocio.ObtenerDatosEjecutivo(datosEjecutivo);

            return datosEjecutivo;
        }

        #endregion Métodos privados
    }
}
