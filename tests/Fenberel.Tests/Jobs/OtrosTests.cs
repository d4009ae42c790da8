/*
 * Drives the remaining endpoints through the started program. Where an endpoint writes somewhere
 * instead of answering with the data, the test inspects that output on disk: audit lines in the
 * API's Logs folder and queued messages stored as JSON files under App_Data/mq. Each written
 * record carries a unique mark, taken from a Guid or the clock's ticks, so the search finds
 * exactly one line or file even after earlier runs. Several tests also send a deliberately
 * incomplete request and check the error answer, which covers both paths in one test.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Fenberel.Tests.Jobs
{
    /// <summary>
    /// Admin, audit, AFIP, Azure AD, CRM, ingest, NV replica, SIBEL, WSH and YPRM endpoints through
    /// the started program, over the records of crm-data.json and the outside services' stand-in.
    /// </summary>
    [Collection("Programa")]
    public class OtrosTests
    {
        /// <summary>
        /// Instance that xunit injects for the "Programa" collection.
        /// </summary>
        private readonly Programa programa;

        public OtrosTests(Programa programa)
        {
            this.programa = programa;
        }

        [Fact]
        public void RestearConfiguracionDeAmbienteOnATestHostReloadsTheRecordsFromCrm()
        {
            // The Host header is set by hand because the test name ties the reload to a test host,
            // and the call must answer 204 with no body.
            HttpRequestMessage pedido = new HttpRequestMessage(HttpMethod.Post, "api/RestearConfiguracionDeAmbiente") { Content = new StringContent(string.Empty) };
            pedido.Headers.Host = "fenberel-homo.example";
            Assert.Equal(HttpStatusCode.NoContent, this.programa.Cliente.SendAsync(pedido).Result.StatusCode);

            JArray registros = JArray.Parse((string)JToken.Parse(this.programa.Get("api/ObtenerConfiguracionDeAmbiente")));
            // After the reload, the record read back from CRM points at the local service on port
            // 8090.
            Assert.Equal("http://127.0.0.1:8090/sibel/GeneracionNroOperacion", (string)registros.Single(r => (string)r["Nombre"] == "ObtenerNumeroReclamo")["URL"]);
        }

        [Fact]
        public void AuditoriaCuentaLogWritesTheAccountWithItsServiceUrlAndRejectsAShortServicio()
        {
            // "C1" plus a dashless Guid is a mark that appears in only one audit line.
            string producto = "C1" + Guid.NewGuid().ToString("N");
            JObject respuesta = this.programa.PostJson("api/Auditoria/AuditoriaCuentaLog", "{\"IdPersona\":\"99\",\"NroProducto\":\"" + producto + "\",\"TipoCuenta\":\"CA\",\"Servicio\":\"TenenciasCuentas\",\"Accion\":\"consulta\"}");
            Assert.True((bool)respuesta["Exitoso"]);
            JObject linea = LineaDeAuditoria(producto);
            Assert.Equal("CONSULTA", (string)linea["Type"]);
            // SERVICIO holds the URL configured for the service named in the request, not the name
            // itself.
            Assert.Equal("http://localhost/pom/v1/accounts/summary", (string)linea["Body"]["SERVICIO"]);
            // IDCLIENTE is expected to be written empty even though IdPersona is sent.
            Assert.Equal(string.Empty, (string)linea["Body"]["IDCLIENTE"]);
            // These header values are the operator's cached session, the same header that
            // api/Session returns.
            Assert.Equal("SU", (string)linea["Header"]["TIORGINT"]);
            Assert.Equal("123", (string)linea["Header"]["IDORGINTE"]);
            Assert.Equal(new[] { "Fenberel Operador" }, linea["Header"]["PERMISOSDEVISUALIZACION"].Values<string>());

            string corto = "C1" + Guid.NewGuid().ToString("N");
            // A request with the shorter Servicio name "Cuentas" is expected to answer Exitoso
            // false with an error text.
            JObject error = this.programa.PostJson("api/Auditoria/AuditoriaCuentaLog", "{\"NroProducto\":\"" + corto + "\",\"Servicio\":\"Cuentas\",\"Accion\":\"consulta\"}");
            Assert.False((bool)error["Exitoso"]);
            Assert.NotEmpty((string)error["Error"]);
            // Passing false asserts that no audit line holds this mark.
            Assert.Null(LineaDeAuditoria(corto, false));
        }

        [Fact]
        public void AuditoriaPersonaLogWritesThePersonWithTheControllersIds()
        {
            string documento = "C1" + Guid.NewGuid().ToString("N");
            JObject respuesta = this.programa.PostJson("api/Auditoria/AuditoriaPersonaLog", "{\"TIPOPERSONA\":\"FISICA\",\"PERSONA\":{\"NRODOC\":\"" + documento + "\",\"APELLIDONOMBRE\":\"PEREZ JUAN\",\"PEP\":true,\"HOSTID\":\"99\"},\"HEADER\":{\"ACCION\":\"ver\",\"ENTORNO\":\"SUCURSAL\",\"CODLEGAJO\":\"\"}}");
            Assert.True((bool)respuesta["Exitoso"]);
            JObject linea = LineaDeAuditoria(documento);
            Assert.Equal("PersonaFisica", (string)linea["Body"]["_typeTag"]);
            Assert.Equal("PEREZ JUAN", (string)linea["Body"]["APELLIDONOMBRE"]);
            Assert.True((bool)linea["Body"]["PEP"]);
            // HOSTID is expected to be written empty even though the request sends 99.
            Assert.Equal(string.Empty, (string)linea["Body"]["HOSTID"]);
            // The GUID is generated when the line is written, so the test only checks that it
            // parses.
            Assert.True(Guid.TryParse((string)linea["Body"]["GUID"], out Guid guid));
            Assert.Equal("SUCURSAL", (string)linea["Header"]["ENTORNO"]);
        }

        [Fact]
        public void AuditoriaBusquedasLogWritesTheSearchAndNeedsAHeader()
        {
            string consulta = "C1" + Guid.NewGuid().ToString("N");
            JObject respuesta = this.programa.PostJson("api/Auditoria/AuditoriaBusquedasLog", "{\"HEADER\":{\"ACCION\":\"buscar\",\"ENTORNO\":\"SUCURSAL\",\"CODLEGAJO\":\"\"},\"PERSONAS\":{\"QUERY\":\"" + consulta + "\",\"ID\":[\"10012345\",\"10067890\"]}}");
            Assert.True((bool)respuesta["Exitoso"]);
            JObject linea = LineaDeAuditoria(consulta);
            Assert.Equal("BUSCAR", (string)linea["Type"]);
            Assert.Equal(new[] { "10012345", "10067890" }, linea["Body"]["ID"].Values<string>());
            Assert.Equal("123", (string)linea["Header"]["IDORGINTE"]);

            // A body without HEADER must be answered with Exitoso false.
            JObject sinHeader = this.programa.PostJson("api/Auditoria/AuditoriaBusquedasLog", "{\"PERSONAS\":{\"QUERY\":\"x\"}}");
            Assert.False((bool)sinHeader["Exitoso"]);
        }

        [Fact]
        public void PadronPersonaFisicaFormatsTheBirthDate()
        {
            JObject padron = this.programa.GetJson("api/AFIP/ObtenerDatosPadronPersonaFisica?cuit=20201234563");
            // The birth date is expected as day-month-year separated by dashes.
            Assert.Equal("03-05-1980", (string)padron["data"]["fecha_nacimiento_formateada"]);
            Assert.Equal("PEREZ", (string)padron["data"]["apellido"]);
            Assert.False(string.IsNullOrEmpty((string)padron["meta"]["messageId"]));
        }

        [Fact]
        public void PadronPersonaJuridicaReadsTheBusinessName()
        {
            JObject padron = this.programa.GetJson("api/AFIP/ObtenerDatosPadronPersonaJuridica?cuit=30712345679");
            Assert.Equal("PEREZ HERMANOS SA", (string)padron["data"]["datos_generales"]["razon_social"]);
            Assert.False(string.IsNullOrEmpty((string)padron["meta"]["messageId"]));
        }

        [Fact]
        public void EnviarInvitacionSignsInAndInvitesAndFailsWithoutInvitee()
        {
            // The % placeholder is replaced with the invitee's address, so one request template
            // serves both the success call and the failing call.
            string pedido = "{\"azureLoginUrl\":\"http://127.0.0.1:8090/{0}/oauth2/v2.0/token\",\"tenant\":\"fenberel.example\",\"azureInviteUrl\":\"http://127.0.0.1:8090/v1.0/invitations\","
                + "\"clientId\":\"fenberel-app\",\"clientSecret\":\"secreto\",\"scope\":\"https://graph.microsoft.com/.default\",\"inviteRedirectUrl\":\"http://localhost/fenberel\",\"email\":\"%\"}";
            JObject invitado = this.programa.PostJson("api/AzureAd/EnviarInvitacion", pedido.Replace("%", "ana.gomez@example.com"));
            Assert.Equal("OK", (string)invitado["resultado"]);

            JObject sinCorreo = this.programa.PostJson("api/AzureAd/EnviarInvitacion", pedido.Replace("%", string.Empty));
            Assert.Equal("ERROR", (string)sinCorreo["resultado"]);
            // With an empty address, the 400 from the invitation call shows up in the error text
            // while resultado is ERROR.
            Assert.Contains("(400) Bad Request", (string)sinCorreo["error"]);
        }

        [Fact]
        public void ObtenerFlagsMarksThePepAccountAsFamous()
        {
            JObject flags = this.programa.GetJson("api/CRM/ObtenerFlags?idhost=10012345");
            Assert.True((bool)flags["Datum"]["EsFamoso"]);
            // EsCumpleanos depends on today's date, so the expectation is taken from the clock and
            // is true only on the day and month of the prepared account's birthday.
            Assert.Equal(DateTime.Now.Month == 3 && DateTime.Now.Day == 15, (bool)flags["Datum"]["EsCumpleanos"]);
            Assert.Empty(flags["Errors"]);
        }

        [Fact]
        public void AsignarPuestoCreatesThenUpdatesThePuestoPersonaAndNeedsASegment()
        {
            // The JSON is left open after debeEjecutarReglasAsignacion so that each call appends
            // "false}" or "true}". A new person id per run means the person starts with no puesto.
            string persona = "{\"persona\":{\"id\":\"" + Guid.NewGuid() + "\",\"segmentoId\":\"c1000000-0000-4000-8000-000000000101\",\"sucursalMadreId\":\"8d3b6f20-7a4c-4b1d-9c32-0000000000b1\"},\"debeEjecutarReglasAsignacion\":";
            Assert.Equal("Puesto Asignado: INVERSIONES CENTRO 1", (string)this.programa.PostJson("api/ReglasAsignacion/AsignarPuesto", persona + "false}")["descripcion"]);

            // Repeating the first call fails because the person already has a puesto.
            JObject yaAsignado = this.programa.PostJson("api/ReglasAsignacion/AsignarPuesto", persona + "false}");
            Assert.Equal("ERROR", (string)yaAsignado["resultadoAsignacion"]);
            Assert.Contains("La persona ya tiene asignado un puesto", (string)yaAsignado["error"]);

            // Running the assignment rules updates the existing puesto to another one instead of
            // failing.
            Assert.Equal("Puesto Asignado: INVERSIONES CENTRO 2", (string)this.programa.PostJson("api/ReglasAsignacion/AsignarPuesto", persona + "true}")["descripcion"]);

            // A person without segmentoId is rejected before any puesto is assigned.
            JObject sinSegmento = this.programa.PostJson("api/ReglasAsignacion/AsignarPuesto", "{\"persona\":{\"id\":\"" + Guid.NewGuid() + "\",\"sucursalMadreId\":\"8d3b6f20-7a4c-4b1d-9c32-0000000000b1\"}}");
            Assert.Equal("ERROR", (string)sinSegmento["resultadoAsignacion"]);
            Assert.Contains("La persona no posee segmento", (string)sinSegmento["error"]);
        }

        [Fact]
        public void SubirDocumentoIngestaPutsTheFilledTemplateOnTheQueueAndNeedsAnIdMensaje()
        {
            // The clock's ticks serve as a message number that is unique per run.
            string numero = DateTime.Now.Ticks.ToString();
            string documento = "{\"IdMensaje\":\"MSG-" + numero + "\",\"IdHost\":\"99\",\"IdOperacion\":\"OP1\",\"TipoDocumentoCliente\":\"DU\",\"NumeroDocumentoCliente\":\"20123456\",\"NombreCliente\":\"PEREZ JUAN\","
                + "\"MailNotificacion\":\"juan.perez@example.com\",\"Sucursal\":\"7\",\"Legajo\":\"L0012345\",\"NombreArchivo\":\"dni.pdf\",\"TipoDocumental\":1413,\"Contenido\":\"JVBERi0=\"}";
            Assert.Equal("OK", (string)this.programa.PostJson("api/SubirDocumentoIngesta", documento)["resultado"]);

            // The queue is stored as files under App_Data/mq, one folder for the queue manager and
            // one for the queue.
            string cola = Path.Combine(this.programa.Raiz, "Fenberel.Wrapper.API", "App_Data", "mq", "CSQD", "VC.QUE010.CD2ID");
            // Single requires exactly one queued file with this id. The element holds the number
            // without the "MSG-" prefix that was sent.
            string mensaje = Directory.GetFiles(cola, "*.json").Select(f => (string)JObject.Parse(File.ReadAllText(f))["Body"]).Single(b => b.Contains("<IdMensaje>" + numero + "</IdMensaje>"));
            Assert.Contains("<IdHost></IdHost>", mensaje);
            // Sucursal 7 from the request is expected to be written as 1007.
            Assert.Contains("<Sucursal>1007</Sucursal>", mensaje);
            // Fecha is the current date in ddMMyy form.
            Assert.Contains("<Fecha>" + DateTime.Now.ToString("ddMMyy") + "</Fecha>", mensaje);
            Assert.Contains("<TipoDocumental>1413</TipoDocumental><Contenido>JVBERi0=</Contenido>", mensaje);

            // A null IdMensaje makes the endpoint answer ERROR.
            JObject sinId = this.programa.PostJson("api/SubirDocumentoIngesta", "{\"IdMensaje\":null,\"Sucursal\":\"7\"}");
            Assert.Equal("ERROR", (string)sinId["resultado"]);
        }

        [Fact]
        public void ObtenerReplicaNVPersonaLabelsTheCatalogIdsOfEachPersonType()
        {
            JObject fisica = this.programa.GetJson("api/ReplicaNV/ObtenerReplicaNVPersona?IdPersona=1&TipoPersona=FISICA");
            Assert.True((bool)fisica["Resultado"]["Valido"]);
            JToken datos = fisica["ModificacionPersona"]["datosPersona"];
            // Catalog ids are returned as objects whose name carries the label.
            Assert.Equal("Documento Unico", (string)datos["documentoTipo"]["name"]);
            Assert.Equal("Masculino", (string)datos["idSexo"]["name"]);
            Assert.Equal("1980-03-15", (string)datos["fechaNacimiento"]);
            // Reading Type requires the property to exist with a JSON null value, because a
            // missing property would return null and throw.
            Assert.Equal(JTokenType.Null, datos["idEstadoCivil"].Type);
            Assert.Equal("Buenos Aires", (string)fisica["ModificacionPersona"]["domicilio"]["codigoProvincia"]["name"]);
            Assert.Equal(JTokenType.Null, fisica["ModificacionPersona"]["domicilio"]["codigoPostal"].Type);

            JObject juridica = this.programa.GetJson("api/ReplicaNV/ObtenerReplicaNVPersona?IdPersona=1&TipoPersona=JURIDICA");
            Assert.Equal("Sociedad Anonima", (string)juridica["ModificacionPersona"]["datosPersona"]["naturalezaJuridica"]["name"]);
            // marcaPracticaAjuste is kept as the raw option value text and is not labelled.
            Assert.Equal("803750000", (string)juridica["ModificacionPersona"]["datosPersona"]["marcaPracticaAjuste"]);
            Assert.Equal("Ciudad Autonoma de Buenos Aires", (string)juridica["ModificacionPersona"]["datosOrganizacion"]["jurisdiccion"]["name"]);
            Assert.Equal(JTokenType.Null, juridica["ModificacionPersona"]["sectorContable"].Type);
        }

        [Fact]
        public void ObtenerNumeroReclamoReturnsTheClaimNumberSibelMadeForTheIncident()
        {
            // The ticks make the incident id unique, and the claim number is expected to be "RC-"
            // followed by that id.
            string incidente = "INC-" + DateTime.Now.Ticks;
            JObject respuesta = this.programa.GetJson("api/Reclamos/ObtenerNumeroReclamo?incidentid=" + incidente);
            Assert.Equal("RC-" + incidente, (string)respuesta.SelectToken("$..['rpc:NumeroReclamo']"));
            Assert.Equal("00", (string)respuesta.SelectToken("$..['_01:Codigo']"));
        }

        [Fact]
        public void ObtenerCobrosYPagosMapsEachVariableWithItsTypes()
        {
            JArray variables = (JArray)this.programa.GetJson("api/WSH/ObtenerCobrosYPagos?IdPersona=1")["InstanciaVariablePersonas"];
            Assert.Equal(new[] { "COBRO_HABERES", "PAGO_SERVICIOS" }, variables.Select(v => (string)v["Variable_CD"]));
            // Both amounts are compared as exact decimals, in the order of the answer.
            Assert.Equal(new[] { 150000.50m, 23450.75m }, variables.Select(v => (decimal)v["INSTANCIA_DECIMAL"]));
            Assert.Equal(new DateTime(2026, 11, 30), (DateTime)variables[0]["FECHA_ULTIMA_ACTUALIZACION"]);
            Assert.Equal(7, (int)variables[1]["INSTANCIA_NUMERICA"]);
        }

        [Fact]
        public void ObtenerResultadoNetoReadsTheDecimals()
        {
            JToken neto = this.programa.GetJson("api/WSH/ObtenerResultadoNeto?IdPersona=1&Anio=2026&Mes=10")["TvaMedidasSmrt"];
            Assert.Equal(4299.75m, (decimal)neto["RESULTADO_NETO"]);
            Assert.Equal(1250.75m, (decimal)neto["IOB"]);
            // HOST_ID is read as long.
            Assert.Equal(10012345L, (long)neto["HOST_ID"]);
            Assert.Equal(10, (int)neto["MES"]);
        }

        [Fact]
        public void TokenPorLegajoReturnsTheJourneyToken()
        {
            JObject respuesta = this.programa.GetJson("api/TokenPorLegajo?idLegajo=L0012345&nroLegajo=12345");
            Assert.Equal("JRN-5D1C0A77E2", (string)respuesta.SelectToken("$..['_0:Token']"));
        }

        /// <summary>
        /// The audit log line (pathFormatAuditoria) that holds the mark, as its Properties.
        /// </summary>
        private JObject LineaDeAuditoria(string marca, bool debeExistir = true)
        {
            // The audit log files sit in the Logs folder of the API project.
            string carpeta = Path.Combine(this.programa.Raiz, "Fenberel.Wrapper.API", "Logs");
            // Reads every Auditoria*.log file and splits it into lines. SingleOrDefault throws if
            // two lines hold the mark, which is why every mark is unique.
            string linea = Directory.GetFiles(carpeta, "Auditoria*.log")
                .SelectMany(f => Leer(f).Split('\n'))
                .SingleOrDefault(l => l.Contains(marca));
            // The same assertion checks both cases: that the line exists, or that it does not when
            // debeExistir is false.
            Assert.Equal(debeExistir, linea != null);
            // Each line is a JSON object, and its Properties hold the Type, Header and Body
            // checked by the tests.
            return linea == null ? null : (JObject)JObject.Parse(linea)["Properties"];
        }

        private static string Leer(string archivo)
        {
            // The share flags let the file be read while the running program still has it open for
            // writing, which File.ReadAllText would refuse with a sharing violation.
            using (StreamReader lector = new StreamReader(new FileStream(archivo, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                return lector.ReadToEnd();
            }
        }
    }
}
