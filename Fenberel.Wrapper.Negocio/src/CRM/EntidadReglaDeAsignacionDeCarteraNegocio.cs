/*
 * Finds the portfolio assignment rules that fit a person, then the active positions tied to a
 * chosen rule. The rule query ANDs two groups. One is an OR over attention model and segment,
 * partly filled by AgregarFiltroDeAtencion. The other requires an active rule, the person's
 * mcs_conecta flag and either no organizational unit or the person's parent branch.
 */
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class EntidadReglaDeAsignacionDeCarteraNegocio<T, R> : CRMBaseRepository<T, R> where T : class where R : class
    {
        public EntityCollection ObtenerReglasParaPersona(Persona persona)
        {
            QueryExpression query = new QueryExpression("mcs_regladeasignaciondecartera");
            query.ColumnSet.AddColumns("mcs_regladeasignaciondecarteraid", "mcs_name", "mcs_segmento", "mcs_modelodeatencion");

            // The left outer join keeps rules that have no linked unit, and the alias lets the
            // unit filter below refer to the joined table.
            var unidadOrganizativa = query.AddLink("mcs_mcs_regladeasignaciondecartera_mcs_unid", "mcs_regladeasignaciondecarteraid", "mcs_regladeasignaciondecarteraid", JoinOperator.LeftOuter);
            unidadOrganizativa.EntityAlias = "unidadOrganizativa";
            unidadOrganizativa.Columns.AddColumns("mcs_unidadorganizativaid");

            var filtroPrincipal = new FilterExpression();
            // The filter is held by reference, so setting Or after attaching it still takes
            // effect.
            query.Criteria.AddFilter(filtroPrincipal);
            filtroPrincipal.FilterOperator = LogicalOperator.Or;

            // With modeloAtencion 2 and segment S, the OR accepts rules with (2,S), (2,no
            // segment), (no model,S) or (no model,no segment). With modeloAtencion 0 only the last
            // two remain.
            filtroPrincipal = AgregarFiltroDeAtencion(filtroPrincipal, persona.modeloAtencion, persona.segmentoId);

            var filtro1 = new FilterExpression();
            filtroPrincipal.AddFilter(filtro1);
            filtro1.AddCondition("mcs_modelodeatencion", ConditionOperator.Null);
            filtro1.AddCondition("mcs_segmento", ConditionOperator.Equal, persona.segmentoId);

            var filtro3 = new FilterExpression();
            filtroPrincipal.AddFilter(filtro3);
            filtro3.AddCondition("mcs_modelodeatencion", ConditionOperator.Null);
            filtro3.AddCondition("mcs_segmento", ConditionOperator.Null);

            var filtroConecta = new FilterExpression();
            // This group is a sibling of the OR group under the query's default And criteria, so
            // every rule returned must also be active and match the person's mcs_conecta value.
            query.Criteria.AddFilter(filtroConecta);
            filtroConecta.AddCondition("statecode", ConditionOperator.Equal, 0);
            filtroConecta.AddCondition("mcs_conecta", ConditionOperator.Equal, persona.marcaConecta);

            var filtroUnidadOrganizativa = new FilterExpression();
            filtroConecta.AddFilter(filtroUnidadOrganizativa);
            filtroUnidadOrganizativa.FilterOperator = LogicalOperator.Or;

            // A null joined unit id lets through rules with no unit; an equal id lets through
            // rules linked to the person's parent branch.
            filtroUnidadOrganizativa.AddCondition("unidadOrganizativa", "mcs_unidadorganizativaid", ConditionOperator.Null);
            filtroUnidadOrganizativa.AddCondition("unidadOrganizativa", "mcs_unidadorganizativaid", ConditionOperator.Equal, persona.sucursalMadreId);

            return ObtenerFiltrado(query) as EntityCollection;
        }

        public EntityCollection ObtenerPuestosPorReglaAsignacionYSucursalMadre(Entity reglaAsignacion, Persona persona)
        {
            var query = new QueryExpression("mcs_puesto");
            query.ColumnSet.AddColumns("mcs_nombrepuesto", "mcs_tipoarea");
            query.Criteria.AddCondition("statecode", ConditionOperator.Equal, 0);
            // Conecta persons may get positions in any unit, while everyone else is limited to
            // their parent branch's unit.
            if (!persona.marcaConecta)
            {
                query.Criteria.AddCondition("mcs_unidadorganizativaid", ConditionOperator.Equal, persona.sucursalMadreId);
            }

            // The join is on area type, not on an id, so each position is paired with every entry
            // of the rule that has the same area. Each entry's area and priority come back as
            // aliased columns.
            var puestoRegla = query.AddLink("mcs_puestoregladeasignacin", "mcs_tipoarea", "mcs_tipoarea");
            puestoRegla.Columns.AddColumns("mcs_tipoarea", "mcs_prioridad");
            puestoRegla.LinkCriteria.AddCondition("mcs_regla", ConditionOperator.Equal, reglaAsignacion.Id);

            return ObtenerFiltrado(query) as EntityCollection;
        }

        public FilterExpression AgregarFiltroDeAtencion(FilterExpression filtroGeneral, int modeloAtencion, string segmentoId)
        {
            // A model of zero or less adds nothing, and the same filter is returned unchanged.
            // Otherwise two AND groups are added: the exact model with the segment, and the model
            // with no segment.
            if (modeloAtencion > 0)
            {
                var filtroInterno1 = new FilterExpression();
                filtroGeneral.AddFilter(filtroInterno1);
                filtroInterno1.AddCondition("mcs_modelodeatencion", ConditionOperator.Equal, modeloAtencion);
                filtroInterno1.AddCondition("mcs_segmento", ConditionOperator.Equal, segmentoId);

                var filtroInterno2 = new FilterExpression();
                filtroGeneral.AddFilter(filtroInterno2);
                filtroInterno2.AddCondition("mcs_modelodeatencion", ConditionOperator.Equal, modeloAtencion);
                filtroInterno2.AddCondition("mcs_segmento", ConditionOperator.Null);
            }
            return filtroGeneral;
        }
    }
}
