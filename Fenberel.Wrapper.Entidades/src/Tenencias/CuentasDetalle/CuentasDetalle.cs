/*
 * Models the detail of one bank account, mostly as strings: identifiers, status, product, contract
 * and agreement data. TenenciaCuentaDetalle wraps the response. Its string constructor takes Meta
 * and Errors from the raw text before the detail list, and its Evento constructors build an
 * error-only result.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Tenencias.CuentasDetalle
{
    public class Agreements
    {
        public string code { get; set; }
        public string description { get; set; }
    }

    public class CheckStatus
    {
        public string automatic_rejection_check { get; set; }
        public string authorizes_continues_check { get; set; }
        public string posting_control_group_code { get; set; }
    }

    public class Contract
    {
        public string status_code { get; set; }
        public string belong_to_master_contract { get; set; }
        public string activity_account_type { get; set; }
    }

    public class DatumCuentasDetalle
    {
        /// <summary>
        /// Only product is created here; contract and agreements stay null until set, so reading
        /// their fields needs a null check.
        /// </summary>
        public DatumCuentasDetalle()
        {
            product = new Product();
        }

        public string number { get; set; }
        public string type { get; set; }
        public string currency { get; set; }
        public string home_branch { get; set; }
        public string iban { get; set; }
        public string alias { get; set; }
        public string opening_date { get; set; }
        /// <summary>
        /// Nullable, so the holder flag has three states: true, false, or null when unset.
        /// </summary>
        public bool? holder { get; set; }
        public string status { get; set; }
        public Product product { get; set; }
        public string is_account_garnished { get; set; }
        public string accounting_scheme_code { get; set; }
        public string courte_settlement_day { get; set; }
        public string pricing_scheme_code { get; set; }
        public string manage_bank_account_code { get; set; }
        public string authorization_group_code { get; set; }
        public Contract contract { get; set; }
        public Agreements agreements { get; set; }
    }

    [Serializable]
    public class TenenciaCuentaDetalle
    {
        public TenenciaCuentaDetalle()
        {

        }
        /// <summary>
        /// The string goes through the same ObtenerSeccion call the response constructor uses; the
        /// explicit cast throws InvalidCastException if some other type comes back, while null
        /// passes through.
        /// </summary>
        public TenenciaCuentaDetalle(Evento evento, string meta)
        {
            this.Errors = Funciones.MappearError(evento);
            this.Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }
        public TenenciaCuentaDetalle(Evento evento, Guid _messageId)
        {
            this.Errors = Funciones.MappearError(evento);
            this.Meta = new Meta();
            this.Meta.messageId = _messageId.ToString();
        }
        public TenenciaCuentaDetalle(string response)
        {
            this.Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            this.Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // Detail data is read only when VerificarErrores finds no errors, so in that case
            // Datum stays null while Meta and Errors are kept.
            if (!Funciones.VerificarErrores(this.Errors))
            {                
                Datum = (List<DatumCuentasDetalle>)Funciones.ObtenerSeccion(response, "dataCuentasDetalle");
            }
        }
        public Meta Meta { get; set; }
        public List<DatumCuentasDetalle> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
