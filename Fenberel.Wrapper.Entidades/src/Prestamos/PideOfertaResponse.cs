/*
 * Defines the reply envelope for an offer request and the ResultadoEvaluacion type nested in its
 * data. PideOfertaResponse gets Errors, Meta and a list of DatumPideOferta either from an Evento
 * plus a Meta source, or from response text split into "meta", "dataPideOferta" and "errors".
 * ResultadoEvaluacion starts with its nested parts already created.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    [Serializable]
    public class PideOfertaResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<PideOferta.Genericas.Datum.DatumPideOferta> Datum { get; set; }

        public PideOfertaResponse() { }

        public PideOfertaResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        /// <summary>
        /// This Meta gets only messageId; its other members keep whatever the Meta constructor
        /// gives them.
        /// </summary>
        public PideOfertaResponse(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public PideOfertaResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<PideOferta.Genericas.Datum.DatumPideOferta>)Funciones.ObtenerSeccion(
                response,
                "dataPideOferta"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }

    /// <summary>
    /// Declared in the Prestamos namespace rather than Genericas, which is why DatumPideOferta
    /// refers to it as Prestamos.ResultadoEvaluacion. Its constructor creates CalculosMotor,
    /// Dictamen and an empty MotivosDictamen list.
    /// </summary>
    public class ResultadoEvaluacion
    {
        public PideOferta.Genericas.CalculosMotor CalculosMotor { get; set; }
        public PideOferta.Genericas.Dictamen Dictamen { get; set; }
        public List<PideOferta.Genericas.MotivosDictaman> MotivosDictamen { get; set; }

        public ResultadoEvaluacion()
        {
            CalculosMotor = new PideOferta.Genericas.CalculosMotor();
            Dictamen = new PideOferta.Genericas.Dictamen();
            MotivosDictamen = new List<PideOferta.Genericas.MotivosDictaman>();
        }
    }
}
