/*
 * Reads and writes mcs_puestopersona records, which link an account to a mcs_puesto position
 * marked as its main one. Both lookups return only active (statecode 0) main links, one keyed by
 * the person's account and one by the position. Create and update set the position reference and a
 * display name built from the person's idHost and the position's mcs_nombrepuesto.
 */
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using System;
using System.Linq;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class EntidadPuestoPersonaNegocio<T, R> : CRMBaseRepository<T, R> where T : class where R : class
    {
        public EntityCollection ObtenerPuestoPersonaPorPersona(Persona persona)
        {
            QueryExpression query = new QueryExpression("mcs_puestopersona");
            query.ColumnSet.AddColumns("mcs_puestoid", "mcs_nombrerelacionpuestopersona");
            // The row must match the account id, be flagged as the main position and be active.
            query.Criteria.AddCondition("mcs_accountid", ConditionOperator.Equal, persona.id);
            query.Criteria.AddCondition("mcs_puestoprincipal", ConditionOperator.Equal, true);
            query.Criteria.AddCondition("statecode", ConditionOperator.Equal, 0);

            //Cuando de acá traigo el puesto, lo necesito completo para verificar qué reglas aplican
            var puesto = query.AddLink("mcs_puesto", "mcs_puestoid", "mcs_puestoid");
            // These linked columns come back on each row as AliasedValue entries, not as plain
            // attributes.
            puesto.Columns.AddColumns("mcs_tipopuestoid", "mcs_tipoarea");
            // The as cast gives the caller null if the result is not an EntityCollection.
            return ObtenerFiltrado(query) as EntityCollection;
        }

        public EntityCollection ObtenerPuestoPersonaPorPuesto(Guid puesto)
        {
            var query = new QueryExpression("mcs_puestopersona");
            query.ColumnSet.AddColumns("mcs_puestopersonaid");
            // These are the same active and main filters, keyed on the position instead, and only
            // the link's own id column is requested.
            query.Criteria.AddCondition("mcs_puestoid", ConditionOperator.Equal, puesto);
            query.Criteria.AddCondition("mcs_puestoprincipal", ConditionOperator.Equal, true);
            query.Criteria.AddCondition("statecode", ConditionOperator.Equal, 0);

            return ObtenerFiltrado(query) as EntityCollection;
        }

        public void CrearPuestoPersona(Entity puesto, Persona persona)
        {
            var puestoPersona = new Entity("mcs_puestopersona");
            puestoPersona.Attributes.Add("mcs_nombrerelacionpuestopersona", ObtenerNombreRelacionPuestoPersona(puesto, persona));
            puestoPersona.Attributes.Add("mcs_accountid", new EntityReference("account", persona.id));
            puestoPersona.Attributes.Add("mcs_puestoid", new EntityReference("mcs_puesto", puesto.Id));
            // New links are always created as the main position, which is the flag both lookups
            // filter on.
            puestoPersona.Attributes["mcs_puestoprincipal"] = true;
            Crear(puestoPersona as T);
        }

        public void ActualizarPuestoPersona(Entity puestoPersona, Entity puesto, Persona persona)
        {
            // Only the position reference and the display name are overwritten; any other
            // attributes already on puestoPersona are passed to Actualizar as they are.
            puestoPersona.Attributes["mcs_puestoid"] = new EntityReference("mcs_puesto", puesto.Id);
            puestoPersona.Attributes["mcs_nombrerelacionpuestopersona"] = ObtenerNombreRelacionPuestoPersona(puesto, persona);
            Actualizar(puestoPersona as T);
        }

        private string ObtenerNombreRelacionPuestoPersona(Entity puesto, Persona persona)
        {
            var nombreRelacion = string.Empty;
            var nombrePuesto = puesto.Contains("mcs_nombrepuesto") ? puesto.GetAttributeValue<string>("mcs_nombrepuesto") : "";
            var idHost = !string.IsNullOrEmpty(persona.idHost) ? persona.idHost : "";

            // For idHost "123" and position name "Caja" the result is "123 - Caja". If either
            // value is missing the separator stays, giving " - Caja" or "123 - ".
            nombreRelacion = idHost;
            nombreRelacion += " - ";
            nombreRelacion += nombrePuesto;
            return nombreRelacion;
        }
    }
}
