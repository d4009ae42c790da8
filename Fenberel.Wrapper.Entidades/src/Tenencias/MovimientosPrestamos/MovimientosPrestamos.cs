/*
 * Models loan movements: the disbursement of a loan and its installments, with each installment
 * split into coded amounts. Money values use six separate classes with the same four members, one
 * class per role, so a value cannot be assigned from one role to another without copying its
 * members. The constructors pre-create their nested objects and lists, so a fresh
 * DatumPrestamosMovimientos can be walked down to empty lists without null checks.
 * MovimientosPrestamos wraps the response, reading Meta and Errors first and the loan data only
 * when no errors were found.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos
{
    /// <summary>
    /// AmountInIndexQuotation, AmountInLoanCurrency, RetentionAmount, TotalInstallmentIndexAmount
    /// and TotalIntallmentsAmount share this shape: a nullable value plus three currency code
    /// strings, with value null until set.
    /// </summary>
    public class AmountCurrency
    {
        public AmountCurrency()
        {
        }

        public double? value { get; set; }
        public string currency_code { get; set; }
        public string currency_code_list_id { get; set; }
        public string currency_code_list_agency_id { get; set; }
    }

    public class AmountInIndexQuotation
    {
        public AmountInIndexQuotation()
        {
        }

        public double? value { get; set; }
        public string currency_code { get; set; }
        public string currency_code_list_id { get; set; }
        public string currency_code_list_agency_id { get; set; }
    }

    public class AmountInLoanCurrency
    {
        public AmountInLoanCurrency()
        {
        }

        public double? value { get; set; }
        public string currency_code { get; set; }
        public string currency_code_list_id { get; set; }
        public string currency_code_list_agency_id { get; set; }
    }

    /// <summary>
    /// Only value is a string; the three list fields are typed object, so they take whatever they
    /// are given with no fixed type.
    /// </summary>
    public class Code
    {
        public Code()
        {
        }

        public string value { get; set; }
        public object list_id { get; set; }
        public object list_version_id { get; set; }
        public object list_agency_id { get; set; }
    }
    /// <summary>
    /// Creates the loan-currency amount, the index amount and the Retentions wrapper;
    /// disburstment_account_details is typed object and stays null until set.
    /// </summary>
    public class DisbursementData
    {
        public DisbursementData()
        {
            amount_in_loan_currency = new AmountInLoanCurrency();
            amount_in_index_quotation = new AmountInIndexQuotation();
            retentions = new Retentions();
        }

        public AmountInLoanCurrency amount_in_loan_currency { get; set; }
        public string index_id { get; set; }
        public AmountInIndexQuotation amount_in_index_quotation { get; set; }
        public string disbursment_date { get; set; }
        public string index_quotation { get; set; }
        public string index_quotation_date { get; set; }
        public Retentions retentions { get; set; }
        public string retention_date { get; set; }
        public object disburstment_account_details { get; set; }
    }

    /// <summary>
    /// Creates the amounts wrapper and both totals; index_id is typed object here but string in
    /// DisbursementData, and installment_number is a nullable int.
    /// </summary>
    public class Installment
    {
        public Installment()
        {
            installment_amounts = new InstallmentAmounts();
            total_intallments_amount = new TotalIntallmentsAmount();
            total_installment_index_amount = new TotalInstallmentIndexAmount();
        }

        public int? installment_number { get; set; }
        public string end_of_term { get; set; }
        public string status_of_instalment { get; set; }
        public InstallmentAmounts installment_amounts { get; set; }
        public object index_id { get; set; }
        public string index_quotation { get; set; }
        public string index_quotation_date { get; set; }
        public object debit_account_details { get; set; }
        public TotalIntallmentsAmount total_intallments_amount { get; set; }
        public TotalInstallmentIndexAmount total_installment_index_amount { get; set; }
    }

    /// <summary>
    /// Creates code and both amount objects, so code.value and amount_currency.value can be read on
    /// a new entry without null checks on the containers.
    /// </summary>
    public class InstallmentAmount
    {
        public InstallmentAmount()
        {
            code = new Code();
            amount_currency = new AmountCurrency();
            amount_in_index_quotation = new AmountInIndexQuotation();
        }

        public Code code { get; set; }
        public string description { get; set; }
        public AmountCurrency amount_currency { get; set; }
        public AmountInIndexQuotation amount_in_index_quotation { get; set; }
    }

    /// <summary>
    /// Wraps the list in its own object, so one amount is reached as
    /// Datum[0].installments[0].installment_amounts.installment_amount[0].amount_currency.value.
    /// </summary>
    public class InstallmentAmounts
    {
        public InstallmentAmounts()
        {
            installment_amount = new List<InstallmentAmount>();
        }

        public List<InstallmentAmount> installment_amount { get; set; }
    }

    /// <summary>
    /// Same layout as InstallmentAmount, with retention_amount in place of amount_currency.
    /// </summary>
    public class Retention
    {
        public Retention()
        {
            code = new Code();
            retention_amount = new RetentionAmount();
            amount_in_index_quotation = new AmountInIndexQuotation();
        }

        public Code code { get; set; }
        public string description { get; set; }
        public RetentionAmount retention_amount { get; set; }
        public AmountInIndexQuotation amount_in_index_quotation { get; set; }
    }

    public class RetentionAmount
    {
        public RetentionAmount()
        {
        }

        public double? value { get; set; }
        public string currency_code { get; set; }
        public string currency_code_list_id { get; set; }
        public string currency_code_list_agency_id { get; set; }
    }

    /// <summary>
    /// Wraps the retention list, which starts empty; the first retention of a disbursement is
    /// disbursement_data.retentions.retention[0].
    /// </summary>
    public class Retentions

    {
        public Retentions()
        {
            retention = new List<Retention>();
        }

        public List<Retention> retention { get; set; }
    }

    public class TotalInstallmentIndexAmount
    {
        public TotalInstallmentIndexAmount()
        {
        }

        public double? value { get; set; }
        public string currency_code { get; set; }
        public string currency_code_list_id { get; set; }
        public string currency_code_list_agency_id { get; set; }
    }

    public class TotalIntallmentsAmount
    {
        public TotalIntallmentsAmount()
        {
        }

        public double? value { get; set; }
        public string currency_code { get; set; }
        public string currency_code_list_id { get; set; }
        public string currency_code_list_agency_id { get; set; }
    }

    public class DatumPrestamosMovimientos
    {
        /// <summary>
        /// Creates the disbursement data and an empty installment list, so disbursement_data is
        /// non-null on a new instance.
        /// </summary>
        public DatumPrestamosMovimientos()
        {
            disbursement_data = new DisbursementData();
            installments = new List<Installment>();
        }

        public DisbursementData disbursement_data { get; set; }
        public List<Installment> installments { get; set; }
    }

    [Serializable]
    public class MovimientosPrestamos
    {
        public MovimientosPrestamos()
        {
        }

        public MovimientosPrestamos(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public MovimientosPrestamos(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public MovimientosPrestamos(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // Loan data is read only when VerificarErrores reports no errors; the explicit cast
            // throws InvalidCastException if the section comes back as another type, while null
            // passes through.
            if (!Funciones.VerificarErrores(Errors))
            {                                         
                Datum = (List<DatumPrestamosMovimientos>)Funciones.ObtenerSeccion(response, "dataPrestamosMovimientos");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumPrestamosMovimientos> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
