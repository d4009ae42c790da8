/*
 * Models credit card movements and account state: statement dates and status, limits, rates and a
 * credit_cards list. DatumTarjetasMovimientos creates its nested objects and lists up front, so a
 * fresh instance can be traversed without null checks on them. MovimientosTarjeta wraps the
 * response. It reads Meta and Errors from the raw text and the card data only when no errors were
 * found, or builds an error-only result from an Evento.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    /// <summary>
    /// All four limit lists start empty rather than null, so each can be looped over on a new
    /// instance.
    /// </summary>
    public class Limits
    {
        public Limits()
        {
            purchase_limit = new List<PurchaseLimit>();
            purchase_installment_limit = new List<PurchaseInstallmentLimit>();
            available_purchase_limit = new List<AvailablePurchaseLimit>();
            available_purchase_installment_limit = new List<AvailablePurchaseInstallmentLimit>();
        }

        public List<PurchaseLimit> purchase_limit { get; set; }
        public List<PurchaseInstallmentLimit> purchase_installment_limit { get; set; }
        public List<AvailablePurchaseLimit> available_purchase_limit { get; set; }
        public List<AvailablePurchaseInstallmentLimit> available_purchase_installment_limit { get; set; }
    }

    /// <summary>
    /// Movement and MovementCards have the same members but are distinct types, so one cannot be
    /// assigned to the other without copying; installment_current and installment_total are
    /// nullable ints, null when not given.
    /// </summary>
    public class Movement
    {
        public string date { get; set; }
        public double? amount { get; set; }
        public string currency { get; set; }
        public string description { get; set; }
        public int? installment_current { get; set; }
        public int? installment_total { get; set; }
    }

    public class MovementCards
    {
        public string date { get; set; }
        public double? amount { get; set; }
        public string currency { get; set; }
        public string description { get; set; }
        public int? installment_current { get; set; }
        public int? installment_total { get; set; }
    }

    public class MovementsTotal
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }

    public class PurchaseInstallmentLimit
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }

    public class PurchaseLimit
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }

    /// <summary>
    /// amount is nullable, so a missing rate amount and a rate of 0 stay distinct.
    /// </summary>
    public class Rate
    {
        public string currency { get; set; }
        public string period { get; set; }
        public string type { get; set; }
        public double? amount { get; set; }
    }

    /// <summary>
    /// Creates cc_status so it is non-null on a new statement; close_date and due_date are strings
    /// and are not parsed here.
    /// </summary>
    public class Statement
    {
        public Statement()
        {
            cc_status = new CcStatus();
        }

        public CcStatus cc_status { get; set; }
        public string close_date { get; set; }
        public string due_date { get; set; }
    }

    public class DatumTarjetasMovimientos
    {
        /// <summary>
        /// Six members are created here; additionals is a nullable bool and, like
        /// credit_account_number, stays null until set.
        /// </summary>
        public DatumTarjetasMovimientos()
        {
            statement = new Statement();
            benefits = new List<Benefit>();
            dates = new Dates();
            limits = new Limits();
            rates = new List<Rate>();
            credit_cards = new List<CreditCard>();
        }

        public bool? additionals { get; set; }
        public Statement statement { get; set; }
        public List<Benefit> benefits { get; set; }
        public Dates dates { get; set; }
        public Limits limits { get; set; }
        public List<Rate> rates { get; set; }
        public string credit_account_number { get; set; }
        public List<CreditCard> credit_cards { get; set; }
    }

    [Serializable]
    public class MovimientosTarjeta
    {
        public MovimientosTarjeta()
        {
        }

        public MovimientosTarjeta(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public MovimientosTarjeta(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public MovimientosTarjeta(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // When errors are found, Datum stays null while Meta and Errors keep what was read.
            if (!Funciones.VerificarErrores(Errors))
            {
                
                Datum = (List<DatumTarjetasMovimientos>)Funciones.ObtenerSeccion(response, "dataTarjetasMovimientos");

            }

        }

        public Meta Meta { get; set; }
        public List<DatumTarjetasMovimientos> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
