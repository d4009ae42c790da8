/*
 * Routes one POST body to either client creation or client modification, chosen by its Accion
 * field, and returns the downstream result as a JSON object. For ALTA, crearClienteRequest,
 * CargarDireccion and CargarTelefonos map the body's section into a physical-person or
 * legal-entity payload, which is sent with a preloaded _header patched from configuration. For
 * MODIFICACION, the nested Request section is attached to the modification request, which is sent
 * with the CRM user. ServiceName is set before either helper runs, because it names the log
 * entries and selects the configuration entry. Both paths log start, error and end, and turn
 * errors into a JSON result with code 999.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Plugings.Persona.Alta;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.Personas;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Fisica;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Juridica;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Request;
using Fenberel.Wrapper.Negocio.BUS.Personas;
using Fenberel.Wrapper.Negocio.NVSM.Persona;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.BUS
{
    public class GestionClienteController : ControllerGenerica
    {
        private Logueo _logueo;
        /// <summary>
        /// This is a default only: GestionDeCliente overwrites it with CrearCliente or
        /// ModificarCliente before any log entry or configuration lookup reads it.
        /// </summary>
        private string ServiceName = "CrearCliente";

        /// <summary>
        /// Unlike the other controllers, this one does not set the log origin here; each branch of
        /// GestionDeCliente sets it, API for ALTA and CRM for MODIFICACION.
        /// </summary>
        public GestionClienteController()
        {
        }

        [HttpPost]
        [Route("api/GestionDeCliente")]
        public object GestionDeCliente([FromBody]object request)
        {
            // Stays null, and is returned as null, when the body has no Accion or its value
            // matches neither case.
            object resultado = null;

            if (request.ToString().Contains("Accion"))
            {
                // Values are compared case-sensitively, so alta, for example, falls through the
                // switch and the method returns null.
                var accion = JObject.Parse(request.ToString())["Accion"].ToString();
                switch (accion)
                {
                    case "ALTA":
                        {
                            ServiceName = "CrearCliente";
                            _loggerServices.objLogueo.setOrigen(OrigenExterno.API);
                            // The explicit cast throws InvalidCastException if ObtenerSeccion
                            // returns an object of another type, and nothing in this method
                            // catches it.
                            var _request = (CrearPersonaRequest)Funciones.ObtenerSeccion(request.ToString(), "replicaNVAltaCliente");
                            resultado = CrearCliente(_request);
                        }
                        break;
                    case "MODIFICACION":
                        {
                            ServiceName = "ModificarCliente";
                            _loggerServices.objLogueo.setOrigen(OrigenExterno.CRM);
                            var _request = (ModificacionPersonasRequest)Funciones.ObtenerSeccion(request.ToString(), "replicaNVModificacionCliente");
                            dynamic requestPersona;
                            // Only the exact value JURIDICA selects the legal-person section; any
                            // other value, null included, reads the physical-person one.
                            if (_request.TipoPersona == "JURIDICA")
                            {
                                // The person-specific data is taken from the body's nested Request
                                // property, not from its top level.
                                requestPersona = Funciones.ObtenerSeccion(JObject.Parse(request.ToString())["Request"].ToString(), "replicaNVModificacionJuridica");
                            }
                            else
                            {
                                requestPersona = Funciones.ObtenerSeccion(JObject.Parse(request.ToString())["Request"].ToString(), "replicaNVModificacionFisica");
                            }
                            _request.Request = requestPersona;
                            resultado = ModificarCliente(_request);
                        }
                        break;
                }
            }

            return resultado;
        }

        /// <summary>
        /// Wraps the creation call in start and end logging and always returns a JObject: the
        /// service's Resultado on success, or a Valido/Codigo/Descripcion object with code 999 on
        /// any exception.
        /// </summary>
        private object CrearCliente(CrearPersonaRequest request)
        {
            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;
            try
            {
                //PRECARGAMOS EL HEADER
                PrecargarHeader(request.TipodocumentoId + request.NumeroDocumento, false);

                // These assignments follow PrecargarHeader, so the configured values replace
                // whatever it loaded. The single setting AC_ModuloAplicativo_And_Canal supplies
                // the consumer, provider and channel ids at both header levels.
                _header.ModuloAplicativo.IdConsumidor = Configuracion.Obtener<string>("AC_ModuloAplicativo_And_Canal");
                _header.ModuloAplicativo.IdProveedor = Configuracion.Obtener<string>("AC_ModuloAplicativo_And_Canal");
                _header.Origen.Canal = Configuracion.Obtener<string>("AC_ModuloAplicativo_And_Canal");
                _header.Origen.OrganizacionInterna.tipo = Configuracion.Obtener<string>("AC_OrganizacionInterna_Tipo");
                _header.Origen.OrganizacionInterna.id = Configuracion.Obtener<string>("AC_OrganizacionInterna_Id");
                _header.Origen.ModuloAplicativo.IdConsumidor = Configuracion.Obtener<string>("AC_ModuloAplicativo_And_Canal");
                _header.Origen.ModuloAplicativo.IdProveedor = Configuracion.Obtener<string>("AC_ModuloAplicativo_And_Canal");

                //LOG PARA LA LIBRERIA
                AltaClienteNegocio api = new AltaClienteNegocio(Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), this._loggerServices);

                // crearClienteRequest returns either a CrearPersonaFisica or a
                // CrearPersonaJuridica typed as object, so the person kind is decided there.
                CrearPersonaResponse result = api.CrearCliente(_header, crearClienteRequest(request));
                string JsonSerializado = JsonConvert.SerializeObject(result.Resultado);

                // Only Resultado reaches the caller. A null Resultado serializes to null, which
                // JObject.Parse rejects, so it produces the 999 response.
                resultado = JObject.Parse(JsonSerializado.ToString());
            }
            catch (Exception msg)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + msg, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                // Valido is the string false here, not a boolean, and the exception message is
                // wrapped as Exception:message.
                resultado = new JObject(
                    new JProperty("Valido", "false"),
                    new JProperty("Codigo", "999"),
                    new JProperty("Descripcion", "Exception:" + msg.Message + "."));
            }
            finally
            {
                //LOG DE TERMINO LLAMADA SERVICIO
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }
            return resultado;
        }
        /// <summary>
        /// Maps the flat request onto the nested creation payload. FISICA in any letter case gives
        /// a physical person; every other value gives a legal entity. A null TipoPersona throws on
        /// ToUpper, and CrearCliente's catch turns that into the 999 response.
        /// </summary>
        private object crearClienteRequest(CrearPersonaRequest request)
        {
            object result = null;
            if (request.TipoPersona.ToUpper() == "FISICA")
            {
                CrearPersonaFisica persona = new CrearPersonaFisica();
                persona.Email = request.CorreoElectronico;

                //DOCUMENTOS
                Documentos documentos = new Documentos();
                documentos.Documento.Numero = request.NumeroDocumento;
                documentos.Documento.Tipo = request.TipodocumentoId;

                //NOMBRE
                NombrePersona nombre = new NombrePersona();
                nombre.Nombre = request.Nombre;
                nombre.Apellido = request.Apellido;

                //DATOS NACIMIENTO
                DatosNacimiento datosNacimiento = new DatosNacimiento();
                datosNacimiento.CodigoPais = request.PaisNacimientoId;
                datosNacimiento.CodigoNacionalidad = request.NacionalidadId;
                datosNacimiento.FechaNacimiento = request.FechaNacimiento;

                //ORGANIZACIÓN
                persona.PersonaFisicaConOrganizacionCredito.Persona.DatosNacimiento = datosNacimiento;
                persona.PersonaFisicaConOrganizacionCredito.Persona.Documentos = documentos;
                persona.PersonaFisicaConOrganizacionCredito.Persona.NombrePersona = nombre;
                persona.PersonaFisicaConOrganizacionCredito.Persona.CodigoSexo = request.SexoId;
                persona.PersonaFisicaConOrganizacionCredito.Persona.CodigoEstadoCivil = request.EstadoCivilId;
                persona.PersonaFisicaConOrganizacionCredito.Persona.IdentificacionTributariaTipo = request.TipoIdentificacionTributariaId;
                persona.PersonaFisicaConOrganizacionCredito.Persona.IdentificacionTributariaNumero = request.NumeroIdentificacionTributaria;

                persona.Direccion = CargarDireccion(request);
                persona.Telefonos = CargarTelefonos(request);

                result = persona;
            }
            else
            {
                // This path maps only NaturalezaJuridica, Nombre, the tax id pair, address and
                // phones; the request's email, document, birth, sex and marital-status fields are
                // not used.
                CrearPersonaJuridica persona = new CrearPersonaJuridica();

                //ORGANIZACIÓN
                persona.PersonaJuridicaConOrganizacionCredito.Persona.NaturalezaJuridica = request.NaturalezaJuridica;
                persona.PersonaJuridicaConOrganizacionCredito.Persona.Nombre = request.Nombre;
                persona.PersonaJuridicaConOrganizacionCredito.Persona.IdentificacionTributariaTipo = request.TipoIdentificacionTributariaId;
                persona.PersonaJuridicaConOrganizacionCredito.Persona.IdentificacionTributariaNumero = request.NumeroIdentificacionTributaria;

                persona.Direccion = CargarDireccion(request);
                persona.Telefonos = CargarTelefonos(request);

                result = persona;
            }
            return result;
        }
        /// <summary>
        /// Returns null when the request has no address, leaving the payload's Direccion null;
        /// otherwise it copies each address field into a new Direccion.
        /// </summary>
        private Direccion CargarDireccion(CrearPersonaRequest request)
        {
            Direccion result = null;
            if (request.Direccion != null)
            {
                result = new Direccion();
                result.Calle = request.Direccion.Calle;
                result.CodigoPais = request.Direccion.CodigoPais;
                result.CodigoPostal = request.Direccion.CodigoPostal;
                result.CodigoProvincia = request.Direccion.CodigoProvincia;
                result.CodigoUsoPersona = request.Direccion.CodigoUsoPersona;
                result.Complemento = request.Direccion.Complemento;
                result.Departamento = request.Direccion.Departamento;
                result.EntreCalle1 = request.Direccion.EntreCalle1;
                result.EntreCalle2 = request.Direccion.EntreCalle2;
                result.NombreLocalidad = request.Direccion.NombreLocalidad;
                result.NumeroPuerta = request.Direccion.NumeroPuerta;
                result.Piso = request.Direccion.Piso;
            }
            return result;
        }
        /// <summary>
        /// Hands back the request's own list instance, not a copy, so a change to either list is
        /// seen through both. The result is null whenever the request has no phones.
        /// </summary>
        private List<Telefono> CargarTelefonos(CrearPersonaRequest request)
        {
            List<Telefono> result = null;
            if (request.Telefonos != null)
            {
                result = request.Telefonos;
            }
            return result;
        }
        /// <summary>
        /// Sends the modification with the inherited usuarioCRM and reduces the reply to a
        /// ResultadoPersona holding Descripcion, Codigo, Valido and MessageId. That object is
        /// returned as a JObject on success and on error alike.
        /// </summary>
        private object ModificarCliente(ModificacionPersonasRequest request)
        {
            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;

            var resultadoPersona = new ResultadoPersona();
            try
            {
                //LOG PARA LA LIBRERIA
                ModificacionPersonasNegocio api = new ModificacionPersonasNegocio(Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), this._loggerServices);

                var result = api.ModificarCliente(request,usuarioCRM);
                resultadoPersona.Descripcion = result.descripcion;
                resultadoPersona.Codigo = result.codigo;
                // Valido is true only for the exact code 00; 0, 000 or null all give false.
                resultadoPersona.Valido = result.codigo == "00" ? true : false;
                resultadoPersona.MessageId = result.messageId;

                var JsonSerializado = JsonConvert.SerializeObject(resultadoPersona);

                resultado = JObject.Parse(JsonSerializado.ToString());
            }
            catch (Exception msg)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + msg, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                resultadoPersona.Descripcion = msg.Message;
                resultadoPersona.Codigo = "999";
                resultadoPersona.Valido = false;
                // With no reply to read, the message id comes from the current log entry, so the
                // error response still carries one.
                resultadoPersona.MessageId = _loggerServices.objLogueo.MessageId;
                var JsonSerializado = JsonConvert.SerializeObject(resultadoPersona);

                resultado = JObject.Parse(JsonSerializado.ToString());
            }
            finally
            {
                //LOG DE TERMINO LLAMADA SERVICIO
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }

            return resultado;
        }
    }
}
