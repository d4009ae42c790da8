/*
 * Models a bus request header as an object graph for XmlSerializer. Constructors create every
 * nested object, so a new EncabezadoBusRequest is fully built with empty leaves and callers can
 * set values without null checks. String properties left null are omitted from the XML.
 * Misc.Serializar renames the EncabezadoBusRequest root to QUATEVOHeader when writing it.
 */
using System.Xml.Serialization;

namespace Fenberel.Core.Domain
{
    public class EncabezadoBusRequest
    {
        public EncabezadoBusRequest()
        {
            Identificadores = new QUATEVOHeaderIdentificadores();
            ModuloAplicativo = new QUATEVOHeaderModuloAplicativo();
            Equipo = new QUATEVOHeaderEquipo();
            Origen = new QUATEVOHeaderOrigen();
        }

        public QUATEVOHeaderIdentificadores Identificadores { get; set; }

        public QUATEVOHeaderModuloAplicativo ModuloAplicativo { get; set; }

        public QUATEVOHeaderEquipo Equipo { get; set; }

        public QUATEVOHeaderOrigen Origen { get; set; }
    }

    public class QUATEVOHeaderIdentificadores
    {
        public QUATEVOHeaderIdentificadores()
        {
            IdMensaje = new QUATEVOHeaderIdentificadoresIdMensaje();
            IdOperacion = new QUATEVOHeaderIdentificadoresIdOperacion();
        }

        public QUATEVOHeaderIdentificadoresIdMensaje IdMensaje { get; set; }

        public QUATEVOHeaderIdentificadoresIdOperacion IdOperacion { get; set; }
    }

    /// <summary>
    /// idEsquema is written as an attribute and Value as the element text: idEsquema "S" with Value
    /// "42" gives &lt;IdOperacion idEsquema="S"&gt;42&lt;/IdOperacion&gt;.
    /// </summary>
    public class QUATEVOHeaderIdentificadoresIdOperacion
    {
        [XmlAttributeAttribute()]
        public string idEsquema { get; set; }
        [XmlTextAttribute()]
        public string Value { get; set; }
    }

    public class QUATEVOHeaderIdentificadoresIdMensaje
    {
        [XmlAttributeAttribute()]
        public string idEsquema { get; set; }
        [XmlTextAttribute()]
        public string Value { get; set; }
    }

    public class QUATEVOHeaderModuloAplicativo
    {
        public string IdFenberel { get; set; }
        public string IdConsumidor { get; set; }
        public string IdProveedor { get; set; }
    }

    /// <summary>
    /// Used both by the top-level header and by Origen; its values appear only as attributes, so
    /// the element itself has no text.
    /// </summary>
    public class QUATEVOHeaderEquipo
    {
        [XmlAttributeAttribute()]
        public string ip { get; set; }
        [XmlAttributeAttribute()]
        public string nombre { get; set; }
    }

    /// <summary>
    /// The nested objects are created here, while Canal, Terminal, FechaHoraCreacion and
    /// Supervision are plain strings that stay null until set; the creation time must therefore be
    /// formatted by the caller.
    /// </summary>
    public class QUATEVOHeaderOrigen
    {
        public QUATEVOHeaderOrigen()
        {
            ModuloAplicativo = new QUATEVOHeaderOrigenModuloAplicativo();
            OrganizacionInterna = new QUATEVOHeaderOrigenOrganizacionInterna();
            Equipo = new QUATEVOHeaderEquipo();
            Operador = new QUATEVOHeaderOrigenOperador();
        }

        public QUATEVOHeaderOrigenModuloAplicativo ModuloAplicativo { get; set; }

        public string Canal { get; set; }

        public QUATEVOHeaderOrigenOrganizacionInterna OrganizacionInterna { get; set; }

        public QUATEVOHeaderEquipo Equipo { get; set; }

        public string Terminal { get; set; }

        public string FechaHoraCreacion { get; set; }
        public QUATEVOHeaderOrigenOperador Operador { get; set; }

        public string Supervision { get; set; }
    }

    /// <summary>
    /// Holds the same three ids as the top-level ModuloAplicativo but is a separate type, so the
    /// origin's ids are set independently.
    /// </summary>
    public class QUATEVOHeaderOrigenModuloAplicativo
    {
        public string IdFenberel { get; set; }
        public string IdConsumidor { get; set; }
        public string IdProveedor { get; set; }
    }

    /// <summary>
    /// Both values are attributes, so OrganizacionInterna is written as an element with tipo and id
    /// and no text.
    /// </summary>
    public class QUATEVOHeaderOrigenOrganizacionInterna
    {
        [XmlAttributeAttribute()]
        public string tipo { get; set; }
        [XmlAttributeAttribute()]
        public string id { get; set; }
    }

    /// <summary>
    /// Same attribute-plus-text shape as the identifier types: idEsquema becomes an attribute and
    /// Value the element text.
    /// </summary>
    public class QUATEVOHeaderOrigenOperador
    {
        [XmlAttributeAttribute()]
        public string idEsquema { get; set; }
        [XmlTextAttribute()]
        public string Value { get; set; }
    }
}
