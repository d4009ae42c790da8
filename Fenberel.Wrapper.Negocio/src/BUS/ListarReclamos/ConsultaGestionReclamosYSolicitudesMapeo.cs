/*
 * Maps a SOAP reply that lists reclamos into a ListarReclamosResponse the caller supplies.
 * EvaluarRespuesta stores that response object, then copies the result block from the namespaced
 * result element. Only when the result's first child reads "OK" does it build the reclamo list and
 * then check the list for emptiness. The XmlDocument from the constructor and the response object
 * are held in fields and shared by every private step. Each reclamo element becomes a
 * DatosReclamo, and its nested Estado, SectorActual and Tipologia elements are each mapped by
 * their own helper.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.ListarReclamos;
using Fenberel.Wrapper.Entidades.Enums;
using Serilog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.ListarReclamos
{
    public class ConsultaGestionReclamosYSolicitudesMapeo
    {
        /// <summary>
        /// Parsed reply received by the constructor; every XPath query and node lookup in this
        /// class reads from it.
        /// </summary>
        private XmlDocument _xmlDocumentResponse { get; set; }
        /// <summary>
        /// Target object filled in place; EvaluarRespuesta assigns it before any private step runs,
        /// and those steps dereference it.
        /// </summary>
        private ListarReclamosResponse _response { get; set; }

        /// <summary>
        /// Starts false and is set to true only in QUATEVOResultadoOperacion; read it after
        /// EvaluarRespuesta to know whether the result was OK.
        /// </summary>
        public bool Exitoso { get; set; } = false;

        public ConsultaGestionReclamosYSolicitudesMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        /// <summary>
        /// QUATEVOResultadoOperacion must run first, because it sets Exitoso, which gates the
        /// mapping and the empty check.
        /// </summary>
        public void EvaluarRespuesta(ListarReclamosResponse response)
        {
            _response = response;

            QUATEVOResultadoOperacion();

            // When the result is not OK, Datos and Errors are left exactly as the caller passed
            // them.
            if (Exitoso)
            {
                Datos();
                EvaluarSinDatos();
            }
        }

        /// <summary>
        /// Copies Severidad, Codigo and Descripcion from the first three children of the result
        /// element by position, not by name, so their order in the reply matters. Exitoso becomes
        /// true only when the first child's text is exactly "OK" (case-sensitive). A missing
        /// element, or one with no children, leaves both Exitoso and the result fields untouched.
        /// </summary>
        private void QUATEVOResultadoOperacion()
        {
            // These prefixes exist only for the XPath queries; what must match the reply is the
            // namespace URI, whatever prefix the reply itself uses.
            XmlNamespaceManager namespaces = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            namespaces.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/consultagestionreclamosysolicitudes/listarreclamosresponse/1_0_0");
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
        /// Adds a SinDatos error only when a Reclamos list exists and is empty; a null Datos or a
        /// null list leaves Errors unchanged.
        /// </summary>
        private void EvaluarSinDatos()
        {
            if (_response != null && _response.Datos != null && _response.Datos.Reclamos != null && _response.Datos.Reclamos.Count == 0)
            {
                _response.Errors = Funciones.MappearError(new Evento(TipoEventoEnum.SinDatos));
            }
        }
        
        /// <summary>
        /// Builds one DatosReclamo per child of the Reclamos element, in document order, then
        /// replaces _response.Datos with a new Datos holding that list. If the Datos or Reclamos
        /// element is absent or has no children, _response.Datos keeps its previous value.
        /// </summary>
        private void Datos()
        {
            XmlNamespaceManager namespaces = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            namespaces.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/consultagestionreclamosysolicitudes/listarreclamosresponse/1_0_0");
            namespaces.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodeAvales = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", namespaces);

            if (nodeAvales != null && nodeAvales.ChildNodes.Count > 0)
            {
                XmlNode nodeReclamos = nodeAvales.SelectSingleNode("//_0:Reclamos", namespaces);
                if (nodeReclamos != null && nodeReclamos.ChildNodes.Count > 0)
                {
                    List<DatosReclamo> lista = new List<DatosReclamo>();
                    for (int indexReclamo = 0; indexReclamo < nodeReclamos.ChildNodes.Count; indexReclamo++)
                    {
                        lista.Add(mapDatosReclamo(nodeReclamos.ChildNodes[indexReclamo]));
                    }

                    _response.Datos = new Datos();
                    _response.Datos.Reclamos = lista;
                }

            }
        }

        /// <summary>
        /// XmlNode's string indexer matches an element's qualified Name rather than its namespace,
        /// so these lookups find children only when the reply writes the literal prefix "_0". A
        /// missing child leaves the property at its default. An empty child yields string.Empty,
        /// DateTime.MinValue or 0.
        /// </summary>
        private DatosReclamo mapDatosReclamo(XmlNode nodo)
        {
            DatosReclamo datos = new DatosReclamo();

            if (nodo["_0:TipoEntidad"] != null)
            {
                datos.TipoEntidad = string.IsNullOrEmpty(nodo["_0:TipoEntidad"].InnerText) ? string.Empty : nodo["_0:TipoEntidad"].InnerText;
            }

            if (nodo["_0:NumeroEntidad"] != null)
            {
                datos.NumeroEntidad = string.IsNullOrEmpty(nodo["_0:NumeroEntidad"].InnerText) ? string.Empty : nodo["_0:NumeroEntidad"].InnerText;
            }

            if (nodo["_0:FechaApertura"] != null)
            {
                // Dates go through DateTime.Parse under the current culture; text that does not
                // parse throws FormatException, which propagates out of EvaluarRespuesta.
                datos.FechaApertura = string.IsNullOrEmpty(nodo["_0:FechaApertura"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:FechaApertura"].InnerText);
            }

            if (nodo["_0:FechaPromesa"] != null)
            {
                datos.FechaPromesa = string.IsNullOrEmpty(nodo["_0:FechaPromesa"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:FechaPromesa"].InnerText);
            }

            if (nodo["_0:FechaPromesaHoras"] != null)
            {
                // Must be an integer: "48" gives 48, while "48.5" throws.
                datos.FechaPromesaHoras = string.IsNullOrEmpty(nodo["_0:FechaPromesaHoras"].InnerText) ? 0 : int.Parse(nodo["_0:FechaPromesaHoras"].InnerText);
            }

            if (nodo["_0:Estado"] != null)
            {
                // InnerText covers the whole subtree, so Estado stays null when none of its
                // descendants carry text; otherwise the nested helper maps it.
                datos.Estado = string.IsNullOrEmpty(nodo["_0:Estado"].InnerText) ? null : mapDatosReclamoEstado(nodo["_0:Estado"]);
            }

            if (nodo["_0:SectorActual"] != null)
            {
                datos.SectorActual = string.IsNullOrEmpty(nodo["_0:SectorActual"].InnerText) ? null : mapDatosReclamoSectorActual(nodo["_0:SectorActual"]);
            }

            if (nodo["_0:Tipologia"] != null)
            {
                datos.Tipologia = string.IsNullOrEmpty(nodo["_0:Tipologia"].InnerText) ? null : mapDatosReclamoTipologia(nodo["_0:Tipologia"]);
            }

            return datos;
        }

        /// <summary>
        /// Fills only the children that are present; an empty child becomes string.Empty.
        /// mapDatosReclamoSectorActual and mapDatosReclamoTipologia follow the same rule.
        /// </summary>
        private DatosReclamoEstado mapDatosReclamoEstado(XmlNode nodo)
        {
            DatosReclamoEstado estado = new DatosReclamoEstado();

            if (nodo["_0:EstadoNombre"] != null)
            {
                estado.EstadoNombre = string.IsNullOrEmpty(nodo["_0:EstadoNombre"].InnerText) ? string.Empty : nodo["_0:EstadoNombre"].InnerText;
            }

            if (nodo["_0:EstadoTraduccion"] != null)
            {
                estado.EstadoTraduccion = string.IsNullOrEmpty(nodo["_0:EstadoTraduccion"].InnerText) ? string.Empty : nodo["_0:EstadoTraduccion"].InnerText;
            }


            return estado;
        }

        private DatosReclamoSectorActual mapDatosReclamoSectorActual(XmlNode nodo)
        {
            DatosReclamoSectorActual sectorActual = new DatosReclamoSectorActual();

            if (nodo["_0:SectorNombre"] != null)
            {
                sectorActual.SectorNombre = string.IsNullOrEmpty(nodo["_0:SectorNombre"].InnerText) ? string.Empty : nodo["_0:SectorNombre"].InnerText;
            }

            if (nodo["_0:SectorTraduccion"] != null)
            {
                sectorActual.SectorTraduccion = string.IsNullOrEmpty(nodo["_0:SectorTraduccion"].InnerText) ? string.Empty : nodo["_0:SectorTraduccion"].InnerText;
            }

            return sectorActual;
        }

        private DatosReclamoTipologia mapDatosReclamoTipologia(XmlNode nodo)
        {
            DatosReclamoTipologia tipologia = new DatosReclamoTipologia();

            if (nodo["_0:TipologiaNombre"] != null)
            {
                tipologia.TipologiaNombre = string.IsNullOrEmpty(nodo["_0:TipologiaNombre"].InnerText) ? string.Empty : nodo["_0:TipologiaNombre"].InnerText;
            }

            if (nodo["_0:TipologiaTraduccion"] != null)
            {
                tipologia.TipologiaTraduccion = string.IsNullOrEmpty(nodo["_0:TipologiaTraduccion"].InnerText) ? string.Empty : nodo["_0:TipologiaTraduccion"].InnerText;
            }

            return tipologia;
        }
    }
}
