/*
 * Holds a quote reply in the same Meta, Datum and Errors layout as the other replies, filled from
 * the "dataCotizaciones" section only when Funciones.VerificarErrores returns false. The file also
 * declares its own Precancelation and Rate, which differ from the InfoRelevante.Genericas types of
 * the same names. Here days is a List<object>, the rate figures are plain doubles that default to
 * 0, and precancelation starts null.
 */
using Fenberel.Wrapper.Entidades.Cotizaciones.Datum;
using Fenberel.Wrapper.Entidades.InfoRelevante.Genericas;
using Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.Datum;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace Fenberel.Wrapper.Entidades.Cotizaciones
{
    [Serializable]
    public class Cotizaciones
    {
        public Cotizaciones()
        {
        }
        public Cotizaciones(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public Cotizaciones(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public Cotizaciones(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            if (!Funciones.VerificarErrores(Errors))
            {
                Datum = (List<DatumCotizaciones>)Funciones.ObtenerSeccion(response, "dataCotizaciones");
            }
        }
        public Meta Meta { get; set; }
        public List<DatumCotizaciones> Datum { get; set; }

        public List<Errors> Errors { get; set; }
    }

    public class Precancelation
    {
        public Precancelation()
        {
        }
        public List<object> days { get; set; }
    }

    /// <summary>
    /// DatumCotizaciones gets this Rate, not the InfoRelevante one, because this enclosing
    /// namespace is searched before the using directives of that file.
    /// </summary>
    public class Rate
    {
        public Rate()
        {
        }
        public double maximum { get; set; }
        public double minimum { get; set; }
        public double average { get; set; }
        public Precancelation precancelation { get; set; }
        public double maximum_amount_rate { get; set; }
        public double minimum_amount_operation { get; set; }
        public string rate_type_code { get; set; }
    }


}
