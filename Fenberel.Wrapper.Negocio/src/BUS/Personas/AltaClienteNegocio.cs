/*
 * Registers a new client, either a natural or a legal person, through a bus service.
 * SerializarRequest builds the XML body by the request's runtime type name. CrearCliente puts that
 * body, with the serialized header, into the environment template, calls Ejecutar and maps the
 * reply through AltaPersonasMapeo. The body is built from string templates with {Persona},
 * {Direccion}, {Telefonos} and {Email} placeholders. These are filled with Misc.Serializar
 * fragments and then reshaped with plain string replacements. Logging is optional: each
 * DataLogInterno call uses the null-conditional operator, so with the one-argument constructor
 * nothing is logged.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.Personas;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Fisica;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta.Juridica;
using System;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.Personas
{
    public class AltaClienteNegocio : BUSBaseRepository
    {
        private DataLogInterno DataLogInterno;
        public AltaClienteNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// Stores the logger as given; unlike the FIMA business class, it does not set the logger's
        /// Servicio field.
        /// </summary>
        public AltaClienteNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
        }

        /// <summary>
        /// request must be a CrearPersonaFisica or CrearPersonaJuridica instance. For any other
        /// type the body is empty, {1} is replaced with an empty string and the call is still made.
        /// </summary>
        public CrearPersonaResponse CrearCliente(EncabezadoBusRequest header, object request)
        {
            CrearPersonaResponse response = new CrearPersonaResponse();
            XmlDocument xmlDocumentResponse = new XmlDocument();

            string Url = Ambiente.URL;
            // Because of the null-conditional call, when DataLogInterno is null the argument,
            // which itself reads DataLogInterno.objLogueo, is never evaluated.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Url, TipoLog.Informacion));

            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));

                string stringXml = this.Ambiente.Datosdeconfiguracion;
                stringXml = stringXml.Replace("{0}", Misc.Serializar(header, "http://ws.ixdebex.com.ar/webservices/globales/bgbaheader/2_0_0", "_01"));
                string body = SerializarRequest(request);
                stringXml = stringXml.Replace("{1}", body);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(stringXml, TipoLog.IN));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header")); ;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                xmlDocumentResponse = base.Ejecutar(stringXml);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocumentResponse.InnerXml, TipoLog.OUT));

                // Defino si hubo errores técnicos para registrar en telemetría
                if (Entidades.Funciones.VerificarRespuestaBUS(xmlDocumentResponse))
                {
                    // Logs the same reply text a second time, now at Error level, when the check
                    // reports a problem; mapping continues in both cases.
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocumentResponse.InnerXml, TipoLog.OUT), Serilog.Events.LogEventLevel.Error);
                }

                AltaPersonasMapeo Mapeador = new AltaPersonasMapeo(xmlDocumentResponse);
                Mapeador.EvaluarRespuesta(response);

                // No code was set by the mapper, for example because no result node with exactly
                // three children was found, or the code was 00 but Datos had no IdPersona. The
                // caller then gets generic code 999.
                if (string.IsNullOrEmpty(response.Resultado.Codigo))
                {
                    response.Resultado.Codigo = "999";
                    response.Resultado.Descripcion = "Se produjo un error no contemplado.";
                }

                return response;
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(AltaClienteNegocio).Name}", TipoLog.Mensaje), Serilog.Events.LogEventLevel.Error, ex);
                // Logs at Error level with the exception, then rethrows it wrapped with the same
                // message and the original as inner exception.
                throw new Exception(ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Produces only the operation element that replaces {1}; the envelope and header come from
        /// the configuration template.
        /// </summary>
        private string SerializarRequest(object request)
        {
            string body = string.Empty;
            string nameSpace = string.Empty;
            string prefijo = string.Empty;
            string AltaCliente = string.Empty;

            // Dispatch compares the simple type name, so a subclass or any other type falls
            // through both cases and the empty body is returned.
            switch (request.GetType().Name)
            {
                case "CrearPersonaFisica":
                    AltaCliente = "<_0:CrearPersonaFisica>" +
                                  "<_0:PersonaFisicaConOrganizacionCredito>{Persona}</_0:PersonaFisicaConOrganizacionCredito>" +
                                  "{Direccion}" + Environment.NewLine +
                                  "{Telefonos}" + Environment.NewLine +
                                  "{Email}" + Environment.NewLine +
                                  "</_0:CrearPersonaFisica>";
                    // Inserts a line break after every '>' and between a placeholder and a
                    // following tag before any placeholder is filled, so only the template's own
                    // tags are reflowed. For example, '{Persona}</_0:...>' becomes '{Persona}', a
                    // newline, then '</_0:...>'.
                    AltaCliente = AltaCliente.Replace(">", ">" + Environment.NewLine).Replace("}<", "}" + Environment.NewLine + "<");
                    CrearPersonaFisica PersonaFisica = (CrearPersonaFisica)request;

                    nameSpace = "http://ws.ixdebex.com.ar/webservices/abmcinfoclientes/personafisicama/2_0_0";
                    prefijo = "_04";
                    // Only the inner Persona is serialized, with the personafisicama namespace and
                    // prefix _04; its wrapper element comes from the template.
                    string strPersonaFisica = Misc.Serializar(PersonaFisica.PersonaFisicaConOrganizacionCredito.Persona, nameSpace, prefijo);
                    AltaCliente = AltaCliente.Replace("{Persona}", strPersonaFisica);

                    if (PersonaFisica.Direccion != null)
                    {
                        // A postal code containing a dash keeps only the piece after the first
                        // dash: 'A-1043' becomes '1043', and 'A-B-C' becomes 'B'. The change is
                        // written back into the request object itself.
                        if (PersonaFisica.Direccion.CodigoPostal != null)
                        { bool CodigoPostalNuevo = PersonaFisica.Direccion.CodigoPostal.Split('-').Length > 1; 
                            if (CodigoPostalNuevo) { PersonaFisica.Direccion.CodigoPostal = PersonaFisica.Direccion.CodigoPostal.Split('-')[1];
                            }
                        }

                        // The address is serialized with the base-types namespace as _03 and
                        // wrapped in a _04:Domicilio element.
                        nameSpace = "http://ws.ixdebex.com.ar/webservices/globales/bgbatiposbase/2_0_0";
                        prefijo = "_03";
                        string strDireccion = Misc.Serializar(PersonaFisica.Direccion, nameSpace, prefijo);
                        AltaCliente = AltaCliente.Replace("{Direccion}", "<_04:Domicilio>" + Environment.NewLine + strDireccion + Environment.NewLine + "</_04:Domicilio>" + Environment.NewLine);
                    }
                    else
                    {
                        // Without an address the placeholder is removed, leaving only the
                        // surrounding line breaks.
                        AltaCliente = AltaCliente.Replace("{Direccion}", string.Empty);
                    }

                    // In this branch the Email element is emitted whether or not address and
                    // phones exist, with its value escaped for XML.
                    AltaCliente = AltaCliente.Replace("{Email}", "<_04:Email>" + SecurityElement.Escape(PersonaFisica.Email) + "</_04:Email>");

                    if (PersonaFisica.Telefonos != null)
                    {
                        nameSpace = "http://ws.ixdebex.com.ar/webservices/abmcinfoclientes/personafisicama/2_0_0";
                        prefijo = "_04";
                        // Declared as object, so the first += concatenates a string onto null,
                        // which concatenation treats as empty. With an empty list it stays null,
                        // ?.ToString() gives null and an empty Telefonos element is still written.
                        object strTelefonos = null;

                        foreach (Telefono telefono in PersonaFisica.Telefonos)
                        {
                            string telefonoXML = Misc.Serializar(telefono, nameSpace, prefijo);
                            // The serialized Celular flag is moved into an attribute on Basico, so
                            // '<_04:Basico>...<_04:Celular>true</_04:Celular>' becomes
                            // '<_04:Basico celular="true">...'. Any phone without a literal true
                            // Celular element gets celular="false".
                            if (telefonoXML.Contains("<_04:Celular>true</_04:Celular>"))
                            {
                                telefonoXML = telefonoXML.Replace("<_04:Celular>true</_04:Celular>", "").Replace("<_04:Basico>", "<_04:Basico celular=\"true\">");
                            }
                            else
                            {
                                telefonoXML = telefonoXML.Replace("<_04:Celular>false</_04:Celular>", "").Replace("<_04:Basico>", "<_04:Basico celular=\"false\">");
                            }
                            strTelefonos += telefonoXML + Environment.NewLine;
                        }

                        AltaCliente = AltaCliente.Replace("{Telefonos}", "<_04:Telefonos>" + Environment.NewLine + strTelefonos?.ToString() + Environment.NewLine + "</_04:Telefonos>");
                    }
                    else
                    {
                        AltaCliente = AltaCliente.Replace("{Telefonos}", string.Empty);
                    }
                    // Strips self-closing, that is empty, optional address elements from the
                    // finished body.
                    AltaCliente = AltaCliente.
                        Replace("<_03:Piso />", "").
                        Replace("<_03:Departamento />", "").
                        Replace("<_03:Complemento />", "").
                        Replace("<_03:EntreCalle1 />", "").
                        Replace("<_03:EntreCalle2 />", "");
                    body = AltaCliente;
                break;

                // Same template approach as the natural-person case, but without an Email
                // placeholder.
                case "CrearPersonaJuridica":
                    AltaCliente = "<_0:CrearPersonaJuridica>" +
                                  "<_0:PersonaJuridicaConOrganizacionCredito>{Persona}</_0:PersonaJuridicaConOrganizacionCredito>" +
                                  "{Direccion}" + Environment.NewLine +
                                  "{Telefonos}" + Environment.NewLine +
                                  "</_0:CrearPersonaJuridica>";
                    AltaCliente = AltaCliente.Replace(">", ">" + Environment.NewLine).Replace("}<", "}" + Environment.NewLine + "<");
                    CrearPersonaJuridica PersonaJuridica = (CrearPersonaJuridica)request;

                    nameSpace = "http://ws.ixdebex.com.ar/webservices/abmcinfoclientes/personajuridicama/2_0_0";
                    prefijo = "_02";
                    // The inner Persona is serialized with the personajuridicama namespace and
                    // prefix _02.
                    string strPersonaJuridica = Misc.Serializar(PersonaJuridica.PersonaJuridicaConOrganizacionCredito.Persona, nameSpace, prefijo);
                    AltaCliente = AltaCliente.Replace("{Persona}", strPersonaJuridica);

                    if (PersonaJuridica.Direccion != null)
                    {
                        nameSpace = "http://ws.ixdebex.com.ar/webservices/globales/bgbatiposbase/2_0_0";
                        prefijo = "_03";
                        string strDomicilio = Misc.Serializar(PersonaJuridica.Direccion, nameSpace, prefijo);
                        AltaCliente = AltaCliente.Replace("{Direccion}", "<_02:Domicilio>" + Environment.NewLine + strDomicilio + Environment.NewLine + "</_02:Domicilio>" + Environment.NewLine);
                        // The address root, serialized as _03:Direccion, is renamed to
                        // _02:Direccion with a line break after its closing tag; inner fields keep
                        // the _03 prefix.
                        AltaCliente = AltaCliente.Replace("<_03:Direccion>", "<_02:Direccion>").Replace("</_03:Direccion>", "</_02:Direccion>" + Environment.NewLine);
                    }
                    else
                    {
                        AltaCliente = AltaCliente.Replace("{Direccion}", string.Empty);
                    }

                    if (PersonaJuridica.Telefonos != null)
                    {
                        // Phones use the same namespace, prefix _04 and Celular-to-attribute
                        // rewrite as in the natural-person case.
                        nameSpace = "http://ws.ixdebex.com.ar/webservices/abmcinfoclientes/personafisicama/2_0_0";
                        prefijo = "_04";
                        object strTelefonos = null;

                        foreach (Telefono telefono in PersonaJuridica.Telefonos)
                        {
                            string telefonoXML = Misc.Serializar(telefono, nameSpace, prefijo);
                            if (telefonoXML.Contains("<_04:Celular>true</_04:Celular>"))
                            {
                                telefonoXML = telefonoXML.Replace("<_04:Celular>true</_04:Celular>", "").Replace("<_04:Basico>", "<_04:Basico celular=\"true\">");
                            }
                            else
                            {
                                telefonoXML = telefonoXML.Replace("<_04:Celular>false</_04:Celular>", "").Replace("<_04:Basico>", "<_04:Basico celular=\"false\">");
                            }
                            strTelefonos += telefonoXML + Environment.NewLine;
                        }

                        AltaCliente = AltaCliente.Replace("{Telefonos}", "<_04:Telefonos>" + Environment.NewLine + strTelefonos?.ToString() + Environment.NewLine + "</_04:Telefonos>");
                    }
                    else
                    {
                        AltaCliente = AltaCliente.Replace("{Telefonos}", string.Empty);
                    }

                    // Removes a self-closing, empty _04:Email element if the serialized person
                    // contains one.
                    AltaCliente = AltaCliente.Replace("<_04:Email />", "");
                    body = AltaCliente;
                    break;
            }

            return body;
        }
    }
}
