/*
 * Models debit card movements: for each card its type, number, limits, movement list and a list of
 * totals, each an amount with a currency. MovimientosTarjetaDebito wraps the response. It reads
 * Meta and Errors from the raw text and the card data only when no errors were found, and its
 * Evento constructors build an error-only result.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjetaDebito
{
    public class MovementDebit
    {
        public string date { get; set; }
        public double? amount { get; set; }
        public string description { get; set; }
        public string currency { get; set; }
        public int? installment_current { get; set; }
        public int? installment_total { get; set; }
    }

    public class MovementsTotal
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
    public class DatumTarjetasDebitoMovimientos
    {
        /// <summary>
        /// Both lists start empty, so a caller can loop over movements and totals on a new instance
        /// without null checks.
        /// </summary>
        public DatumTarjetasDebitoMovimientos()
        {
            movements = new List<MovementDebit>();
            movements_total = new List<MovementsTotal>();
        }

        public string type { get; set; }
        public string card_number { get; set; }
        /// <summary>
        /// The four limits are nullable doubles, so an unset limit is null and stays distinct from
        /// a real 0.
        /// </summary>
        public double? extraction_limit_online { get; set; }
        public double? extraction_limit_offline { get; set; }
        public double? purchase_limit_offline { get; set; }
        public double? purchase_limit_online { get; set; }
        public List<MovementDebit> movements { get; set; }
        public List<MovementsTotal> movements_total { get; set; }
        public string provider { get; set; }
        public string subproduct { get; set; }
    }

    [Serializable]
    public class MovimientosTarjetaDebito
    {
        public MovimientosTarjetaDebito()
        {
        }

        public MovimientosTarjetaDebito(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        /// <summary>
        /// Meta is new and carries only the message id, the hyphenated 36-character string from
        /// Guid.ToString().
        /// </summary>
        public MovimientosTarjetaDebito(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public MovimientosTarjetaDebito(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // Card data is read only when VerificarErrores finds no errors; otherwise Datum stays
            // null.
            if (!Funciones.VerificarErrores(Errors))
            {                
                Datum = (List<DatumTarjetasDebitoMovimientos>)Funciones.ObtenerSeccion(response, "dataTarjetasDebitoMovimientos");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumTarjetasDebitoMovimientos> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
