using Fenberel.Wrapper.Entidades.WSH.CobrosYPagos;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.WSH.CobrosYPagos
{
    /// <summary>
    /// Clase CobrosYPagosMepeo que extiende de WSHNegocio e implementa IWSHNegocio
    /// Evalua la respuesta del servicio obtenido y se encarga de mapear a el aggregator de CobrosYPagosResponse
    /// </summary>
    public class CobrosYPagosMepeo : WSHNegocio, IWSHNegocio
    {
        #region Constants

        private const string OPERACION_NAME = "INSTANCIA_VARIABLE_PERSONA";

        #endregion Constants

        #region Propiedades

        // El respuesta completo de la operación a evaluar
        private CobrosYPagosResponse _response {get;set; }

        #endregion Propiedades

        #region Constructores
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="xmlDocument">El documento con la respuesta completa</param>
        public CobrosYPagosMepeo(System.Xml.XmlDocument xmlDocument)
        {
            // Namespaces are loaded here, before Evaluar, because node lookups with the "n:"
            // prefix depend on them.
            CargarNamespaces(xmlDocument);
        }
        #endregion Constructores

        #region Métodos

        /// <summary>
        /// Metodo para realizar el parseo de los datos del documento y setearlos en el response para luego enviar en la respuesta del servicio
        /// </summary>
        /// <param name="response">Objeto que sirve como aggregator</param>
        public void Evaluar(CobrosYPagosResponse response)
        {
            this._response = response;

            // Datos runs only when validation marks the reply as successful. Otherwise the
            // response keeps its list unset.
            ValidarRespuesa(OPERACION_NAME);

            if (this.Exitoso)
                Datos();
        }
        /// <summary>
        /// Metodo para mapear a la clase InstanciaVariablePersona los datos de cada nodo
        /// </summary>
        public void Datos()
        {
            // Datos and Elementos write into _response, so they must only be called after Evaluar
            // has set it.
            var dataINSTANCIA_VARIABLE = SelectSingleNode(OPERACION_NAME, SelectSingleNodeTypeEnum.Response);

            if (dataINSTANCIA_VARIABLE != null && dataINSTANCIA_VARIABLE.ChildNodes.Count > 0)
            {
                // The list is created only when the node exists and has children. An empty reply
                // leaves InstanciaVariablePersonas as the response object created it, not as an
                // empty list.
                this._response.InstanciaVariablePersonas = new List<InstanciaVariablePersona>();

                for (int i = 0; i < dataINSTANCIA_VARIABLE.ChildNodes.Count; i++)
                {
                    XmlNode nodo = dataINSTANCIA_VARIABLE.ChildNodes[i];
                    Elementos(nodo);
                }

            }
        }
        /// <summary>
        /// Metodo para guardar dentro del aggregator los datos mapeados del nodo
        /// </summary>
        /// <param name="xmlNode">Nodo individual de una InstanciaVariablePersona para realizar el parseo</param>
        public void Elementos(XmlNode xmlNode)
        {
            // Nodes without children are skipped, so they add no empty entries to the list.
            if (xmlNode != null && xmlNode.ChildNodes.Count > 0)
            {
                InstanciaVariablePersona _instanciaVariablePersona = new InstanciaVariablePersona();

                for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
                {
                    // Names are compared with the "n:" prefix and are case sensitive, so
                    // "n:Variable_CD" must match the reply exactly. Unknown elements are ignored.
                    switch (xmlNode.ChildNodes[i].Name)
                    {
                        // Each value is cast to the property's type from whatever SelectChildNodes
                        // returns. If it returns another type, the cast throws
                        // InvalidCastException and the whole evaluation fails.
                        case "n:ANIO_ACUMULADO": _instanciaVariablePersona.ANIO_ACUMULADO = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:FECHA_ULTIMA_ACTUALIZACION": _instanciaVariablePersona.FECHA_ULTIMA_ACTUALIZACION = (DateTime)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:GRUPO_VARIABLE_CD": _instanciaVariablePersona.GRUPO_VARIABLE_CD = (string)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:GRUPO_VARIABLE_DESC": _instanciaVariablePersona.GRUPO_VARIABLE_DESC = (string)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:INSTANCIA_DECIMAL": _instanciaVariablePersona.INSTANCIA_DECIMAL = (decimal)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:INSTANCIA_NUMERICA": _instanciaVariablePersona.INSTANCIA_NUMERICA = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:MES_ACUMULADO": _instanciaVariablePersona.MES_ACUMULADO = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:TIPO_DECIMAL": _instanciaVariablePersona.TIPO_DECIMAL = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:TIPO_FECHA": _instanciaVariablePersona.TIPO_FECHA = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:TIPO_NUMERICO": _instanciaVariablePersona.TIPO_NUMERICO = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:TIPO_TEXTO": _instanciaVariablePersona.TIPO_TEXTO = (int)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:Variable_CD": _instanciaVariablePersona.Variable_CD = (string)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        case "n:VARIABLE_DESC": _instanciaVariablePersona.VARIABLE_DESC = (string)SelectChildNodes(xmlNode.ChildNodes[i].InnerText); break;
                        default:
                            break;
                    }
                }

                this._response.InstanciaVariablePersonas.Add(_instanciaVariablePersona);
            }
        }
        #endregion Métodos
    }
}
