/*
 * Sends a request body through the WSHRepository base, keeps the XML answer and reads nodes from
 * it under the "n" prefix. Ejecutar stores the answer in _xmlDocumentResponse and logs it when a
 * DataLogInterno is present. CargarNamespaces binds the prefix table to a document; it has to run
 * before SelectSingleNode or ValidarRespuesa, both of which pass _namespaces to the XPath call.
 * SelectChildNodes turns a value into a typed result (number, date or string) according to its
 * runtime type and content.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Services.WSH;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.WSH
{
    public class WSHNegocio : WSHRepository
    {
        #region Propiedades

        private DataLogInterno DataLogInterno;
        public XmlNamespaceManager _namespaces { get; set; }
        public XmlDocument _xmlDocumentResponse { get; set; }
        public bool Exitoso { get; set; } = false;

        #endregion Propiedades

        #region Constructor

        /// <summary>
        /// The parameterless constructor leaves DataLogInterno null, and Ejecutar then skips logging.
        /// </summary>
        public WSHNegocio()
        {
        }

        /// <summary>
        /// Servicio WSH en dataPower
        /// </summary>
        /// <param name="configuracion"></param>
        /// <param name="dataLogInterno"></param>
        public WSHNegocio(ConfiguracionAmbiente configuracion, DataLogInterno dataLogInterno)
        {
            this.DataLogInterno = dataLogInterno;
            this.Ambiente = configuracion;
        }

        /// <summary>
        /// Metodo que carga los namespace recibidos en la respuesta
        /// </summary>
        /// <param name="_xmlDocument">xml del Servicio</param>
        public void CargarNamespaces(XmlDocument _xmlDocument)
        {
            this._xmlDocumentResponse = _xmlDocument;
            // The manager shares the document's NameTable. Only the "n" prefix is used by
            // SelectSingleNode below.
            this._namespaces = new XmlNamespaceManager(this._xmlDocumentResponse.NameTable);
            this._namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            this._namespaces.AddNamespace("n3", "http://www.w3.org/2003/05/soap-envelope");
            this._namespaces.AddNamespace("n", "http://www.informatica.com/wsdl/");
            this._namespaces.AddNamespace("n5", "http://schemas.xmlsoap.org/soap/envelope/");
            this._namespaces.AddNamespace("n7", "http://schemas.xmlsoap.org/wsdl/");
            this._namespaces.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        }

        #endregion Constructor

        #region Metodos

        public void Ejecutar(string body)
        {
            // The old answer is first replaced by an empty document, so if the call fails the
            // instance holds no earlier response.
            this._xmlDocumentResponse = new XmlDocument();
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);
                this._xmlDocumentResponse = base.Ejecutar(body);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(this._xmlDocumentResponse.InnerXml, TipoLog.Response), LogEventLevel.Information);
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps the original message and carries the original as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
        }        

        public void ValidarRespuesa(string selectSingleNode)
        {
            XmlNode nodo = SelectSingleNode(selectSingleNode, SelectSingleNodeTypeEnum.Response);

            if (nodo != null)
            {
                // Same success rule as ResultadoNetoMapeo: the node's first child must have
                // children of its own.
                if (nodo.ChildNodes.Count > 0 && nodo.ChildNodes[0].ChildNodes.Count > 0)
                {
                    this.Exitoso = true;
                }
            }
        }

        public XmlNode SelectSingleNode(string pathName, SelectSingleNodeTypeEnum selectSingleNodeType)
        {
            // For example, pathName "WS_TVA_MEDIDAS_SMRT" with SelectSingleNodeTypeEnum.Response
            // gives the XPath "//n:WS_TVA_MEDIDAS_SMRTResponse", searched from the document root.
            return _xmlDocumentResponse.SelectSingleNode($"//n:{pathName}{selectSingleNodeType.ToString()}", _namespaces);
        }

        public object SelectChildNodes(object value)
        {
            if (value == null) return null;

            var type = value.GetType();

            // The switch keys on the runtime type name. Only non-empty strings fall through to the
            // parsing below; Int32, Int64 and Double return at once, and any other type returns
            // null.
            switch (type.Name)
            {
                case "String":
                    if (string.IsNullOrEmpty(value.ToString()))
                        return string.Empty;
                    break;

                case "Int32":
                    // A boxed int never has empty text, so this re-parses it and returns the same
                    // int, for example 42 gives 42.
                    return string.IsNullOrEmpty(value.ToString()) ? 0 : int.Parse(value.ToString());
               

                case "Int64":
                    return string.IsNullOrEmpty(value.ToString()) ? 0 : long.Parse(value.ToString());
                

                case "Double":
                    // A double becomes a decimal. ToString and Parse both use the current culture,
                    // so 1.5 comes back as 1.5m; a double beyond decimal range throws
                    // OverflowException.
                    return string.IsNullOrEmpty(value.ToString()) ? 0 : decimal.Parse(value.ToString(), NumberStyles.Float);

                default:
                    return null;
            }

            // Date parsing is tried first, with the current culture, so any string it accepts
            // comes back as a DateTime before the numeric rules run.
            if (DateTime.TryParse(value.ToString(), out DateTime dateValue))
                return dateValue;

            Regex regex = new Regex(@"^[0-9]+$");

            if (regex.IsMatch(value.ToString()))
            {
                // A digit-only string with a leading zero and more digits keeps its text ("007"
                // stays "007"), while "0" alone becomes int 0. Otherwise the first type that fits
                // wins: "42" becomes an int, "3000000000" a long, a 20-digit value a decimal, and
                // anything too long even for decimal stays a string.
                if ((value.ToString().Substring(0, 1) == "0") && (value.ToString().Length > 1))
                    return (string)value;
                else if (int.TryParse(value.ToString(), out int valInt))
                    return int.Parse(value.ToString());
                else if (long.TryParse(value.ToString(), out long valLong))
                    return long.Parse(value.ToString());
                else if (decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal valDecimal))
                    return decimal.Parse(value.ToString(), CultureInfo.InvariantCulture);
                else
                    return (string)value;
            }
            // A decimal with "." is parsed with the invariant culture; a string starting with "."
            // is left as it is.
            if (value.ToString().IndexOf(".") > 0)
            {
                if (decimal.TryParse(value.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out decimal valDecimal))
                    return decimal.Parse(value.ToString(), CultureInfo.InvariantCulture);
                else
                    return (string)value;
            }
            // Anything else, such as text with letters, is returned unchanged.
            return (string)value;
        }
        #endregion Metodos
    }
}
