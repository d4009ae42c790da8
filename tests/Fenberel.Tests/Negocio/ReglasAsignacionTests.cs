/*
 * Runs the real EntidadReglasAsignacionNegocio over the shipped rules for persons built in memory
 * and checks the puesto or error it returns. The constants are the segment and branch ids the
 * rules refer to. Each theory row picks a segment, a branch and a modeloAtencion; the expected
 * puesto belongs to the rule that gains a point on just one of those criteria. Each call builds a
 * fresh Negocio with its own log.
 */
using System;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas;
using Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas.Response;
using Fenberel.Wrapper.Negocio.CRM;
using Xunit;

namespace Fenberel.Tests.Negocio
{
    /// <summary>
    /// The assignment rules of the shipped data file, scored by the real Negocio class over the
    /// CRM stand-in: each case is won by the rule that gains a point on one criterion only.
    /// </summary>
    public class ReglasAsignacionTests
    {
        private const string Individuos = "c1000000-0000-4000-8000-000000000101";
        private const string Pymes = "c1000000-0000-4000-8000-000000000102";
        private const string SinReglas = "c1000000-0000-4000-8000-000000000103";
        private const string Centro = "8d3b6f20-7a4c-4b1d-9c32-0000000000b1";
        private const string Norte = "c1000000-0000-4000-8000-000000000201";

        /// <summary>
        /// The rows vary one criterion at a time: the segment alone, the segment with a model, the
        /// branch, and a segment that still gets the Centro puesto.
        /// </summary>
        [Theory]
        [InlineData(Individuos, Centro, 0, "INVERSIONES CENTRO 1")]
        [InlineData(Pymes, Centro, 803750001, "BANCA PRIVADA CENTRO")]
        [InlineData(Individuos, Norte, 0, "OFICIAL NORTE")]
        [InlineData(SinReglas, Centro, 0, "ATENCION CENTRO")]
        public void TheRuleScoringMostOnBranchModelAndSegmentGivesThePuesto(string segmento, string sucursal, int modelo, string puesto)
        {
            // A new id per persona keeps the cases apart; only segment, branch and model drive the
            // score.
            ReglasAsignacionResponse respuesta = Asignar(new Persona { id = Guid.NewGuid(), segmentoId = segmento, sucursalMadreId = sucursal, modeloAtencion = modelo });
            Assert.Equal("OK", respuesta.resultadoAsignacion);
            Assert.Equal("Puesto Asignado: " + puesto, respuesta.descripcion);
        }

        [Fact]
        public void MissingSegmentOrBranchOrRulesEndInAnErrorResponse()
        {
            // No sucursalMadreId is set, so assignment stops with an error about the missing
            // branch.
            ReglasAsignacionResponse sinSucursal = Asignar(new Persona { id = Guid.NewGuid(), segmentoId = Individuos });
            Assert.Equal("ERROR", sinSucursal.resultadoAsignacion);
            Assert.Contains("La persona no posee sucursal madre", sinSucursal.error);

            // With marcaConecta set there are no rules to run, and the response gives a general
            // description instead of a puesto.
            ReglasAsignacionResponse sinReglasConecta = Asignar(new Persona { id = Guid.NewGuid(), segmentoId = Individuos, sucursalMadreId = Centro, marcaConecta = true });
            Assert.Equal("ERROR", sinReglasConecta.resultadoAsignacion);
            Assert.Equal("Error ejecutando reglas de asignacion", sinReglasConecta.descripcion);
        }

        private static ReglasAsignacionResponse Asignar(Persona persona)
        {
            // A new Negocio is built on every call with its own Logueo, so no state carries from
            // one case to the next.
            EntidadReglasAsignacionNegocio negocio = new EntidadReglasAsignacionNegocio(new DataLogExterno(SeriLogFileOutput.ReglasDeAsignacion), new Logueo(Guid.NewGuid(), OrigenExterno.BGP));
            return negocio.AsignarPuesto(persona, false);
        }
    }
}
