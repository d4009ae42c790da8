/*
 * Queries a remote service for a client's relationships, follows its continuation replies, and
 * merges every page into one XML document. ObtenerRelacionesCliente fills a configured request
 * template with the serialized header and the host id, sends it, and checks each reply's result
 * block with VerificarRespuestaBUS. A good reply is merged by InsertarDatosRecibidos. That method
 * swaps relationship codes for descriptions taken from a CRM lookup table and keeps only
 * relationships whose state code is 10. If ObtenerDatosRellamado finds a continuation block with a
 * positive leading value, InsertarDatosRellamada writes that block into the request and the call
 * repeats. All XML navigation is positional, and element names are matched by substring after a
 * prefix.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.BUS;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.CRM;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Negocio.BUS
{
    /// <summary>
    /// The inherited Ambiente supplies both the endpoint URL and the request template, and
    /// base.Ejecutar performs the actual call with the finished body.
    /// </summary>
    public class ConsultaRelacionesCliente : BUSBaseRepository
    {
       /// <summary>
       /// Logging context passed in by the caller and shared with it; each step of the query
       /// appends its entries here.
       /// </summary>
       private DataLogInterno DataLogInterno;
        public ConsultaRelacionesCliente(ConfiguracionAmbiente configuracion,DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Every log entry written through this instance is tagged with the configured endpoint
            // URL.
            DataLogInterno.Servicio = this.Ambiente.URL;
        }

       /// <summary>
       /// Returns the merged document on success, or the error reply itself when the service
       /// rejects a call. Any exception is logged and rethrown, wrapped with the same message.
       /// </summary>
       public XmlDocument ObtenerRelacionesCliente(EncabezadoBusRequest header, string IdHost)
        {
            /// Obtención de la colección de la TABLA CORPORATIVA ///
 
            CRMGenericoNegocio<QueryExpression, EntityCollection> datosNegocioTabla = new CRMGenericoNegocio<QueryExpression, EntityCollection>();
            // The lookup table is loaded once, before any call, and reused to translate the
            // relationship codes of every page.
            EntityCollection tablaCorporativa = datosNegocioTabla.ObtenerTablaCorporativa("466a5759-5a3c-ea11-b83a-005056001685");

            XmlDocument docDet = new XmlDocument();
            // Starts empty so InsertarDatosRecibidos treats the first good reply as the base
            // document. An XmlDocument with no content has InnerXml equal to "".
            XmlDocument totalDocument = new XmlDocument();

            string url = this.Ambiente.URL;
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Trace));

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                // Both provider ids are overwritten on the caller's own header object before it is
                // serialized, so the caller sees the change.
                header.ModuloAplicativo.IdProveedor = "S2";
                header.Origen.ModuloAplicativo.IdProveedor = "S2";

                var body = this.Ambiente.Datosdeconfiguracion;
                // The template's {0} slot receives the serialized header and {1} the host id.
                // Continuation calls later edit this same string instead of rebuilding it from the
                // template.
                body = body.Replace("{0}", Misc.Serializar(header, "http://ws.banco.example/webservices/globales/bgbaheader/2_0_0", "_01"));
                body = body.Replace("{1}", IdHost);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(body, TipoLog.Debug));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));

                // Worked count: cant is incremented after every call and the loop repeats only
                // while cant <= 25. At most 26 calls are sent, the first one plus 25
                // continuations.
                bool rellamar = false;
                int cant = 0;
                int maxCant = 25;
                do
                {
                    // Each pass overwrites docDet, so only the latest reply is inspected by the
                    // checks below.
                    docDet = base.Ejecutar(body);
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));

                    // True means an error result or a result block that cannot be parsed. A reply
                    // with no result block at all counts as valid.
                    if (VerificarRespuestaBUS(docDet))
                    {
                        // On an error the pages gathered so far are discarded, the error reply
                        // becomes the result and the loop stops.
                        totalDocument = docDet;
                        rellamar = false;
                        DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("ERROR - Respuesta inválida del servicio BASTANTEO."));
                        DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(docDet.InnerXml, TipoLog.ReceibedResponse), LogEventLevel.Error);
                    }
                    else
                    {
                        /// Se inserta la respuesta correcta en el xml total (en caso de ser la primera se inserta el xml completo) ///
                        totalDocument = InsertarDatosRecibidos(docDet, totalDocument, tablaCorporativa);

                        //Se verifica el caso donde el servicio devuelve rellamada, se busca, guarda y reemplaza en la petición original.
                        string rellamada = ObtenerDatosRellamado(docDet);
                        // Null covers three cases: no continuation block, a non-numeric or
                        // non-positive leading value, or an unexpected structure.
                        if (rellamada == null)
                        {
                            rellamar = false;
                        }
                        else
                        {
                            // The next call sends the same request with the rebuilt continuation
                            // block placed in its data section.
                            body = InsertarDatosRellamada(body, rellamada);
                            rellamar = true;
                        }
                    }
                    // cant counts every call, whether the reply was valid or not.
                    cant++;
                }
                while (rellamar && cant <= maxCant);

            }
            catch (Exception ex) 
            {
                // Once an exception is caught, the reply received so far is held, the failure is
                // logged with the exception, and the error is rethrown.
                totalDocument = docDet;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ConsultaRelacionesCliente).Name}", TipoLog.EXCEPTION), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }

            return totalDocument;
        }
        /// <summary>
        /// Returns true when the response carries a non-success result or cannot be parsed. Returns
        /// false when no QUATEVOResultadoOperacion node is present at all.
        /// </summary>
        public bool VerificarRespuestaBUS(XmlDocument xmlDocument)
        {
            // Default for a reply without a result block. The catch below turns it into true for
            // any structural or parse failure.
            bool existeError = false;
            try
            {
                string xml = string.Empty;
                // Walks the children of the node reached from the root by last child, last child,
                // child index 0 and first child. A document with fewer levels throws here, which
                // is reported as an error.
                for (int body = 0; body < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes.Count; body++)
                {
                    // IndexOf > 0 needs the text to appear after at least one character. A
                    // prefixed name such as "x:QUATEVOResultadoOperacion" matches, but an
                    // unprefixed name does not.
                    if (xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].Name.IndexOf("QUATEVOResultadoOperacion") > 0)
                    {
                        // Takes the matched result block and strips the "_0:" and "_01:" prefixes
                        // so the block can be reparsed without namespace declarations for those
                        // prefixes.
                        xml = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].OuterXml.Replace("_0:", "").Replace("_01:", "");
                        break;
                    }
                }

                // No result block was found, so the reply is treated as valid and false is
                // returned.
                if (string.IsNullOrEmpty(xml))
                    return existeError;

                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(xml);
                XmlDocument xmLoperacion = new XmlDocument();

                // Every xmlns attribute is stripped so that the literal-tag substring search on
                // the next statement finds plain, unprefixed tags.
                xmLoperacion.LoadXml(Regex.Replace(xmlDocument.OuterXml, @"(xmlns:?[^=]*=[""][^""]*[""])", "", RegexOptions.IgnoreCase | RegexOptions.Multiline));
                xmlDocument = new XmlDocument();
                // Cuts from the opening tag through the closing tag.
                xmlDocument.LoadXml(xmLoperacion.InnerXml.Substring(xmLoperacion.InnerXml.IndexOf("<QUATEVOResultadoOperacion>"), xmLoperacion.InnerXml.IndexOf("</QUATEVOResultadoOperacion>") + "</QUATEVOResultadoOperacion>".Length - xmLoperacion.InnerXml.IndexOf("<QUATEVOResultadoOperacion>")));

                // A fixed template filled only from the Severidad and Codigo children. If an
                // element is missing, its placeholder, such as "{1}", stays in as the literal
                // value and later fails the success test.
                xml = "<QUATEVOResultadoOperacion><Severidad>{0}</Severidad><Codigo>{1}</Codigo></QUATEVOResultadoOperacion>";

                for (int childNode = 0; childNode < xmlDocument.ChildNodes[0].ChildNodes.Count; childNode++)
                {
                    if (xmlDocument.ChildNodes[0].ChildNodes[childNode].Name == "Severidad")
                    {
                        xml = xml.Replace("{0}", xmlDocument.ChildNodes[0].ChildNodes[childNode].InnerXml);
                    }
                    if (xmlDocument.ChildNodes[0].ChildNodes[childNode].Name == "Codigo")
                    {
                        // An empty Codigo is replaced by "999", which the success test below
                        // rejects.
                        xml = xml.Replace("{1}", string.IsNullOrEmpty(xmlDocument.ChildNodes[0].ChildNodes[childNode].InnerXml) ? "999" : xmlDocument.ChildNodes[0].ChildNodes[childNode].InnerXml);
                    }
                }

                // The rebuilt template is deserialized with an explicit root name, so the shape of
                // the original block no longer matters.
                XmlSerializer serializer = new XmlSerializer(typeof(QUATEVOResultadoOperacion), new XmlRootAttribute("QUATEVOResultadoOperacion"));
                StringReader stringReader = new StringReader(xml);
                QUATEVOResultadoOperacion quatevo = (QUATEVOResultadoOperacion)serializer.Deserialize(stringReader);

                // A reply is valid only when Codigo is "00", or when Codigo is twenty-five zeros
                // and Severidad is "OK". For example, twenty-five zeros with Severidad "WARN" is
                // an error, while "00" is valid with any Severidad.
                if (quatevo != null && (quatevo.Codigo != "00" && (quatevo.Codigo != "0000000000000000000000000" || quatevo.Severidad != "OK")))
                    existeError = true;
            }
            catch (Exception)
            {
                // Any failure means an error: a missing node, malformed XML, or a Substring out of
                // range when a tag is absent.
                existeError = true;                
            }

            return existeError;
        }
        /// <summary>
        /// Returns the OuterXml of the continuation block inside the reply's first "Datos" section,
        /// or null. It uses the same positional path and prefix-only name match as
        /// VerificarRespuestaBUS.
        /// </summary>
        public string ObtenerDatosRellamado(XmlDocument xmlDocument)
        {
            string rellamada = null;

            try
            {
                for (int body = 0; body < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes.Count; body++)
                {
                    if (xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].Name.IndexOf("Datos") > 0)
                    {
                        for (int documento = 0; documento < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].ChildNodes.Count; documento++)
                        {
                            if (xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].ChildNodes[documento].Name.IndexOf("Rellamada") > 0)
                            {
                                // The block is accepted only if one of its children has a name
                                // containing "IdPersona" after a prefix.
                                for (int persona = 0; persona < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].ChildNodes[documento].ChildNodes.Count; persona++)
                                {
                                    if (xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].ChildNodes[documento].ChildNodes[persona].Name.IndexOf("IdPersona") > 0)
                                    {
                                        // The value tested is the inner text of the block's first
                                        // child, read on every IdPersona match.
                                        string cuil = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].ChildNodes[documento].ChildNodes[0].InnerText;
                                        try
                                        {
                                            // Convert.ToInt64 throws for empty or non-numeric
                                            // text, and the inner catch then leaves rellamada
                                            // null.
                                            long _cuil = Convert.ToInt64(cuil);
                                            // For example, a leading value of "123" yields the
                                            // block, while "0" or a negative number yields none.
                                            if (_cuil > 0)
                                            {
                                                rellamada = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[body].ChildNodes[documento].OuterXml;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                            rellamada = null;
                                        }
                                    }
                                }
                                // Only the first continuation block inside Datos is examined.
                                break;
                            }
                        }
                        // Only the first Datos section of the reply is examined.
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // A structural failure anywhere means no continuation, so the caller stops
                // calling.
                rellamada = null;
            }

            return rellamada;
        }
        /// <summary>
        /// Rebuilds the continuation block inside the request's own document, changing "response"
        /// to "request" in each namespace URI. It then places the block in the request's Datos
        /// section and returns the new request text, or null on any failure.
        /// </summary>
        public string InsertarDatosRellamada(string body, string rellamada)
        {
            bool encontrado = false;
            XmlDocument xmlBody = new XmlDocument();

            try
            {
                xmlBody.LoadXml(body); //Arma documento con XML del body original

                XmlDocument temp = new XmlDocument();
                // The block is parsed on its own, so temp.LastChild is the continuation element
                // itself.
                temp.LoadXml(rellamada); // Arma documento con rellamada reemplaza Datos.
                // A node from temp cannot be inserted into xmlBody directly, so a new element is
                // created in xmlBody with the block's name and adjusted namespace.
                XmlNode datos = xmlBody.CreateNode(temp.LastChild.NodeType, temp.LastChild.Name, temp.LastChild.NamespaceURI.Replace("response", "request"));

                for (int datosChilds = 0; datosChilds < temp.LastChild.ChildNodes.Count; datosChilds++)
                {
                    // Children whose name contains "Rellamada" after a prefix are left out of the
                    // rebuilt block. Every other child is copied.
                    if (temp.LastChild.ChildNodes[datosChilds].Name.IndexOf("Rellamada") <= 0)
                    {
                        XmlNode classSon = xmlBody.CreateNode(temp.LastChild.ChildNodes[datosChilds].NodeType, temp.LastChild.ChildNodes[datosChilds].Name, temp.LastChild.ChildNodes[datosChilds].NamespaceURI.Replace("response", "request"));
                        // Only InnerXml is copied, so attributes on the child element itself are
                        // not carried over.
                        classSon.InnerXml = temp.LastChild.ChildNodes[datosChilds].InnerXml;
                        datos.AppendChild(classSon);
                    }
                }

                // Path followed: the envelope root, its child named with "Body" after a prefix,
                // that child's last child's last child, and then the child named with "Datos".
                for (int body3 = 0; body3 < xmlBody.LastChild.ChildNodes.Count; body3++)
                {
                    if (xmlBody.LastChild.ChildNodes[body3].Name.IndexOf("Body") > 0)
                    {
                        for (int informacionAdicional = 0; informacionAdicional < xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes.Count; informacionAdicional++)
                        {
                            if (xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes[informacionAdicional].Name.IndexOf("Datos") > 0)
                            {
                                for (int varRelacionPersonaPersona = 0; varRelacionPersonaPersona < xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes[informacionAdicional].ChildNodes.Count; varRelacionPersonaPersona++)
                                {
                                    // The match needs a prefixed ":Rellamada" name. Any such
                                    // element already in the request is replaced by the rebuilt
                                    // block.
                                    if (xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].Name.IndexOf(":Rellamada") > 0)
                                    {
                                        encontrado = true;
                                        xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes[informacionAdicional].ReplaceChild(datos, xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona]);

                                    }

                                }
                                // When the request has no continuation element yet, the block is
                                // added as the first child of Datos.
                                if (!encontrado)
                                {
                                    xmlBody.LastChild.ChildNodes[body3].LastChild.LastChild.ChildNodes[informacionAdicional].PrependChild(datos);
                                }

                            }
                        }
                        // Only the first Body element is processed.
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            // The whole document is serialized, and that text replaces the request body for the
            // next call.
            return xmlBody.InnerXml;
        }
        /// <summary>
        /// Merges one reply into the accumulated document. On the first reply, the received
        /// document itself becomes the accumulated one and is filtered in place. On later replies,
        /// only relationships in state 10 are copied into the accumulated Relaciones section.
        /// </summary>
        public XmlDocument InsertarDatosRecibidos(XmlDocument datosRecibidos, XmlDocument totalDocument, EntityCollection tablaCorporativa)
        {
            /// Valida si es la primer respuesta recibida o si es una respuesta de una rellamada ///
            if (totalDocument.InnerXml == null || totalDocument.InnerXml == "")
            {
                // This assigns the same reference, not a copy, so the edits below change the
                // document that both variables point to.
                totalDocument = datosRecibidos;
                for (int i = 0; i < datosRecibidos.LastChild.ChildNodes.Count; i++)
                {
                    /// si es el body ///
                    if (datosRecibidos.LastChild.ChildNodes[i].Name.IndexOf("Body") > 0)
                    {
                        for (int body2 = 0; body2 < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes.Count; body2++)
                        {
                            /// si es el Datos ///
                            if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].Name.IndexOf("Datos") > 0)
                            {
                                for (int informacionAdicional = 0; informacionAdicional < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes.Count; informacionAdicional++)
                                {
                                    /// si es el Relaciones ///
                                    if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].Name.IndexOf("Relaciones") > 0)
                                    {
                                        // Each child of Relaciones is one relationship, and its
                                        // children are scanned in document order.
                                        for (int varRelacionPersonaPersona = 0; varRelacionPersonaPersona < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes.Count; varRelacionPersonaPersona++)
                                        {
                                            /// si es el RelacionPersonaPersona ///
                                            for (int childRelacionPersonaPersona = 0; childRelacionPersonaPersona < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes.Count; childRelacionPersonaPersona++)
                                            {
                                                /// si es el CodigoRelacionPersonaPersona ///
                                                if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].Name.Contains("CodigoRelacionPersonaPersona"))
                                                {
                                                    /// se busca la descripcion correspondiente al codigo de relacion-persona-persona recibido en la respuesta////
                                                    datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].InnerXml = ObtenerDescripcionCodigoTablaCorporativa(datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].InnerXml, tablaCorporativa);
                                                }
                                                /// si es el CodigoEstadoRelacion /// 
                                                if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].Name.Contains("CodigoEstadoRelacion"))
                                                {
                                                    // Convert.ToInt32 throws on a non-numeric state,
                                                    // which propagates out and aborts the whole query.
                                                    if (Convert.ToInt32(datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].InnerXml) != 10)
                                                    {
                                                        /// Se elimina la relacion persona persona que NO corresponda informar. Si el codigo estado es igual a 10 se informa ///
                                                        datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].RemoveChild(datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona]);
                                                        // RemoveChild shifts the following siblings down one
                                                        // index, so the counter steps back to visit the
                                                        // sibling that moved into this slot.
                                                        varRelacionPersonaPersona--;
                                                    }
                                                    // Scanning of this relationship stops at its state
                                                    // code. A CodigoRelacionPersonaPersona that appears
                                                    // after CodigoEstadoRelacion is therefore neither
                                                    // visited nor translated.
                                                    break;
                                                }
                                            }
                                        }
                                        // Only the first Relaciones section is handled, and the
                                        // breaks at the next two levels do the same for Datos and
                                        // Body.
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                /// Ineserta los datos en el documento del total ///
                List<System.Xml.XmlNode> datosRel = new List<System.Xml.XmlNode>();
                // The received document is edited in place: codes are translated before the kept
                // relationships are collected, so the copies carry descriptions.
                for (int i = 0; i < datosRecibidos.LastChild.ChildNodes.Count; i++)
                {
                    /// si es el body ///
                    if (datosRecibidos.LastChild.ChildNodes[i].Name.IndexOf("Body") > 0)
                    {
                        for (int body2 = 0; body2 < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes.Count; body2++)
                        {
                            /// si es el Datos ///
                            if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].Name.IndexOf("Datos") > 0)
                            {
                                for (int informacionAdicional = 0; informacionAdicional < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes.Count; informacionAdicional++)
                                {
                                    /// si es el Relaciones ///
                                    if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].Name.IndexOf("Relaciones") > 0)
                                    {
                                        for (int varRelacionPersonaPersona = 0; varRelacionPersonaPersona < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes.Count; varRelacionPersonaPersona++)
                                        {
                                            /// si es el RelacionPersonaPersona ///
                                            for (int childRelacionPersonaPersona = 0; childRelacionPersonaPersona < datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes.Count; childRelacionPersonaPersona++)
                                            {
                                                /// si es el CodigoRelacionPersonaPersona ///
                                                if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].Name.Contains("CodigoRelacionPersonaPersona"))
                                                {
                                                    /// se busca la descripcion correspondiente al codigo de relacion-persona-persona recibido en la respuesta////
                                                    datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].InnerXml = ObtenerDescripcionCodigoTablaCorporativa(datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].InnerXml, tablaCorporativa);
                                                }
                                                /// si es el CodigoEstadoRelacion /// 
                                                if (datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].Name.Contains("CodigoEstadoRelacion"))
                                                {
                                                    // Unlike the first-reply branch, nothing is removed
                                                    // here; relationships in any other state are simply
                                                    // not collected.
                                                    if (Convert.ToInt32(datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona].ChildNodes[childRelacionPersonaPersona].InnerXml) == 10)
                                                    {
                                                        /// Si es igual a 10 se copia la RelacionPersonaPersona para agregarla a la respuesta actual (totalDocument) ///
                                                        datosRel.Add(datosRecibidos.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].ChildNodes[varRelacionPersonaPersona]);
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }

                // The accumulated document's Relaciones section is found by the same path. If it
                // is absent, the collected relationships are dropped.
                for (int i = 0; i < totalDocument.LastChild.ChildNodes.Count; i++)
                {
                    /// si es el body ///
                    if (totalDocument.LastChild.ChildNodes[i].Name.IndexOf("Body") > 0)
                    {
                        for (int body2 = 0; body2 < totalDocument.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes.Count; body2++)
                        {
                            /// si es el Datos ///
                            if (totalDocument.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].Name.IndexOf("Datos") > 0)
                            {
                                for (int informacionAdicional = 0; informacionAdicional < totalDocument.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes.Count; informacionAdicional++)
                                {
                                    /// si es el Relaciones ///
                                    if (totalDocument.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].Name.IndexOf("Relaciones") > 0)
                                    {
                                        for (int rel = 0; rel < datosRel.Count; rel++)
                                        {
                                            // ImportNode makes a deep copy owned by the
                                            // accumulated document. Appending a node owned by
                                            // another document would throw.
                                            System.Xml.XmlNode importedNode = totalDocument.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].OwnerDocument.ImportNode(datosRel[rel], true);
                                            totalDocument.LastChild.ChildNodes[i].LastChild.LastChild.ChildNodes[body2].ChildNodes[informacionAdicional].AppendChild(importedNode);
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }

            return totalDocument;
        }
        /// <summary>
        /// Runs a linear search over the table. When several rows share a code the last one wins,
        /// and an unmatched code is returned unchanged.
        /// </summary>
        public string ObtenerDescripcionCodigoTablaCorporativa(string codigo, EntityCollection tablaCorporativa)
        {
            string description = codigo;
            try
            {
                foreach (Entity entity in tablaCorporativa.Entities)
                {
                    // Rows missing either attribute are skipped, and the code comparison is exact
                    // and case-sensitive.
                    if (entity.Contains("mcs_descripcion") && entity.Contains("mcs_codigo") && entity.GetAttributeValue<string>("mcs_codigo") == codigo)
                    {
                        description = entity.GetAttributeValue<string>("mcs_descripcion");
                    }

                }
            }
            catch (Exception)
            {
                // Any failure while reading the table returns the code untranslated.
                description = codigo;
            }

            return description;
        }

    }
}
