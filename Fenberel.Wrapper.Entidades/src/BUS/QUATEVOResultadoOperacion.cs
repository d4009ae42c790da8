/*
 * Result block carried by each response class in these files, holding severity, code, description
 * and message id as strings. The XmlRoot attribute makes the root element the class name with no
 * namespace. With no per-property attributes, each element takes its property's exact,
 * case-sensitive name.
 */
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.BUS
{
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class QUATEVOResultadoOperacion {
        
        /// <summary>
        /// All four values are free text and null until set; nothing here interprets Severidad or
        /// Codigo.
        /// </summary>
        private string severidadField;
        
        private string codigoField;
        
        private string descripcionField;
        
        private string messageIdField;
        
        public string Severidad {
            get {
                return this.severidadField;
            }
            set {
                this.severidadField = value;
            }
        }
        
        public string Codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
            }
        }
        
        public string Descripcion {
            get {
                return this.descripcionField;
            }
            set {
                this.descripcionField = value;
            }
        }
        
        public string MessageId {
            get {
                return this.messageIdField;
            }
            set {
                this.messageIdField = value;
            }
        }
    }
}
