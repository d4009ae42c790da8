namespace Fenberel.Wrapper.Negocio.BUS.OperacionesFIMA
{
    using Entidades;
    using Entidades.BUS.OperacionesFIMA;
    using System.Xml;

    /// <summary>
    /// Fills a ListarOperacionesResponse from the bus reply and reports through Exitoso whether the
    /// result was OK.
    /// </summary>
    public class OperacionesFIMAMapeo
    {
        /// <summary>
        /// Propiedad para manejar el XML de respuesta de la ejecución del servicio
        /// </summary>
        private XmlDocument _xmlDocumentResponse { get; set; }

        /// <summary>
        ///  xml de la clase a Retornar
        /// </summary>
        private ListarOperacionesResponse _response { get; set; }

        /// <summary>
        /// Propiedad logica, de tipo booleana para mostrar la situación en el mapeo y poder retornar error.
        /// Cuando el momento de evaluar es exitoso, se prende esta variable.
        /// </summary>
        public bool Exitoso { get; set; } = false;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="xmlDocument"></param>
        public OperacionesFIMAMapeo(XmlDocument xmlDocument) => _xmlDocumentResponse = xmlDocument;

        /// <summary>
        /// Método principal para evaluar la respuesta con los tres métodos necesarios. 
        /// Datos QUATEVOResultadoOperacion y Funcionalidad del WS.
        /// Evaluando la funionalidad del WS y generando un Error en caso de que no tenga datos.
        /// </summary>
        /// <param name="response">Entidad de la respuesta retorna la funcionalidad</param>
        public void EvaluarRespuesta(ListarOperacionesResponse response)
        {
            // The caller's object is filled in place, not replaced.
            _response = response;

            QUATEVOResultadoOperacion();
            // Operations are read only when the result severity is OK; otherwise the response
            // holds just the result fields.
            if (Exitoso)
            {
                Datos();
                EvaluarSinDatos();
            }
        }

        /// <summary>
        /// Método privado para completar la entidad QUATEVOResultadoOperacion en la clase response, principal de este WS. 
        /// Implementa una condición lógica de que la respuesta no sea Ok, definiendo así la propiedad Exitoso en la clase como false
        /// </summary>
        private void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xmlnsManager.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xmlnsManager.AddNamespace("_0", "http://ws.bus.example/webservices/consultafondosinversion/listaroperacionesresponse/1_0_0");
            xmlnsManager.AddNamespace("_01", "http://ws.bus.example/webservices/globales/resultadooperacion/2_0_0");
            // The "//" search finds the result node at any depth, so it does not depend on the
            // envelope layout.
            XmlNode xmlNode = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", xmlnsManager);

            if (xmlNode != null && xmlNode.ChildNodes.Count > 0)
            {
                // Reads severity, code and description by position, so the node needs at least
                // three children. A node with only one or two children throws here.
                _response.QUATEVOResultadoOperacion.Severidad = xmlNode.ChildNodes[0].InnerText;
                _response.QUATEVOResultadoOperacion.Codigo = xmlNode.ChildNodes[1].InnerText;
                _response.QUATEVOResultadoOperacion.Descripcion = xmlNode.ChildNodes[2].InnerText;

                // The match is case-sensitive: "Ok" or "ok" leaves Exitoso false.
                if (_response.QUATEVOResultadoOperacion.Severidad == "OK")
                {
                    Exitoso = true;
                }
            }
        }


        /// <summary>
        /// Método para completar la entidad Funcionalidad del WS en la entidad response principal de este WS.
        /// </summary>
        private void Datos()
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xmlnsManager.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xmlnsManager.AddNamespace("_0", "http://ws.bus.example/webservices/consultafondosinversion/listaroperacionesresponse/1_0_0");
            xmlnsManager.AddNamespace("_01", "http://ws.bus.example/webservices/globales/resultadooperacion/2_0_0");
            XmlNode xmlNode = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", xmlnsManager);

            if (xmlNode != null && xmlNode.ChildNodes.Count > 0)
            {
                // The "//" prefix searches the whole document, not only within Datos, so the first
                // Operaciones element anywhere is the one used.
                XmlNode xmlNodeOperation = xmlNode.SelectSingleNode("//_0:Operaciones", xmlnsManager);
                if (xmlNodeOperation != null && xmlNodeOperation.ChildNodes.Count > 0)
                {
                    OperacionFIMA entidad = new OperacionFIMA();
                    for (int i = 0; i < xmlNodeOperation.ChildNodes.Count; i++)
                    {
                        entidad = new OperacionFIMA();
                        XmlNode nodo = xmlNodeOperation.ChildNodes[i];
                        this.MapeoOperacionFIMA(entidad, nodo);
                        this._response.OperacionFIMA.Add(entidad);
                    }
                }
            }
        }

        /// <summary>
        /// Método para Mapear la Entidad que viene en la Funcionalidad del WS.
        /// </summary>
        /// <param name="entidad">Entidad a Mapear.</param>
        /// <param name="nodo">Nodo con los atributos de la entidad</param>
        private void MapeoOperacionFIMA(OperacionFIMA entidad, XmlNode nodo)
        {
            // The element lookup uses the qualified name, so it only matches nodes whose prefix in
            // the reply is "_0".
            if (nodo["_0:CuentaComitente"] != null)
            {
                // An empty account maps to 0, while non-numeric text makes int.Parse throw, which
                // ends the whole mapping.
                entidad.CuentaComitente = string.IsNullOrEmpty(nodo["_0:CuentaComitente"].InnerText) ? 0 : int.Parse(nodo["_0:CuentaComitente"].InnerText);
            }

            if (nodo["_0:TipoOperacion"] != null)
            {
                entidad.TipoOperacion = string.IsNullOrEmpty(nodo["_0:TipoOperacion"].InnerText) ? string.Empty : nodo["_0:TipoOperacion"].InnerText;
            }

            if (nodo["_0:TipoRescate"] != null)
            {
                entidad.TipoRescate = string.IsNullOrEmpty(nodo["_0:TipoRescate"].InnerText) ? string.Empty : nodo["_0:TipoRescate"].InnerText;
            }

            if (nodo["_0:FechaSolicitud"] != null)
            {
                entidad.FechaSolicitud = string.IsNullOrEmpty(nodo["_0:FechaSolicitud"].InnerText) ? string.Empty : nodo["_0:FechaSolicitud"].InnerText;
            }

            if (nodo["_0:FechaLiquidacion"] != null)
            {
                entidad.FechaLiquidacion = string.IsNullOrEmpty(nodo["_0:FechaLiquidacion"].InnerText) ? string.Empty : nodo["_0:FechaLiquidacion"].InnerText;
            }

            if (nodo["_0:FechaOperacion"] != null)
            {
                entidad.FechaOperacion = string.IsNullOrEmpty(nodo["_0:FechaOperacion"].InnerText) ? string.Empty : nodo["_0:FechaOperacion"].InnerText;
            }

            if (nodo["_0:PlazoLiquidacion"] != null)
            {
                entidad.PlazoLiquidacion = string.IsNullOrEmpty(nodo["_0:PlazoLiquidacion"].InnerText) ? string.Empty : nodo["_0:PlazoLiquidacion"].InnerText;
            }
            if (nodo["_0:EsProgramada"] != null)
            {
                // bool.Parse accepts only "true" or "false" in any case; "1" or "S" throws.
                entidad.EsProgramada = string.IsNullOrEmpty(nodo["_0:EsProgramada"].InnerText) ? false : bool.Parse(nodo["_0:EsProgramada"].InnerText);
            }
            if (nodo["_0:Importe"] != null)
            {
                entidad.Importe = string.IsNullOrEmpty(nodo["_0:Importe"].InnerText) ? string.Empty : nodo["_0:Importe"].InnerText;
            }

            if (nodo["_0:Cuotapartes"] != null)
            {
                entidad.Cuotapartes = string.IsNullOrEmpty(nodo["_0:Cuotapartes"].InnerText) ? string.Empty : nodo["_0:Cuotapartes"].InnerText;
            }

            if (nodo["_0:ValorCuotaparte"] != null)
            {
                entidad.ValorCuotaparte = string.IsNullOrEmpty(nodo["_0:ValorCuotaparte"].InnerText) ? string.Empty : nodo["_0:ValorCuotaparte"].InnerText;
            }

            if (nodo["_0:LegajoOperador"] != null)
            {
                entidad.LegajoOperador = string.IsNullOrEmpty(nodo["_0:LegajoOperador"].InnerText) ? string.Empty : nodo["_0:LegajoOperador"].InnerText;
            }

            if (nodo["_0:Estado"] != null)
            {
                entidad.Estado = string.IsNullOrEmpty(nodo["_0:Estado"].InnerText) ? string.Empty : nodo["_0:Estado"].InnerText;
            }

            if (nodo["_0:SucursalOperador"] != null)
            {
                entidad.SucursalOperador = string.IsNullOrEmpty(nodo["_0:SucursalOperador"].InnerText) ? string.Empty : nodo["_0:SucursalOperador"].InnerText;
            }

            if (nodo["_0:CanalOperacion"] != null)
            {
                entidad.CanalOperacion = string.IsNullOrEmpty(nodo["_0:CanalOperacion"].InnerText) ? string.Empty : nodo["_0:CanalOperacion"].InnerText;
            }
        }

        /// <summary>
        /// Método de evalúa si la respuesta del WS que no viene con error, o viene sin errores en los datos aunque la respuesta sea exitosa.
        /// Si la respuesta del WS es exitosa la entidad con los registros esta vacía, retorornamos un error en la funcionalidad
        /// Esto es por que no sé tiene certeza en las respuestas
        /// </summary>
        private void EvaluarSinDatos()
        {
            // Runs only after a successful result. An OK reply with no operations is still
            // reported as a business error.
            if (_response.OperacionFIMA.Count == 0)
            {
                _response.Errors = Funciones.MappearError(new Evento(Entidades.Enums.TipoEventoEnum.Negocio));
            }
        }
    }
}
