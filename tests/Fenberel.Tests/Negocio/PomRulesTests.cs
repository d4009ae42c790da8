/*
 * Covers the JSON envelope the POM jobs read: meta, errors and data sections.
 * Funciones.ObtenerSeccion returns each section as an object that the caller casts according to
 * the section name. VerificarErrores is true only when an error with code 403 is present, and
 * SeguimientoDeEntrega then drops its data. Further tests cover ValidarResponsePOM's single
 * failing case, the message each Evento type carries, and how MappearError turns an event into an
 * error. The last two tests run the statements-PDF and fixed-term business classes against a
 * configured answer, with and without an internal log.
 */
using System;
using System.Collections.Generic;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.SeguimientoDeEntrega;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Fenberel.Wrapper.Negocio.POM;
using Xunit;

namespace Fenberel.Tests.Negocio
{
    /// <summary>
    /// The rules the POM jobs rest on, without the host: reading the POM envelope, its errors and
    /// the events the jobs answer with.
    /// </summary>
    public class PomRulesTests
    {
        /// <summary>
        /// Two entries are present so that a count of 2 and the entry at index 1 can both be
        /// checked.
        /// </summary>
        private const string Datos = "\"data\":[{\"request_id\":\"SOL-1\"},{\"request_id\":\"SOL-2\"}]";

        [Fact]
        public void ObtenerSeccionReadsMetaErrorsAndDataOfAnAnswerWithoutErrors()
        {
            string respuesta = "{\"meta\":{\"method\":\"GET\"},\"errors\":[]," + Datos + "}";
            // The section name picks the result type: "meta" gives a Meta and "errors" gives a
            // List<Errors>.
            Assert.Equal("GET", ((Meta)Funciones.ObtenerSeccion(respuesta, "meta")).method);
            List<Errors> errores = (List<Errors>)Funciones.ObtenerSeccion(respuesta, "errors");
            Assert.Empty(errores);
            Assert.False(Funciones.VerificarErrores(errores));
            // "dataSeguimientoDeEntrega" reads the JSON "data" key as DatumSeguimientoDeEntrega
            // items. When that key is absent, the result is null, as the next assert shows.
            List<DatumSeguimientoDeEntrega> datos = (List<DatumSeguimientoDeEntrega>)Funciones.ObtenerSeccion(respuesta, "dataSeguimientoDeEntrega");
            Assert.Equal("SOL-2", datos[1].request_id);
            Assert.Null(Funciones.ObtenerSeccion("{\"meta\":{},\"errors\":[]}", "dataSeguimientoDeEntrega"));
        }

        [Fact]
        public void OnlyA403ErrorSuppressesTheData()
        {
            // One of the two errors has code 403, which is enough to make VerificarErrores true
            // and leave Datum null.
            SeguimientoDeEntrega sesionInvalida = new SeguimientoDeEntrega("{\"meta\":{},\"errors\":[{\"code\":\"10\"},{\"code\":\"403\",\"detail\":\"Sesion\"}]," + Datos + "}");
            Assert.True(Funciones.VerificarErrores(sesionInvalida.Errors));
            Assert.Null(sesionInvalida.Datum);

            // A 500 error is kept with its detail, but the two data entries are still read.
            SeguimientoDeEntrega otroError = new SeguimientoDeEntrega("{\"meta\":{},\"errors\":[{\"code\":\"500\",\"detail\":\"Falla\"}]," + Datos + "}");
            Assert.False(Funciones.VerificarErrores(otroError.Errors));
            Assert.Equal("Falla", otroError.Errors[0].detail);
            Assert.Equal(2, otroError.Datum.Count);

            // A missing meta section gives a null Meta without stopping the errors from being
            // read.
            SeguimientoDeEntrega sinMeta = new SeguimientoDeEntrega("{\"errors\":[{\"code\":\"500\",\"detail\":\"Falla\"}]}");
            Assert.Null(sinMeta.Meta);
            Assert.Equal("Falla", sinMeta.Errors[0].detail);
        }

