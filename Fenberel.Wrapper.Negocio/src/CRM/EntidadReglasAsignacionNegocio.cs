/*
 * Chooses an assignment rule for a person and links the person to a position (puesto) drawn from
 * that rule. The public AsignarPuesto checks the person's segment and home branch, loads candidate
 * rules through the cartera rule service, and scores each rule by how many of attention model,
 * segment and organizational unit match the person. It then loads the winning rule's positions,
 * decides whether a reassignment is due, picks one position by priority and client load, and
 * creates or updates the person's position record. Exceptions along the way are logged and
 * returned inside the response.
 */
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas.Request;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas.Response;
using Microsoft.Xrm.Sdk;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class EntidadReglasAsignacionNegocio
    {
        private DataLogExterno _loggerExternoServices = null;
        private Logueo _logueo = null;
        /// <summary>
        /// Filled by AnalizarReglasAsignacion and read by ObtenerMejorReglaAsignacion; it is
        /// created once in the constructor and only appended to, so it holds the scored rules of
        /// every call made on the same instance.
        /// </summary>
        private List<ReglaAsignacion> _reglasAsignacion = null;
        private EntidadReglaDeAsignacionDeCarteraNegocio<object, object> _reglaDeAsignacionDeCarteraServices = null;
        private EntidadPuestoPersonaNegocio<object, object> _puestoPersonaServices = null;
        private EntidadPuestoNegocio<object, object> _puestoServices = null;

        /// <summary>
        /// The two logging objects come from the caller, while the three data services are built
        /// here; every log line in the class goes through _logueo.Get and then
        /// _loggerExternoServices.Imprimir.
        /// </summary>
        public EntidadReglasAsignacionNegocio(DataLogExterno loggerExternoServices, Logueo logueo)
        {
            _loggerExternoServices = loggerExternoServices;
            _logueo = logueo;
            _reglasAsignacion = new List<ReglaAsignacion>();
            _reglaDeAsignacionDeCarteraServices = new EntidadReglaDeAsignacionDeCarteraNegocio<object, object>();
            _puestoPersonaServices = new EntidadPuestoPersonaNegocio<object, object>();
            _puestoServices = new EntidadPuestoNegocio<object, object>();
        }

        /// <summary>
        /// Runs validation, rule loading, scoring and position assignment in that order, since
        /// scoring needs the loaded rules and assignment needs the winning rule.
        /// debeEjecutarReglasAsignacion set to true forces a reassignment even when the person
        /// already holds a position of a matching area type.
        /// </summary>
        public ReglasAsignacionResponse AsignarPuesto(Persona persona, bool debeEjecutarReglasAsignacion)
        {
            try
            {
                _loggerExternoServices.Imprimir(_logueo.Get($"Inicio {ObtenerIdentificacionDePersonaParaLog(persona)}", TipoLog.GenericoReglaAsignacion));

                VerificarCamposObligatorios(persona);

                EntityCollection reglasFiltradasParaPersona = FiltrarReglasAsignacionParaPersona(persona);

                ReglaAsignacion mejorRegla = ObtenerMejorReglaAsignacion(persona, reglasFiltradasParaPersona);

                string nombrePuesto = AsignarPuesto(mejorRegla, persona, debeEjecutarReglasAsignacion);

                return new ReglasAsignacionResponse(nombrePuesto);
            }
            catch (Exception ex)
            {
                // Validation failures, a missing position, an already matching position and data
                // service errors all end here: the exception is logged at Error level and returned
                // with a fixed message.
                _loggerExternoServices.Imprimir(_logueo.Get("Error ejecutando reglas de asignacion. Excepción: " + ex.ToString(), TipoLog.ErrorNegocioReglaAsignacion), Serilog.Events.LogEventLevel.Error);
                return new ReglasAsignacionResponse("Error ejecutando reglas de asignacion", ex); ;
            }
            finally
            {
                // Runs after both the normal return and the catch, so the closing line uses the
                // same identifier as the opening one.
                _loggerExternoServices.Imprimir(_logueo.Get($"Fin {ObtenerIdentificacionDePersonaParaLog(persona)}", TipoLog.GenericoReglaAsignacion));
            }
        }

        /// <summary>
        /// Segment and home branch are required because scoring compares against segmentoId and
        /// sucursalMadreId; a null or empty value stops the run before any rule is loaded.
        /// </summary>
        private void VerificarCamposObligatorios(Persona persona)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Validando campo necesarios para la asignacion", TipoLog.GenericoReglaAsignacion));

            if (string.IsNullOrEmpty(persona.segmentoId))
            {
                throw new Exception("No se pudieron validar campos obligatorios para el análisis de reglas. La persona no posee segmento");
            }
            if (string.IsNullOrEmpty(persona.sucursalMadreId))
            {
                throw new Exception("No se pudieron validar campos obligatorios para el análisis de reglas. La persona no posee sucursal madre");
            }
        }

        /// <summary>
        /// Prefers the host identifier and falls back to the record Guid when idHost is null or
        /// empty.
        /// </summary>
        private string ObtenerIdentificacionDePersonaParaLog(Persona persona)
        {
            if (!string.IsNullOrEmpty(persona.idHost))
            {
                return $"IdHost: {persona.idHost}";
            }
            return $"Guid: {persona.id.ToString()}";
        }

        private ReglaAsignacion ObtenerMejorReglaAsignacion(Persona persona, EntityCollection reglas)
        {
            AnalizarReglasAsignacion(persona, reglas);

            // Takes the first rule in list order whose score equals the highest score, so ties go
            // to the rule analysed earliest. With no rules the Where yields nothing, mejorRegla is
            // null and the next line throws, which ends in the catch of the public AsignarPuesto.
            ReglaAsignacion mejorRegla = _reglasAsignacion.Where(y => y.puntaje == _reglasAsignacion.Select(x => x.puntaje).Max()).FirstOrDefault();
            _loggerExternoServices.Imprimir(_logueo.Get($"Asigna regla: {mejorRegla.regla.Attributes["mcs_name"]}", TipoLog.GenericoReglaAsignacion), Serilog.Events.LogEventLevel.Information);
            _loggerExternoServices.Imprimir(_logueo.Get($"Puntaje regla: {mejorRegla.puntaje}", TipoLog.GenericoReglaAsignacion), Serilog.Events.LogEventLevel.Information);

            return mejorRegla;
        }

        /// <summary>
        /// Each rule gains one point over the score set by the ReglaAsignacion constructor per
        /// matching criterion, and a criterion absent from the rule adds nothing. Example: a rule
        /// matching attention model and segment but not the organizational unit gains two points
        /// and loses to one matching all three.
        /// </summary>
        private void AnalizarReglasAsignacion(Persona persona, EntityCollection reglas)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Inicio análisis de reglas", TipoLog.GenericoReglaAsignacion));
            foreach (Entity regla in reglas.Entities)
            {
                _loggerExternoServices.Imprimir(_logueo.Get($"Regla {JsonConvert.SerializeObject(regla)}", TipoLog.GenericoReglaAsignacion));

                ReglaAsignacion reglaAsignacion = new ReglaAsignacion(regla);

                if (regla.Contains("mcs_modelodeatencion") && persona.modeloAtencion == ((OptionSetValue)regla.Attributes["mcs_modelodeatencion"]).Value)
                {
                    reglaAsignacion.puntaje++;
                }

                if (regla.Contains("mcs_segmento") && persona.segmentoId == ((EntityReference)regla.Attributes["mcs_segmento"]).Id.ToString())
                {
                    reglaAsignacion.puntaje++;
                }
                // This key is an aliased column from a join to the organizational unit, so its
                // value arrives wrapped in AliasedValue and is compared as a string with the home
                // branch id.
                if (regla.Contains("unidadOrganizativa.mcs_unidadorganizativaid") && ((AliasedValue)regla.Attributes["unidadOrganizativa.mcs_unidadorganizativaid"]).Value.ToString() == persona.sucursalMadreId)
                {
                    reglaAsignacion.puntaje++;
                }
                _loggerExternoServices.Imprimir(_logueo.Get($"Puntaje: {reglaAsignacion.puntaje}", TipoLog.GenericoReglaAsignacion));
                _reglasAsignacion.Add(reglaAsignacion);
            }
            _loggerExternoServices.Imprimir(_logueo.Get($"Fin análisis de reglas", TipoLog.GenericoReglaAsignacion));
        }

        private EntityCollection FiltrarReglasAsignacionParaPersona(Persona persona)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Persona: {JsonConvert.SerializeObject(persona)}", TipoLog.GenericoReglaAsignacion));
            _loggerExternoServices.Imprimir(_logueo.Get($"Aplicando filtro modelo atencion, segmento y marca conecta", TipoLog.GenericoReglaAsignacion));
            EntityCollection reglasFiltradasPorModeloAsignacionYSegmento = _reglaDeAsignacionDeCarteraServices.ObtenerReglasParaPersona(persona);
            _loggerExternoServices.Imprimir(_logueo.Get($"Se obtuvieron {reglasFiltradasPorModeloAsignacionYSegmento.Entities.Count} reglas", TipoLog.GenericoReglaAsignacion));
            _loggerExternoServices.Imprimir(_logueo.Get($"Reglas: {JsonConvert.SerializeObject(reglasFiltradasPorModeloAsignacionYSegmento.Entities)}", TipoLog.GenericoReglaAsignacion));
            return reglasFiltradasPorModeloAsignacionYSegmento;
        }

        /// <summary>
        /// Keeps rules that either have no organizational unit in the join or whose unit equals the
        /// person's home branch, so rules without a unit pass for any branch.
        /// </summary>
        private List<Entity> FiltrarPorSucursal(Persona persona, EntityCollection reglasFiltradasPorModeloAsignacionYSegmento)
        {
            string aliasJoinUnidadOrganizativa = "unidadOrganizativa.mcs_unidadorganizativaid";
            return reglasFiltradasPorModeloAsignacionYSegmento.Entities.Where(regla => !regla.Contains(aliasJoinUnidadOrganizativa) || ((AliasedValue)regla.Attributes[aliasJoinUnidadOrganizativa]).Value.ToString() == persona.sucursalMadreId).ToList();
        }

        private string AsignarPuesto(ReglaAsignacion mejorRegla, Persona persona, bool debeEjecutarReglasAsignacion)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Inicio asignación de puesto", TipoLog.GenericoReglaAsignacion));

            // Positions come from the winning rule combined with the person's home branch; a null
            // or empty result stops the assignment with an exception.
            EntityCollection puestos = _reglaDeAsignacionDeCarteraServices.ObtenerPuestosPorReglaAsignacionYSucursalMadre(mejorRegla.regla, persona);

            if (puestos == null || !puestos.Entities.Any())
            {
                throw new Exception($"No se encontró puesto para la regla: {JsonConvert.SerializeObject(mejorRegla.regla)}");
            }

            _loggerExternoServices.Imprimir(_logueo.Get($"Puestos obtenidos: {JsonConvert.SerializeObject(puestos.Entities)}", TipoLog.GenericoReglaAsignacion));

            // A false result becomes an exception, so a person who already holds a position of a
            // matching area type gets an error response and no record is written.
            if (!VerificarSiDebeReasignarPuesto(puestos, persona, debeEjecutarReglasAsignacion))
            {
                throw new Exception("La persona ya tiene asignado un puesto correspondiente a la regla seleccionada para aplicar");
            }

            Entity puestoParaAsignar = ObtenerPuestoParaAsignar(persona, puestos);

            if (puestoParaAsignar is null)
            {
                throw new Exception("No se encontró ningun puesto para asignar");
            }

            // With no existing person-position record a new one is created; otherwise the first
            // record returned is updated to point at the chosen position.
            EntityCollection puestosPersonas = _puestoPersonaServices.ObtenerPuestoPersonaPorPersona(persona);

            if (puestosPersonas is null || !puestosPersonas.Entities.Any())
            {
                _puestoPersonaServices.CrearPuestoPersona(puestoParaAsignar, persona);
            }
            else
            {
                _puestoPersonaServices.ActualizarPuestoPersona(puestosPersonas.Entities.FirstOrDefault(), puestoParaAsignar, persona);
            }

            string nombrePuesto = puestoParaAsignar.Contains("mcs_nombrepuesto") ? puestoParaAsignar.GetAttributeValue<string>("mcs_nombrepuesto") : puestoParaAsignar.Id.ToString();
            _loggerExternoServices.Imprimir(_logueo.Get($"Puesto asignado: {nombrePuesto}", TipoLog.GenericoReglaAsignacion));
            return nombrePuesto;
        }

        /// <summary>
        /// Returns true when a reassignment should go ahead: when the caller forces it, when the
        /// person has no position record yet, or when no position of the rule shares an area type
        /// with the person's current position.
        /// </summary>
        private bool VerificarSiDebeReasignarPuesto(EntityCollection puestos, Persona persona, bool debeEjecutarReglasAsignacion)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Verificando si debe reasignar puesto", TipoLog.GenericoReglaAsignacion));
            if (debeEjecutarReglasAsignacion)
            {
                _loggerExternoServices.Imprimir(_logueo.Get($"Hubo un cambio de sucursal, se reasignará puesto", TipoLog.GenericoReglaAsignacion));
                return true;
            }

            EntityCollection puestosPersonasDeLaPersonaGestora = _puestoPersonaServices.ObtenerPuestoPersonaPorPersona(persona);

            if (puestosPersonasDeLaPersonaGestora is null || !puestosPersonasDeLaPersonaGestora.Entities.Any())
            {
                _loggerExternoServices.Imprimir(_logueo.Get($"No se encontró puesto persona, se creará uno", TipoLog.GenericoReglaAsignacion));
                return true;
            }

            Entity puestoPersonaDeLaPersonaGestora = puestosPersonasDeLaPersonaGestora.Entities.FirstOrDefault();

            _loggerExternoServices.Imprimir(_logueo.Get($"Verificando si la persona ya tiene asignado un tipo de puesto correspondiente a los tipos de puesto de la regla", TipoLog.GenericoReglaAsignacion));
            _loggerExternoServices.Imprimir(_logueo.Get($"Puesto persona: {JsonConvert.SerializeObject(puestoPersonaDeLaPersonaGestora)}", TipoLog.GenericoReglaAsignacion));

            foreach (Entity puesto in puestos.Entities)
            {
                // The person's current area type comes from the aliased join column
                // mcs_puesto1.mcs_tipoarea on the first position record; a single match among the
                // rule's positions is enough to return false.
                if (puesto.GetAttributeValue<OptionSetValue>("mcs_tipoarea").Value == ((OptionSetValue)((AliasedValue)puestoPersonaDeLaPersonaGestora.Attributes["mcs_puesto1.mcs_tipoarea"]).Value).Value)
                {
                    return false;
                }
            }

            _loggerExternoServices.Imprimir(_logueo.Get($"No hubo coincidencias con los tipos de puesto, se reasignará uno", TipoLog.GenericoReglaAsignacion));
            return true;
        }

        private Entity ObtenerPuestoParaAsignar(Persona persona, EntityCollection puestos)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Inicio obtener puesto para asignación", TipoLog.GenericoReglaAsignacion));

            Entity puestoParaAsignar = null;

            // Positions are sorted ascending by the aliased priority of the rule-position link,
            // and Distinct on the next line keeps order of first appearance, so the first area
            // type is that of the position with the smallest priority value.
            List<Entity> puestosObtenidosOrdenadosPorPrioridad = puestos.Entities.OrderBy(x => x.GetAttributeValue<AliasedValue>("mcs_puestoregladeasignacin1.mcs_prioridad").Value).ToList();
            List<int> tiposDePuestoDiferentes = puestosObtenidosOrdenadosPorPrioridad.Select(x => x.GetAttributeValue<OptionSetValue>("mcs_tipoarea").Value).Distinct().ToList();

            // Both branches break, so only the first area type is used; its positions are taken
            // from the unsorted collection. Example: priorities 1 (area A), 2 (area B), 3 (area A)
            // send the two area A positions to load balancing and leave area B unused.
            foreach (int tipoDeArea in tiposDePuestoDiferentes)
            {
                List<Entity> puestosPorPrioridad = puestos.Entities.Where(x => x.GetAttributeValue<OptionSetValue>("mcs_tipoarea").Value == tipoDeArea).ToList();

                if (puestosPorPrioridad.Count > 1)
                {
                    puestoParaAsignar = AplicarBalanceoDeCarga(puestosPorPrioridad);
                    break;
                }
                else
                {
                    puestoParaAsignar = puestosPorPrioridad.FirstOrDefault();
                    break;
                }
            }

            _loggerExternoServices.Imprimir(_logueo.Get($"Fin obtener puesto para asignación", TipoLog.GenericoReglaAsignacion));

            return puestoParaAsignar;
        }

        /// <summary>
        /// Picks the position with the fewest person-position records, one query per position;
        /// positions whose query returns null are skipped, and if all do the result is null. A
        /// later position replaces the pick only with a strictly smaller count, so ties keep the
        /// earlier one. Example: counts 5, 3, 3 select the second position.
        /// </summary>
        private Entity AplicarBalanceoDeCarga(List<Entity> puestos)
        {
            _loggerExternoServices.Imprimir(_logueo.Get($"Se encontró mas de un puesto en la sucursal. Inicio balanceo de carga", TipoLog.GenericoReglaAsignacion));

            int cantidadDeClientes = 0;

            bool esElPrimerPuesto = true;
            Entity puestoParaAsignar = null;
            foreach (Entity puesto in puestos)
            {
                _loggerExternoServices.Imprimir(_logueo.Get($"Puesto: {JsonConvert.SerializeObject(puesto)}", TipoLog.GenericoReglaAsignacion));

                EntityCollection puestosPersona = _puestoPersonaServices.ObtenerPuestoPersonaPorPuesto(puesto.Id);

                if (puestosPersona != null)
                {
                    _loggerExternoServices.Imprimir(_logueo.Get($"Cantidad de clientes: {puestosPersona.Entities.Count.ToString()}", TipoLog.GenericoReglaAsignacion));
                    cantidadDeClientes = esElPrimerPuesto
                        ? puestosPersona.Entities.Count
                        : cantidadDeClientes;
                    puestoParaAsignar = esElPrimerPuesto ? puestos.FirstOrDefault() : puestoParaAsignar;

                    esElPrimerPuesto = false;

                    if (puestosPersona.Entities.Count < cantidadDeClientes)
                    {
                        cantidadDeClientes = puestosPersona.Entities.Count;
                        puestoParaAsignar = puesto;
                    }
                }
            }

            return puestoParaAsignar;
        }
    }
}
