/*
 * Maps the SOAP reply for a person's mora and legales data into an
 * ObtenerDatosBasicosMoraYLegalesResponse the caller supplies. EvaluarRespuesta first copies the
 * result block and sets Exitoso. Only when the result's first child reads "OK" does it map the
 * Datos element and then check whether anything was produced. Datos splits into an optional Mora
 * branch and an optional Legales branch. Each branch takes a flag from its first attribute and has
 * an Informacion child mapped by its own helper. Amounts are parsed with the invariant culture,
 * while dates and integers use the current culture.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.MoraYLegales;
using Fenberel.Wrapper.Entidades.Enums;
using Serilog;
using System;
using System.Globalization;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.MorayLegales
{
    public class ObtenerDatosBasicosMoraYLegalesMapeo
    {
        private XmlDocument _xmlDocumentResponse { get; set; }
        private ObtenerDatosBasicosMoraYLegalesResponse _response { get; set; }

        /// <summary>
        /// Set to true only when the result's first child is "OK"; ObtenerDatosBasicosMoraYLegales
        /// reads it to decide whether to swap in an error response.
        /// </summary>
        public bool Exitoso { get; set; } = false;

        public ObtenerDatosBasicosMoraYLegalesMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        /// <summary>
        /// The result must be read first because Exitoso gates the mapping. EvaluarSinDatos must
        /// come after Datos because it inspects what Datos stored.
        /// </summary>
        public void EvaluarRespuesta(ObtenerDatosBasicosMoraYLegalesResponse response)
        {
            _response = response;

            QUATEVOResultadoOperacion();

            if (Exitoso)
            {
                Datos();
                EvaluarSinDatos();
            }
        }

        /// <summary>
        /// Copies the first three children of the result element by position into Severidad, Codigo
        /// and Descripcion. Exitoso turns true only when the first child's text is exactly "OK". A
        /// missing element, or one with no children, changes nothing.
        /// </summary>
        private void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager namespaces = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            namespaces.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/consultamoraylegalescliente/obtenerdatosbasicosmoraylegalesresponse/2_0_0");
            namespaces.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodeQUATEVOResultadoOperacion = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", namespaces);

            if (nodeQUATEVOResultadoOperacion != null)
            {
                if (nodeQUATEVOResultadoOperacion.ChildNodes.Count > 0)
                {
                    _response.QUATEVOResultadoOperacion.Severidad = nodeQUATEVOResultadoOperacion.ChildNodes[0].InnerText;
                    _response.QUATEVOResultadoOperacion.Codigo = nodeQUATEVOResultadoOperacion.ChildNodes[1].InnerText;
                    _response.QUATEVOResultadoOperacion.Descripcion = nodeQUATEVOResultadoOperacion.ChildNodes[2].InnerText;
                    if (nodeQUATEVOResultadoOperacion.ChildNodes[0].InnerText == "OK")
                    {
                        Exitoso = true;
                    }
                }
            }
        }

        /// <summary>
        /// Flags SinDatos when Datos was mapped but neither branch was, e.g. a Datos element whose
        /// Mora and Legales children are absent or carry no text. If Datos was never mapped,
        /// _response.Datos keeps its passed value and no error is added.
        /// </summary>
        private void EvaluarSinDatos()
        {
            if (_response != null && _response.Datos != null
                && _response.Datos.Legales == null && _response.Datos.Mora == null)
            {
                _response.Errors = Funciones.MappearError(new Evento(TipoEventoEnum.SinDatos));
            }
        }

        /// <summary>
        /// Replaces _response.Datos only when the Datos element exists and has at least one child
        /// node; otherwise the caller's value stays.
        /// </summary>
        private void Datos()
        {
            XmlNamespaceManager namespaces = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            namespaces.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/consultamoraylegalescliente/obtenerdatosbasicosmoraylegalesresponse/2_0_0");
            namespaces.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");


            XmlNode nodeAvales = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", namespaces);

            if (nodeAvales != null && nodeAvales.ChildNodes.Count > 0)
            {
                Datos datos = new Datos();
                datos = mapDatos(nodeAvales);
                _response.Datos = datos;
            }
        }

        /// <summary>
        /// Lookups use the literal qualified name "_0:…", because XmlNode's string indexer matches
        /// Name, not namespace. Each branch stays null when its element is missing or has no text
        /// anywhere inside it. For example, a Mora element that has an attribute but no content has
        /// empty InnerText, so Mora stays null and its attribute is never read.
        /// </summary>
        private Datos mapDatos(XmlNode nodo)
        {
            Datos datos = new Datos();

            if (nodo["_0:Mora"] != null)
            {
                datos.Mora = string.IsNullOrEmpty(nodo["_0:Mora"].InnerText) ? null : mapDatosMora(nodo["_0:Mora"]);
            }

            if (nodo["_0:Legales"] != null)
            {
                datos.Legales = string.IsNullOrEmpty(nodo["_0:Legales"].InnerText) ? null : mapDatosLegales(nodo["_0:Legales"]);
            }

            return datos;
        }

        private DatosMora mapDatosMora(XmlNode nodo)
        {
            DatosMora datosMora = new DatosMora();

            // Reads the first attribute whatever its name. bool.Parse accepts "true" or "false" in
            // any letter case; anything else, such as "1", throws FormatException.
            if (nodo.Attributes != null && nodo.Attributes.Count > 0)
            {
                datosMora.estaEnMora = bool.Parse(nodo.Attributes[0].Value);
            }

            if (nodo["_0:Informacion"] != null)
            {
                datosMora.Informacion = string.IsNullOrEmpty(nodo["_0:Informacion"].InnerText) ? null : mapDatosMoraInformacion(nodo["_0:Informacion"]);
            }

            return datosMora;
        }

        private DatosMoraInformacion mapDatosMoraInformacion(XmlNode nodo)
        {
            DatosMoraInformacion datosMoraInformacion = new DatosMoraInformacion();

            // An empty element gives 0; text that is not an integer throws FormatException.
            if (nodo["_0:CantidadDiasMora"] != null)
            {
                datosMoraInformacion.CantidadDiasMora =
                    string.IsNullOrEmpty(nodo["_0:CantidadDiasMora"].InnerText) ? 0 : int.Parse(nodo["_0:CantidadDiasMora"].InnerText);
            }

            if (nodo["_0:DeudaVencida"] != null)
            {
                // Amounts are parsed with the invariant culture, so "1234.56" reads as 1234.56
                // whatever the server culture is.
                datosMoraInformacion.DeudaVencida =
                    string.IsNullOrEmpty(nodo["_0:DeudaVencida"].InnerText) ? 0M : decimal.Parse(nodo["_0:DeudaVencida"].InnerText, CultureInfo.InvariantCulture);
            }

            if (nodo["_0:DeudaAVencer"] != null)
            {
                datosMoraInformacion.DeudaAVencer =
                    string.IsNullOrEmpty(nodo["_0:DeudaAVencer"].InnerText) ? 0M : decimal.Parse(nodo["_0:DeudaAVencer"].InnerText, CultureInfo.InvariantCulture);
            }

            return datosMoraInformacion;
        }

        /// <summary>
        /// Mirrors mapDatosMora: the first attribute sets estaEnLegales, and Informacion is mapped
        /// only when it carries text.
        /// </summary>
        private DatosLegales mapDatosLegales(XmlNode nodo)
        {
            DatosLegales datosLegales = new DatosLegales();

            if (nodo.Attributes != null && nodo.Attributes.Count > 0)
            {
                datosLegales.estaEnLegales = bool.Parse(nodo.Attributes[0].Value);
            }

            if (nodo["_0:Informacion"] != null)
            {
                datosLegales.Informacion = string.IsNullOrEmpty(nodo["_0:Informacion"].InnerText) ? null : mapDatosLegalesInformacion(nodo["_0:Informacion"]);
            }

            return datosLegales;
        }

        /// <summary>
        /// Every child is optional, and a missing one keeps the property's default. An empty child
        /// gives DateTime.MinValue for dates, 0M for amounts, false for flags and string.Empty for
        /// text.
        /// </summary>
        private DatosLegalesInformacion mapDatosLegalesInformacion(XmlNode nodo)
        {
            DatosLegalesInformacion datosLegalesInformacion = new DatosLegalesInformacion();

            if (nodo["_0:FechaPaseLegales"] != null)
            {
                // Parsed with the current culture, unlike the amounts below, so the same date text
                // can read differently on servers with different cultures.
                datosLegalesInformacion.FechaPaseLegales =
                    string.IsNullOrEmpty(nodo["_0:FechaPaseLegales"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:FechaPaseLegales"].InnerText);
            }

            if (nodo["_0:MontoDeuda"] != null)
            {
                datosLegalesInformacion.MontoDeuda =
                    string.IsNullOrEmpty(nodo["_0:MontoDeuda"].InnerText) ? 0M : decimal.Parse(nodo["_0:MontoDeuda"].InnerText, CultureInfo.InvariantCulture);
            }

            if (nodo["_0:CanceloDeuda"] != null)
            {
                // Flags use bool.Parse, so "true" or "False" parse, but "S" or "1" throws and
                // aborts the whole mapping.
                datosLegalesInformacion.CanceloDeuda = string.IsNullOrEmpty(nodo["_0:CanceloDeuda"].InnerText) ? false : bool.Parse(nodo["_0:CanceloDeuda"].InnerText);
            }

            if (nodo["_0:CanceloConQuita"] != null)
            {
                datosLegalesInformacion.CanceloConQuita = string.IsNullOrEmpty(nodo["_0:CanceloConQuita"].InnerText) ? false : bool.Parse(nodo["_0:CanceloConQuita"].InnerText);
            }

            if (nodo["_0:EstaAsignadoAgencia"] != null)
            {
                datosLegalesInformacion.EstaAsignadoAgencia = string.IsNullOrEmpty(nodo["_0:EstaAsignadoAgencia"].InnerText) ? false : bool.Parse(nodo["_0:EstaAsignadoAgencia"].InnerText);
            }

            if (nodo["_0:EscenarioGestion"] != null)
            {
                datosLegalesInformacion.EscenarioGestion = string.IsNullOrEmpty(nodo["_0:EscenarioGestion"].InnerText) ? string.Empty : nodo["_0:EscenarioGestion"].InnerText;
            }

            if (nodo["_0:CarteraGestion"] != null)
            {
                datosLegalesInformacion.CarteraGestion = string.IsNullOrEmpty(nodo["_0:CarteraGestion"].InnerText) ? string.Empty : nodo["_0:CarteraGestion"].InnerText;
            }

            if (nodo["_0:FechaUltimoPago"] != null)
            {
                datosLegalesInformacion.FechaUltimoPago = string.IsNullOrEmpty(nodo["_0:FechaUltimoPago"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:FechaUltimoPago"].InnerText);
            }

            if (nodo["_0:NombreAgencia"] != null)
            {
                datosLegalesInformacion.NombreAgencia = string.IsNullOrEmpty(nodo["_0:NombreAgencia"].InnerText) ? string.Empty : nodo["_0:NombreAgencia"].InnerText;
            }

            if (nodo["_0:MontoTransferido"] != null)
            {
                datosLegalesInformacion.MontoTransferido = string.IsNullOrEmpty(nodo["_0:MontoTransferido"].InnerText) ? 0M : decimal.Parse(nodo["_0:MontoTransferido"].InnerText, CultureInfo.InvariantCulture);
            }

            if (nodo["_0:EstadoGestion"] != null)
            {
                datosLegalesInformacion.EstadoGestion = string.IsNullOrEmpty(nodo["_0:EstadoGestion"].InnerText) ? string.Empty : nodo["_0:EstadoGestion"].InnerText;
            }

            if (nodo["_0:MontoAcuerdo"] != null)
            {
                datosLegalesInformacion.MontoAcuerdo = string.IsNullOrEmpty(nodo["_0:MontoAcuerdo"].InnerText) ? 0M : decimal.Parse(nodo["_0:MontoAcuerdo"].InnerText, CultureInfo.InvariantCulture);
            }

            if (nodo["_0:MontoAcuerdoAVencer"] != null)
            {
                datosLegalesInformacion.MontoAcuerdoAVencer = string.IsNullOrEmpty(nodo["_0:MontoAcuerdoAVencer"].InnerText) ? 0M : decimal.Parse(nodo["_0:MontoAcuerdoAVencer"].InnerText, CultureInfo.InvariantCulture);
            }

            if (nodo["_0:MontoQuita"] != null)
            {
                datosLegalesInformacion.MontoQuita = string.IsNullOrEmpty(nodo["_0:MontoQuita"].InnerText) ? 0M : decimal.Parse(nodo["_0:MontoQuita"].InnerText, CultureInfo.InvariantCulture);
            }

            if (nodo["_0:EstadoAcuerdo"] != null)
            {
                datosLegalesInformacion.EstadoAcuerdo = string.IsNullOrEmpty(nodo["_0:EstadoAcuerdo"].InnerText) ? string.Empty : nodo["_0:EstadoAcuerdo"].InnerText;
            }

            return datosLegalesInformacion;
        }
    }
}
