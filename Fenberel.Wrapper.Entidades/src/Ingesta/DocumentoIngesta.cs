/*
 * Carries one document for ingestion and turns it into a message by replacing placeholders in a
 * template. The constructor sets each listed string field to empty, so only MensajeParaInsertar
 * (null) and TipoDocumental (0) start unset. ObtenerMensajeParaInsertar must run after the fields
 * are filled. It uses both formatting helpers and stores the result in MensajeParaInsertar rather
 * than returning it.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;

namespace Fenberel.Wrapper.Entidades.Ingesta
{
    public class DocumentoIngesta
    {
        public string IdMensaje { get; set; }
        public string IdHost { get; set; }
        public string TipoDocumentoCliente { get; set; }
        public string NumeroDocumentoCliente { get; set; }
        public string NombreCliente { get; set; }
        public string MailNotificacion { get; set; }
        public string Sucursal { get; set; }
        public string Legajo { get; set; }
        public string NombreArchivo { get; set; }
        public int TipoDocumental { get; set; }
        public string Contenido { get; set; }
        public string IdOperacion { get; set; }
        public string MensajeParaInsertar { get; set; }

        public DocumentoIngesta()
        {
            InicializarDocumento();
        }

        private void InicializarDocumento()
        {
            IdMensaje = string.Empty;
            IdHost = string.Empty;
            TipoDocumentoCliente = string.Empty;
            NumeroDocumentoCliente = string.Empty;
            NombreCliente = string.Empty;
            MailNotificacion = string.Empty;
            Sucursal = string.Empty;
            Legajo = string.Empty;
            NombreArchivo = string.Empty;
            Contenido = string.Empty;
            IdOperacion = string.Empty;
        }

        public void ObtenerMensajeParaInsertar(string mensaje)
        {
            // Placeholders {0} to {12} are replaced in order by plain text Replace, and a null
            // template throws here. {0} receives the message id with its non-digits removed.
            mensaje = mensaje.Replace("{0}", ObtenerIdMensajeFormateado(IdMensaje));
            // Uses the current local date as two-digit day, month and year, six characters in all.
            mensaje = mensaje.Replace("{1}", DateTime.Now.ToString("ddMMyy"));
            mensaje = mensaje.Replace("{2}", IdOperacion);
            mensaje = mensaje.Replace("{3}", IdHost);
            mensaje = mensaje.Replace("{4}", TipoDocumentoCliente);
            mensaje = mensaje.Replace("{5}", NumeroDocumentoCliente);
            mensaje = mensaje.Replace("{6}", NombreCliente);
            mensaje = mensaje.Replace("{7}", MailNotificacion);
            mensaje = mensaje.Replace("{8}", ObtenerSucursalFormateada(Sucursal));
            mensaje = mensaje.Replace("{9}", Legajo);
            mensaje = mensaje.Replace("{10}", NombreArchivo);
            mensaje = mensaje.Replace("{11}", TipoDocumental.ToString());
            mensaje = mensaje.Replace("{12}", Contenido);

            MensajeParaInsertar = mensaje;
        }

        /// <summary>
        /// Builds "&lt;enum name&gt;_&lt;NumeroDocumentoCliente&gt;.&lt;extension enum name&gt;".
        /// An empty NumeroDocumentoCliente leaves nothing between the underscore and the dot.
        /// </summary>
        public string ObtenerNombreArchivo(TipoDocumental tipoDocumental, TipoArchivo extensionArchivo)
        {
            return tipoDocumental.ToString() + "_" + NumeroDocumentoCliente + "." + extensionArchivo.ToString();
        }

        /// <summary>
        /// Returns the inner text of the first element with that tag name anywhere in the document,
        /// and throws when there is no such element.
        /// </summary>
        public string ObtenerBase64DesdeRespuesta(XmlDocument respuestaServicio, string nombreTag)
        {
            var tag = respuestaServicio.GetElementsByTagName(nombreTag);

            if (tag.Count == 0)
            {
                throw new Exception("No se encontró tag con contenido en base 64");
            }

            return tag[0].InnerText;
        }

        /// <summary>
        /// Leaves "0" as it is. Otherwise it pads to three characters with zeros, then to four with
        /// a leading 1. For example, "5" becomes "005" and then "1005", "123" becomes "1123", and a
        /// value of four or more characters passes unchanged. A null sucursal throws on Equals.
        /// </summary>
        public string ObtenerSucursalFormateada(string sucursal)
        {
            if (!sucursal.Equals("0"))
            {
                if (sucursal.Length < 3)
                {
                    sucursal = sucursal.PadLeft(3, '0');
                }
                if (sucursal.Length < 4)
                {
                    sucursal = sucursal.PadLeft(4, '1');
                }
            }
            return sucursal;
        }

        /// <summary>
        /// Drops every character that is not a digit, so "ab-12-c3" becomes "123". An input with no
        /// digits gives an empty string.
        /// </summary>
        public string ObtenerIdMensajeFormateado(string idMensaje)
        {
            var regex = new Regex("[^\\d]");
            return regex.Replace(idMensaje, "");
        }
    }
}
