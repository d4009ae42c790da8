/*
 * Exercises the sales jobs of the running program through POST, PUT and GET calls on the shared
 * Programa, checking the fields each prepared answer is mapped to. Request bodies are inline JSON
 * strings that carry only the fields the route reads. One test lists a queue folder under the
 * repository root before and after a call, to find the single message that call wrote. Another
 * sends a read-only CRM user in the MSCRMCallerID header and expects both routes it calls to
 * refuse it.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Fenberel.Tests.Jobs
{
    /// <summary>
    /// The POM sales jobs (campaigns, SMS token, PIN reset, loan offers and applications) on the
    /// started program, each mapping the prepared answer of its crm-data.json record.
    /// </summary>
    [Collection("Programa")]
    public class PomVentasTests
    {
        /// <summary>
        /// CRM user id sent through usuarioCrm; calls made as this user are expected to be refused
        /// with read-only role errors.
        /// </summary>
        private const string UsuarioSoloLectura = "a2000000-0000-4000-8000-000000000022";
        private readonly Programa programa;

        public PomVentasTests(Programa programa)
        {
            this.programa = programa;
        }

        [Fact]
        public void CampaniasPorClienteMapsTheCampaignsAndDropsWhatTheTypeDoesNotHold()
        {
            // The filter asks for the SU channel only; the answer is mapped to campaign codes in
            // order.
            JObject r = this.programa.PostJson("api/IntegrantesDeCampania/CampaniasPorCliente", "{\"filtro\":{\"channels\":[\"SU\"]}}");
            Assert.Equal(new[] { "A2C001", "A2C002" }, r["Datum"].Select(c => (string)c["campaign_code"]));
            Assert.Equal("Rechaza", (string)r["Datum"][0]["treatments"][0]["valid_answers"][1]["name"]);
            // Assert.Null passes only if score is absent from the mapped object, because a JSON
            // null would come back as a JValue rather than a C# null.
            Assert.Null(r["Datum"][0]["score"]);
            Assert.Equal("campaigns-by-member", (string)r["Meta"]["operation"]);
            // Guid.Parse throws on a malformed id, which fails the test without an explicit
            // assert.
            Guid.Parse((string)r["Meta"]["messageId"]);
        }

        [Fact]
        public void CampaniasPorOficialListsEveryCampaignOfTheAnswer()
        {
            // A value of 0 for respuesta_campanias_por_oficial selects the plain list: Datum is an
            // array holding every campaign of the answer.
            JObject r = this.programa.PostJson("api/IntegrantesDeCampania/CampaniasPorOficial", "{\"officer_id\":\"L0012345\",\"respuesta_campanias_por_oficial\":0}");
            Assert.Equal(new[] { "A2C001", "A2C002", "A2C003" }, r["Datum"].Select(c => (string)c["campaign_code"]));
            Assert.Equal("OFICIAL NORTE", (string)r["Datum"][1]["officials"][0]);
            Assert.Equal("A2CLI002", (string)r["Datum"][0]["treatments"][0]["members"][1]["member_id"]);
            Assert.Null(r["Datum"][0]["priority"]);
        }

        [Fact]
        public void CampaniasPorOficialMiEquipoKeepsTheCampaignsWithMembersFoundInCrm()
        {
            // A value of 1 selects the team shape: Datum becomes an object whose campanias list
            // holds only campaigns with members found in CRM.
            JObject r = this.programa.PostJson("api/IntegrantesDeCampania/CampaniasPorOficial", "{\"officer_id\":\"L0012345\",\"respuesta_campanias_por_oficial\":1}");
            JArray campanias = (JArray)r["Datum"]["campanias"];
            // Two campaigns remain, so any campaign whose members are all unknown to CRM has been
            // dropped.
            Assert.Equal(2, campanias.Count);
            Assert.Equal("Operador Sucursal", (string)campanias[0]["ejecutivo"]["nombre_usuario_principal"]);
            Assert.Equal(new[] { "GOMEZ ANA", "LOPEZ LUIS" }, campanias[0]["integrantes"].Select(i => (string)i["nombre_completo"]));
            Assert.Equal("a2000000-0000-4000-8000-000000000071", (string)campanias[0]["integrantes"][0]["id"]);
            Assert.Equal("Oficial Norte", (string)campanias[1]["ejecutivo"]["nombre_usuario_principal"]);
            Assert.Equal("T3", (string)campanias[1]["integrantes"].Single()["codigo_tratamiento"]);
        }

        [Fact]
        public void RespuestaCampaniaMapsTheStateOfEachAnswer()
        {
            JObject r = this.programa.PostJson("api/IntegrantesDeCampania/RespuestaCampania", "{\"arrangement\":{\"treatment_code\":\"T1\"},\"answer\":{\"code\":\"1\"}}");
            // The state code is nested under codigo.value, not stored as a plain string.
            Assert.Equal(new[] { "ACEPTADA", "CERRADA" }, r["Datum"].Select(d => (string)d["estado_gestion"]["codigo"]["value"]));
            Assert.Equal("Respuesta registrada", (string)r["Datum"][0]["estado_gestion"]["descripcion"]);
        }

        [Fact]
        public void ObtenerSMSTokenMapsTheExpiryOfEachCode()
        {
            JObject r = this.programa.PostJson("api/ObtenerSMSToken", "{\"NumeroCelular\":{\"cellphone\":\"1155550000\"}}");
            Assert.Equal(new[] { 300, 120 }, r["Datum"].Select(d => (int)d["expires_in_seconds"]));
            // Errors must be a JSON null on this route, not an empty array.
            Assert.Equal(JTokenType.Null, r["Errors"].Type);
        }

        [Fact]
        public void ValidarSMSTokenApprovesTheApplicationThroughCambiarEstado()
        {
            // The OTP is validated and then the application is moved on, so IdSolicitud and Estado
            // come from the state change that follows.
            JObject r = this.programa.PostJson("api/ValidarSMSToken", "{\"datosPersona\":{},\"Token\":{\"otp\":\"123456\"},\"datosSolicitud\":{\"idSolicitud\":\"A2SOL001\"}}");
            Assert.Equal("A2SOL001", (string)r["Datum"][0]["IdSolicitud"]);
            Assert.Equal("Aprobada", (string)r["Datum"][0]["Estado"]);
            Assert.Null(r["Datum"][0]["Motivo"]);
        }

        [Fact]
        public void ValidarSMSTokenPorGetResetsThePinAndQueuesTheDocumentForIngesta()
        {
            // Folder where the program writes queued messages as files, built from the repository
            // root the fixture found.
            string cola = Path.Combine(this.programa.Raiz, "Fenberel.Wrapper.API", "App_Data", "mq", "CSQD", "VC.QUE010.CD2ID");
            // Files already there are recorded first, so this call's message can be told apart
            // from earlier ones; a folder that does not exist yet counts as empty.
            string[] antes = Directory.Exists(cola) ? Directory.GetFiles(cola) : new string[0];

            JObject r = this.programa.GetJson("api/ValidarSMSToken?IdPersona=1&Token=123456&NroTarjeta=4517000011112222&Tipo=D");
            Assert.Equal("00", (string)r["Respuesta"]);
            Assert.Equal("Operacion exitosa", (string)r["QUATEVOResultadoOperacion"]["Descripcion"]);

            // Except(antes).Single() requires exactly one new file; each file is JSON whose Body
            // holds the XML message checked below.
            string mensaje = (string)JObject.Parse(File.ReadAllText(Directory.GetFiles(cola).Except(antes).Single()))["Body"];
            Assert.Contains("<IdMensaje>20123456</IdMensaje>", mensaje);
            Assert.Contains("<NombreCliente>Juan</NombreCliente>", mensaje);
            Assert.Contains("<Sucursal>Sucursal Centro</Sucursal>", mensaje);
            // An empty Contenido element would mean no document was attached to the queued
            // message.
            Assert.DoesNotContain("<Contenido></Contenido>", mensaje);
        }

        [Fact]
        public void ValidarSMSTokenPorGetWithAShortCardNumberFailsAfterTheReset()
        {
            // A two-digit card number still passes the PIN reset and then fails when the approval
            // record is created, which yields an internal exception error.
            JObject r = this.programa.GetJson("api/ValidarSMSToken?IdPersona=1&Token=123456&NroTarjeta=12&Tipo=D");
            Assert.Equal("EXCEPCION_INTERNA", (string)r["Errors"][0]["source"]["pointer"]);
            Assert.Equal("Error en crear registro en Gestion de aprobacion", (string)r["QUATEVOResultadoOperacion"]["Descripcion"]);
        }

        [Fact]
        public void AReadOnlyUserCannotValidateATokenNorCreateAnApplication()
        {
            // The two routes use different pointer codes for the same read-only user, so each one
            // is checked separately.
            JObject validar = this.programa.PostJson("api/ValidarSMSToken", "{\"datosPersona\":{},\"Token\":{\"otp\":\"1\"},\"datosSolicitud\":{}}", usuarioCrm: UsuarioSoloLectura);
            Assert.Equal("USUARIO_SOLO_TIENE_ROL_LECTURA", (string)validar["Errors"][0]["source"]["pointer"]);
            JObject crear = this.programa.PostJson("api/Solicitud/CrearActualizaSolicitud", "{}", usuarioCrm: UsuarioSoloLectura);
            Assert.Equal("ROL_SOLO_LECTURA", (string)crear["Errors"][0]["source"]["pointer"]);
            // The refused creation carries no Datum at all, only the error.
            Assert.Equal(JTokenType.Null, crear["Datum"].Type);
        }

        [Fact]
        public void CambiarEstadoMapsTheNewStateOfEachApplication()
        {
            JObject r = this.programa.PostJson("api/Solicitud/CambiarEstado", "{\"requestCambiarEstado\":{\"IdSolicitud\":\"A2SOL001\",\"Estado\":\"Aprobada\"}}");
            Assert.Equal(new[] { "A2SOL001", "A2SOL002" }, r["Datum"].Select(d => (string)d["IdSolicitud"]));
            Assert.Empty(r["Errors"]);
        }

        [Fact]
        public void PideOfertaMapsTheOffersAndDefaultsWhatTheAnswerLeavesOut()
        {
            // Only the operator header and an empty common-data block are sent; the rest of the
            // evaluation comes from the prepared answer.
            JObject r = this.programa.PostJson("api/Ofertas/PideOferta", "{\"requestBody\":{\"Header\":{\"Operador\":\"L0012345\"},\"PersonaEvaluar\":{\"DatosComunes\":{}}}}");
            JToken oferta = r["Datum"][0];
            Assert.Equal("APROBADO", (string)oferta["ResultadoEvaluacion"]["Dictamen"]["Codigo"]);
            Assert.Equal(new[] { "A2OF001", "A2OF002" }, oferta["Ofertas"].Select(o => (string)o["IdOferta"]));
            JToken segunda = oferta["Ofertas"][0]["Lineas"][1]["DatosOferta"];
            Assert.Equal(500000.0, (double)segunda["DisponibleATomar"]);
            // IdComercial is missing from the answer and is expected to default to an empty string
            // rather than null.
            Assert.Equal("", (string)segunda["IdComercial"]);
        }

        [Fact]
        public void DominioProductoMapsTheDomainOfTheProduct()
        {
            JObject r = this.programa.PostJson("api/Ofertas/DominioProducto", "{\"idCatalogo\":\"CAT01\",\"codigoProducto\":\"PP\"}");
            JToken dominio = r["Datum"][0]["domain"][0];
            Assert.Equal(new[] { "Sin garantia", "Codeudor" }, dominio["Garantias"].Select(g => (string)g["Nombre"]));
            Assert.Equal("48 cuotas", (string)dominio["Atributos"][0]["ValoresOpcionales"]["Opciones"][1]["DescripcionAtributo"]);
            Assert.Equal("A2OF002", (string)r["Datum"][1]["offer"]["IdOferta"]);
        }

        [Fact]
        public void ConsultaPorIdHostMapsTheOffersOfThePerson()
        {
            JObject r = this.programa.GetJson("api/Ofertas/ConsultaPorIdHost?idPersona=1");
            JArray ofertas = (JArray)r["Datum"][0]["Ofertas"];
            Assert.Equal("9876543210", (string)ofertas[0]["CuentasCredito"][0]["Numero"]);
            Assert.Equal("A2LN003", (string)ofertas[1]["Lineas"][0]["IdLinea"]);
        }

        [Fact]
        public void SimulaActualizaOfertaSimulatesWithOrWithoutUpdatingFirst()
        {
            // soloSimula true, sent as PUT, only simulates the line; CantidadCuotas is mapped as a
            // string.
            JObject simula = this.programa.PostJson("api/Ofertas/SimulaActualizaOferta", "{\"soloSimula\":true,\"simulaOfertaRequest\":{\"IdLinea\":\"A2LN001\"}}", metodo: "PUT");
            Assert.Equal(new[] { "48", "12" }, simula["Datum"].Select(d => (string)d["SimulacionPrestamo"]["DatosFinancieros"]["CantidadCuotas"]));
            Assert.Equal("Interes", (string)simula["Datum"][0]["SimulacionPrestamo"]["Cuotas"][0]["Detalles"][1]["Descripcion"]);

            // soloSimula false updates the offer first and then simulates, so the result still
            // carries a SimulacionPrestamo with disbursement data.
            JObject actualiza = this.programa.PostJson("api/Ofertas/SimulaActualizaOferta", "{\"soloSimula\":false,\"actualizaOfertaRequest\":{\"Datos\":{\"IdOferta\":\"A2OF001\"}}}", metodo: "PUT");
            Assert.Empty(actualiza["Errors"]);
            Assert.Equal(1500000.0, (double)actualiza["Datum"][0]["SimulacionPrestamo"]["DatosDesembolso"]["MontoDesembolsado"]);
        }

        [Fact]
        public void ConsultaSolicitudPorIdHostMapsTheApplicationsOfThePerson()
        {
            JObject r = this.programa.GetJson("api/Solicitud/ConsultaSolicitudPorIdHost?idPersona=1&legajo=L1");
            Assert.Equal(new[] { "PENDIENTE", "APROBADA" }, r["Datum"][0]["Solicitudes"].Select(s => (string)s["Subestado"]));
            Assert.Equal("Titular", (string)r["Datum"][0]["Solicitudes"][0]["Lineas"][0]["Roles"][0]["NombreRol"]);
        }

        [Fact]
        public void ConsultaSolicitudPorOrderIdMapsTheApplication()
        {
            JObject r = this.programa.GetJson("api/Solicitud/ConsultaSolicitudPorOrderId?idPersona=1&legajo=L1&idSolicitud=A2SOL001");
            Assert.Equal(new[] { "A2SOL001", "A2SOL003" }, r["Datum"].Select(d => (string)d["Solicitudes"][0]["IdSolicitud"]));
            Assert.Equal("ORD-003", (string)r["Datum"][1]["Solicitudes"][0]["OrderNumber"]);
        }

        [Fact]
        public void CrearActualizaSolicitudUpdatesTheOfferThenCreatesTheApplication()
        {
            // The offer update runs before the application is created; both returned applications
            // come from the creation answer.
            JObject r = this.programa.PostJson("api/Solicitud/CrearActualizaSolicitud", "{\"actualizaOfertaRequest\":{\"Datos\":{\"IdOferta\":\"A2OF001\"}}}");
            Assert.Equal(new[] { "A2SOL010", "A2SOL011" }, r["Datum"].Select(d => (string)d["IdSolicitud"]));
            Assert.Equal("DERIVAR", (string)r["Datum"][1]["ResultadoEvaluacion"]["Dictamen"]["Codigo"]);
            // A CuotaMaxima the answer leaves out is expected to default to zero.
            Assert.Equal(0.0, (double)r["Datum"][1]["ResultadoEvaluacion"]["CalculosMotor"]["CuotaMaxima"]);
        }

    }
}
