/*
 * Calls the POM Negocio classes directly, without the running program, so that cases the prepared
 * answers never produce can be tested. Each class receives a ConfiguracionAmbiente whose Respuesta
 * holds a fixed answer and a log built around a known message id. The mensaje field lets a test
 * check that this id reaches the Meta of the result.
 */
using System;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.POM;
using Xunit;

namespace Fenberel.Tests.Negocio
{
    /// <summary>
    /// Rules of the POM sales jobs that the prepared answers of crm-data.json do not reach.
    /// </summary>
    public class PomVentasRulesTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test case, so every case gets its own message id.
        /// </summary>
        private readonly Guid mensaje = Guid.NewGuid();

        [Theory]
        [InlineData("{\"meta\":{},\"errors\":[],\"data\":[]}", "Warning")]
        [InlineData("{\"meta\":{},\"data\":[{\"officials\":[\"OFICIAL CENTRO\"],\"treatments\":[{\"treatment_code\":\"T9\",\"members\":[{\"member_id\":\"A2SINCRM\"}]}]}]}", "Warning")]
        [InlineData("{\"meta\":{},\"errors\":[{\"code\":\"99\",\"detail\":\"caido\"}]}", "Error")]
        public void MiEquipoAnswersItsEventWithTheMessageIdWhenNoCampaignIsLeft(string respuesta, string evento)
        {
            IntegrantesDeCampaniaNegocio negocio = new IntegrantesDeCampaniaNegocio(this.Ambiente(respuesta), this.Log());
            // Called with an empty first argument and an empty JSON body; only the prepared
            // Respuesta drives the result.
            CampaniasPorOficialMiEquipo resultado = negocio.GetCampaignsByOfficerList("", "L0012345", "{}");
            Assert.Equal(evento, resultado.Errors[0].source.pointer);
            Assert.Equal(this.mensaje.ToString(), resultado.Meta.messageId);
            Assert.Null(resultado.Datum);
        }

        [Fact]
        public void SMSTokenReadsItsDataOnlyWhenTheAnswerHasNoErrorsKey()
        {
            SMSTokenNegocio sinErrores = new SMSTokenNegocio(this.Ambiente("{\"meta\":{},\"data\":[{\"expires_in_seconds\":60}]}"), this.Log());
            Assert.Equal(60, sinErrores.GetSMSToken("", "{}").Datum[0].expires_in_seconds);

            SMSTokenNegocio conErrores = new SMSTokenNegocio(this.Ambiente("{\"meta\":{},\"errors\":[],\"data\":[{\"expires_in_seconds\":60}]}"), this.Log());
            // Once the answer carries an errors key, even an empty one, Datum stays null although
            // data is present.
            Assert.Null(conErrores.GetSMSToken("", "{}").Datum);
        }

        private ConfiguracionAmbiente Ambiente(string respuesta)
        {
            // URL keeps a {0} placeholder as configured URLs do; the answer comes from Respuesta.
            return new ConfiguracionAmbiente { Nombre = "prueba", URL = "http://localhost/pom/{0}", Respuesta = respuesta };
        }

        private DataLogInterno Log()
        {
            // Logger.None discards every log event; objLogueo carries the message id that the
            // result is expected to echo.
            return new DataLogInterno(Serilog.Core.Logger.None, "", false) { objLogueo = new Logueo(this.mensaje, OrigenExterno.POM) };
        }
    }
}
