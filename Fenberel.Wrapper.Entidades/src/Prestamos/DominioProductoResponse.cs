/*
 * Holds a product-domain reply: Errors, Meta and a list of DatumDominioProducto. Its constructors
 * take either an Evento, mapped to Errors with a Meta beside it, or a raw response text split into
 * "meta", "dataDominioProducto" and "errors".
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    [Serializable]
    public class DominioProductoResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<Dominio.Genericas.Datum.DatumDominioProducto> Datum { get; set; }

        public DominioProductoResponse() { }

        public DominioProductoResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        public DominioProductoResponse(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        /// <summary>
        /// If ObtenerSeccion returns null, the property stays null, because casting null succeeds.
        /// A value of another type throws InvalidCastException.
        /// </summary>
        public DominioProductoResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<Dominio.Genericas.Datum.DatumDominioProducto>)Funciones.ObtenerSeccion(
                response,
                "dataDominioProducto"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
