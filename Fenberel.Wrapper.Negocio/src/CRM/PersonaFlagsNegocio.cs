/*
 * Builds a flags result for one account looked up by its account number: whether today is the
 * holder's birthday and whether the account counts as a notable person. getFlagsPersona reads the
 * needed attributes through the generic CRM service and passes them to CalcularCumple and
 * CalcularEsFamoso, collecting failures as coded entries in result.Errors instead of throwing.
 */
using Fenberel.Wrapper.Entidades;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using System;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class PersonaFlagsNegocio
    {
        /// <summary>
        /// The query filters account on accountnumber equal to idHost and returns only the listed
        /// columns.
        /// </summary>
        public PersonaFlagsEntity getFlagsPersona(string idHost)
        {
            PersonaFlagsEntity result = new PersonaFlagsEntity();

            CRMGenericoNegocio<QueryExpression, EntityCollection> servicioCRM = new CRMGenericoNegocio<QueryExpression, EntityCollection>();
            string nombreEntidad = "account";
            string[] campoFiltro = { "accountnumber" };
            string[] valoresFiltro = { idHost };
            string[] campos = { "mcs_codigoempleadobancoid", "mcs_nivelbancaprivada", "mcs_famoso", "mcs_pep", "mcs_fatca", "mcs_fechanacimiento", "mcs_tipopersonaid" };
            EntityCollection colPersonas = servicioCRM.ObtenerValoresDeEntidad(nombreEntidad, campoFiltro, campos, valoresFiltro);
            // Flags are computed only when exactly one account matches; the else branch records
            // code 33 for zero matches as well as for several.
            if (colPersonas.Entities.Count == 1)
            {
                Entity cliente = colPersonas.Entities[0];
                // Each flag has its own try block, so a failure on the birthday (code 34) does not
                // keep the notable flag (code 35) from being computed, and the reverse.
                try
                {
                    if (cliente.Attributes.Contains("mcs_fechanacimiento"))
                        result.Datum.EsCumpleanos = CalcularCumple(cliente.GetAttributeValue<DateTime>("mcs_fechanacimiento"));
                    else
                        result.Datum.EsCumpleanos = false;
                }
                catch (Exception ex3)
                {
                    Errors error = new Errors();
                    error.code = "34";
                    error.detail = ex3.Message;
                    result.Errors.Add(error);
                }
                try
                {
                    // Absent attributes leave empty strings or false, so an unknown person type
                    // makes CalcularEsFamoso return false. If the person type reference has a null
                    // Name, ToUpper throws and the error is stored as code 35.
                    string aliasAtributoTipoPersona = "";
                    string aliasAtributoCodigoEmpleadoBanco = "";
                    string aliasAtributoNivelBancaPrivada = "";
                    bool aliasAtributoFamoso = false;
                    bool aliasAtributoPEP = false;
                    bool aliasAtributoFatca = false;
                    if (cliente.Attributes.Contains("mcs_famoso"))
                        aliasAtributoFamoso = cliente.GetAttributeValue<bool>("mcs_famoso");
                    if (cliente.Attributes.Contains("mcs_pep"))
                        aliasAtributoPEP = cliente.GetAttributeValue<bool>("mcs_pep");
                    if (cliente.Attributes.Contains("mcs_fatca"))
                        aliasAtributoFatca = cliente.GetAttributeValue<bool>("mcs_fatca");

                    // The option set is passed on as the text of its integer value.
                    if (cliente.Attributes.Contains("mcs_nivelbancaprivada"))
                        aliasAtributoNivelBancaPrivada = cliente.GetAttributeValue<OptionSetValue>("mcs_nivelbancaprivada").Value.ToString();
                    if (cliente.Attributes.Contains("mcs_codigoempleadobancoid"))
                        aliasAtributoCodigoEmpleadoBanco = cliente.GetAttributeValue<EntityReference>("mcs_codigoempleadobancoid").Name;
                    if (cliente.Attributes.Contains("mcs_tipopersonaid"))
                        aliasAtributoTipoPersona = cliente.GetAttributeValue<EntityReference>("mcs_tipopersonaid").Name;


                    result.Datum.EsFamoso = CalcularEsFamoso(aliasAtributoTipoPersona, aliasAtributoCodigoEmpleadoBanco, aliasAtributoNivelBancaPrivada, aliasAtributoFamoso, aliasAtributoPEP, aliasAtributoFatca);
                }
                catch (Exception ex2)
                {
                    Errors error = new Errors();
                    error.code = "35";
                    error.detail = ex2.Message;
                    result.Errors.Add(error);
                }
            }
            else
            {
                Errors error = new Errors();
                error.code = "33";
                error.detail = "Se ha devuelto más de un registro en la consulta.";
                result.Errors.Add(error);
            }
            return result;
        }

        /// <summary>
        /// A FISICA person is notable with any one of five conditions; a JURIDICA person only with
        /// the private banking level or FATCA. Example: a JURIDICA holder with pep true and nothing
        /// else returns false, since pep is not checked for that type. The type match ignores case;
        /// the employee code name does not.
        /// </summary>
        public bool CalcularEsFamoso(string tipoPersona, string codigoEmpleadoBanco, string nivelBancaPrivada, bool famoso, bool pep, bool fatca)
        {
            bool esFamoso = false;

            switch (tipoPersona.ToUpper())
            {
                case "FISICA":
                    if (codigoEmpleadoBanco == "PERSONAL SUPERIOR" || nivelBancaPrivada == "803750000" || famoso || pep || fatca)
                        esFamoso = true;
                    break;
                case "JURIDICA":
                    if (nivelBancaPrivada == "803750000" || fatca)
                        esFamoso = true;
                    break;
                default:
                    esFamoso = false;
                    break;
            }

            return esFamoso;
        }

        /// <summary>
        /// Compares only day and month with the local clock, ignoring year and time of day, so a 29
        /// February birth date matches only in leap years.
        /// </summary>
        public bool CalcularCumple(DateTime nacimiento)
        {
            if (DateTime.Now.Day == nacimiento.Day && DateTime.Now.Month == nacimiento.Month)
                return true;

            return false;
        }
    }
}