        [Fact]
        public void ValidarResponsePOMFailsOnlyForNoDataWithAnErrorCodeOtherThan01()
        {
            // Failure requires both no data (null or an empty list) and an error code other than
            // "01". Code "05" with no data fails. Code "01", a null code, any data, an empty error
            // list or a null answer all pass.
            Assert.False(Funciones.ValidarResponsePOM(Respuesta(null, "05")));
            Assert.False(Funciones.ValidarResponsePOM(Respuesta(new List<DatumAdmConfidencialidadPersona>(), "05")));
            Assert.True(Funciones.ValidarResponsePOM(Respuesta(null, "01")));
            Assert.True(Funciones.ValidarResponsePOM(Respuesta(null, null)));
            Assert.True(Funciones.ValidarResponsePOM(Respuesta(new List<DatumAdmConfidencialidadPersona> { new DatumAdmConfidencialidadPersona() }, "05")));
            Assert.True(Funciones.ValidarResponsePOM(new AdmConfidencialidadPersonaResponse { Errors = new List<Errors>() }));
            Assert.True(Funciones.ValidarResponsePOM(null));
        }

        [Fact]
        public void EventoCarriesTheMessageOfItsTypeAndMapsToAPaddedCode()
        {
            // Each event type carries its own fixed message. ErrorTecnico carries an empty one.
            Assert.Equal("El servicio no está diponible.", new Evento(TipoEventoEnum.ErrorEnContrato).Mensaje);
            Assert.Equal("El servicio no está disponible.", new Evento(TipoEventoEnum.FalloEnServicio).Mensaje);
            Assert.Equal("El usuario posee rol de solo lectura.", new Evento(TipoEventoEnum.RolSoloLectura).Mensaje);
            Assert.Equal(string.Empty, new Evento(TipoEventoEnum.ErrorTecnico).Mensaje);

            // MappearError returns a one-element list. For ExitosoSinDatos this is code "01" with
            // its message as detail and the enum name as pointer. ErrorTecnico maps to "511".
            Errors error = Assert.Single(Funciones.MappearError(new Evento(TipoEventoEnum.ExitosoSinDatos)));
            Assert.Equal("01", error.code);
            Assert.Equal("No posee información para la consulta realizada.", error.detail);
            Assert.Equal("ExitosoSinDatos", error.source.pointer);
            Assert.Equal("511", Funciones.MappearError(new Evento(TipoEventoEnum.ErrorTecnico))[0].code);
        }

        [Fact]
        public void ExtractosPDFAnswersAnErrorTecnicoEventWhenThePOMAnswerHasErrors()
        {
            // The Logueo's MessageId is expected in the PDF answer's meta.
            DataLogInterno log = new DataLogInterno(null, string.Empty, false) { objLogueo = new Logueo(Guid.NewGuid(), OrigenExterno.POM) };
            ConfiguracionAmbiente ambiente = new ConfiguracionAmbiente
            {
                Nombre = "ObtenerExtractosBancariosPDF",
                URL = "http://localhost/pom/v1/statements/{0}/{1}/pdf",
                Respuesta = "{\"meta\":{},\"errors\":[{\"code\":\"404\",\"detail\":\"No existe el extracto\"}],\"data\":[]}"
            };

            // The URL has two placeholders, filled here by "EC01" and "F-1". The configured
            // answer's 404 error becomes a single ErrorTecnico error with empty data.
            ExtractoBancarioPDF pdf = new ExtractosBancariosNegocio(ambiente, log).GetExtractosPDF(string.Empty, "EC01", "F-1");
            Assert.Equal("ErrorTecnico", Assert.Single(pdf.Errors).source.pointer);
            Assert.Empty(pdf.Datum);
            Assert.Equal(((Logueo)log.objLogueo).MessageId, pdf.Meta.messageId);
        }

        [Fact]
        public void PlazoFijoAnswersWhenBuiltWithoutAnInternalLog()
        {
            // The configured answer holds one data object with an empty fixed_term_deposits list,
            // so Datum gets exactly one entry.
            ConfiguracionAmbiente ambiente = new ConfiguracionAmbiente
            {
                URL = "http://localhost/pom/v1/investments",
                Respuesta = "{\"meta\":{\"method\":\"GET\"},\"errors\":[],\"data\":[{\"fixed_term_deposits\":[]}]}"
            };

            var plazoFijo = new PlazoFijoNegocio(ambiente).GetPlazoFijo(string.Empty);
            Assert.Equal("GET", plazoFijo.Meta.method);
            Assert.Single(plazoFijo.Datum);
        }

        /// <summary>
        /// Builds an answer with exactly one error carrying the given code, which may be null.
        /// </summary>
        private static AdmConfidencialidadPersonaResponse Respuesta(List<DatumAdmConfidencialidadPersona> datos, string codigo)
        {
            return new AdmConfidencialidadPersonaResponse { Datum = datos, Errors = new List<Errors> { new Errors { code = codigo } } };
        }
    }
}
