/*
 * Holds a delivery-tracking reply: Meta, Errors and a list of DatumSeguimientoDeEntrega. The
 * Evento-based constructors fill Errors and a Meta from a string or a message id. The string
 * constructor reads Meta and Errors first, and reads the "dataSeguimientoDeEntrega" section only
 * when Funciones.VerificarErrores(Errors) returns false; otherwise Datum stays null.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.SeguimientoDeEntrega
{
    [Serializable]
    public class SeguimientoDeEntrega
    {
        public SeguimientoDeEntrega() { }

        public SeguimientoDeEntrega(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
               meta,
               "meta"
               );
        }

        public SeguimientoDeEntrega(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public SeguimientoDeEntrega(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            // Errors must be assigned before the check below, which reads this property; moving
            // the assignment after the check would test a null list.
            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );

            if (!Funciones.VerificarErrores(Errors))
            {

                Datum = (List<DatumSeguimientoDeEntrega>)Funciones.ObtenerSeccion(
                response,
                "dataSeguimientoDeEntrega"
                );
            }
            
        }

        public Meta Meta { get; set; }
        public List<DatumSeguimientoDeEntrega> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }

    /// <summary>
    /// One tracked item; all four members, last_status_date included, are strings.
    /// </summary>
    public class DatumSeguimientoDeEntrega
    {
        public DatumSeguimientoDeEntrega() { }
        public string request_id { get; set; }
        public string product_name { get; set; }
        public string product_status { get; set; }
        public string last_status_date { get; set; }
    }
}
