/*
 * Models account movements, where each Movement groups its dates, its channel location and a
 * transaction amount. MovimientosCuenta wraps the response. It reads Meta and Errors from the raw
 * text and the movement lists only when no errors were found, or builds an error-only result from
 * an Evento.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosCuenta
{
    public class Dates
    {
        public string input_date { get; set; }
        public string accounting_date { get; set; }
    }

    public class DatumCuentasMovimientos
    {
        public DatumCuentasMovimientos()
        {
            movements = new List<Movement>();
        }

        public List<Movement> movements { get; set; }
    }

    public class Location
    {
        public Location()
        {
            origin = new Origin();
        }

        public string original_channel_code { get; set; }
        public string terminal_reference { get; set; }
        public Origin origin { get; set; }
    }

    public class Movement
    {
        /// <summary>
        /// dates, location and transaction are created up front, and Location in turn creates its
        /// Origin, so movement.location.origin is non-null on a new instance; additional_info is
        /// not created and stays null.
        /// </summary>
        public Movement()
        {
            dates = new Dates();
            location = new Location();
            transaction = new Transaction();
        }

        public string id { get; set; }
        public string position { get; set; }
        public string status { get; set; }
        public Dates dates { get; set; }
        public List<string> additional_info { get; set; }
        public Location location { get; set; }
        public Transaction transaction { get; set; }
    }

    /// <summary>
    /// Has no members, so this type holds no origin data of its own.
    /// </summary>
    public class Origin
    {
        public Origin()
        {
        }
    }    

    public class Transaction
    {
        public Transaction()
        {
        }

        /// <summary>
        /// The amount is decimal? here, unlike the double? amounts in the other holdings types, so
        /// values keep base-10 precision without binary rounding.
        /// </summary>
        public decimal? amount { get; set; }
        public string amount_type { get; set; }
        public string currency { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string receipt_number { get; set; }
    }

    [Serializable]
    public class MovimientosCuenta
    {
        public MovimientosCuenta()
        {
        }

        public MovimientosCuenta(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public MovimientosCuenta(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public MovimientosCuenta(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // When errors are found, Datum stays null while Meta and Errors hold what was read.
            if (!Funciones.VerificarErrores(Errors))
            {                               
                Datum = (List<DatumCuentasMovimientos>)Funciones.ObtenerSeccion(response, "dataCuentasMovimientos");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumCuentasMovimientos> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
