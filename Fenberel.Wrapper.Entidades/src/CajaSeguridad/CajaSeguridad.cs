/*
 * Holds one service reply as a Meta, an Errors list and a list of DatumCajaSeguridad. The string
 * constructor reads the "meta" and "errors" sections of the raw response. It reads the
 * "dataCajaSeguridad" section only when Funciones.VerificarErrores returns false, so Datum stays
 * null when there are errors. The two Evento constructors build error replies and never set Datum.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Fenberel.Wrapper.Entidades.CajaSeguridad.Datum;

namespace Fenberel.Wrapper.Entidades.CajaSeguridad
{
    [Serializable]
    public class CajaSeguridad
    {
        public CajaSeguridad()
        {
        }
        public CajaSeguridad(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public CajaSeguridad(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public CajaSeguridad(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            if (!Funciones.VerificarErrores(Errors))
            {
                Datum = (List<DatumCajaSeguridad>)Funciones.ObtenerSeccion(response, "dataCajaSeguridad");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumCajaSeguridad> Datum { get; set; }

        public List<Errors> Errors { get; set; }
    }
}
