/*
 * Models the accounts a person holds, grouped into four lists by account kind, where each entry
 * has a number, a type and a balance. TenenciaCuenta is the response wrapper. It is built either
 * from the raw response text through Funciones, or from an Evento whose mapped errors fill Errors,
 * with Meta taken from a string or built around a message id.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Tenencias.Cuentas
{
    /// <summary>
    /// Each of the four account classes creates its Balance up front, so balance.amount can be read
    /// on a new instance without first checking balance for null.
    /// </summary>
    public class AccountsCa
    {
        public AccountsCa()
        {
            balance = new Balance();
        }

        public string number { get; set; }
        public string type { get; set; }
        public Balance balance { get; set; }
    }

    public class AccountsCc
    {
        public AccountsCc()
        {
            balance = new Balance();
        }

        public string number { get; set; }
        public string type { get; set; }
        public Balance balance { get; set; }
    }

    public class AccountsCce
    {
        public AccountsCce()
        {
            balance = new Balance();
        }

        public string number { get; set; }
        public string type { get; set; }
        public Balance balance { get; set; }
    }

    /// <summary>
    /// Has the same three members as the other account kinds plus four that only this kind has;
    /// target_amount is a nullable int, so null and 0 stay distinct.
    /// </summary>
    public class AccountsCp
    {
        public AccountsCp()
        {
            balance = new Balance();
        }

        public string number { get; set; }
        public string type { get; set; }
        public Balance balance { get; set; }
        public string purpose { get; set; }
        public int? target_amount { get; set; }
        public string target_due_date { get; set; }
        public string related_account_number { get; set; }
    }

    public class Balance
    {
        public Balance()
        {
        }

        public double? amount { get; set; }
        public string currency { get; set; }
    }

    public class DatumCuentas
    {
        /// <summary>
        /// All four lists start empty rather than null, so a caller can loop over any kind of
        /// account on a fresh instance.
        /// </summary>
        public DatumCuentas()
        {
            accounts_ca = new List<AccountsCa>();
            accounts_cc = new List<AccountsCc>();
            accounts_cp = new List<AccountsCp>();
            accounts_cce = new List<AccountsCce>();
        }

        public List<AccountsCp> accounts_cp { get; set; }
        public List<AccountsCc> accounts_cc { get; set; }
        public List<AccountsCa> accounts_ca { get; set; }
        public List<AccountsCce> accounts_cce { get; set; }
    }

    [Serializable]
    public class TenenciaCuenta
    {
        public TenenciaCuenta()
        {
        }

        public TenenciaCuenta(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public TenenciaCuenta(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            // Guid.ToString() gives the hyphenated 36-character form, which becomes the message id
            // of an otherwise empty Meta.
            Meta.messageId = _messageId.ToString();
        }

        public TenenciaCuenta(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // Datum is read only when VerificarErrores reports no errors; otherwise it stays null
            // while Meta and Errors keep what was read.
            if (!Funciones.VerificarErrores(Errors))
            {
                
                Datum = (List<DatumCuentas>)Funciones.ObtenerSeccion(response, "dataCuentas");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumCuentas> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
