/*
 * Every test sends one HTTP call through the shared program fixture and walks the returned JSON by
 * property path, so renaming a field in a response model breaks these assertions. Several
 * responses keep prefixed XML element names such as '_0:Documento', which are found with a
 * recursive JSONPath search instead of a fixed path. The expected numbers and codes are tied to
 * the prepared answers and are not computed here.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Fenberel.Tests.Jobs
{
    /// <summary>
    /// The BUS jobs through the started program: each maps the prepared SOAP answer of its
    /// mcs_configuracionambiente record (crm-data.json, ids b1000000-...).
    /// </summary>
    [Collection("Programa")]
    public class BusTests
    {
        /// <summary>
        /// Instance that xunit injects for the "Programa" collection, shared with the other test
        /// classes marked with that collection.
        /// </summary>
        private readonly Programa programa;

        public BusTests(Programa programa)
        {
            this.programa = programa;
        }

        [Fact]
        public void ObtenerSituacionActualRoundsTheMarginsOfTheEvaluation()
        {
            JObject r = this.programa.GetJson("api/Clientes/ObtenerSituacionActual?IdPersona=1");
            Assert.Equal("APROBADO", (string)r["Dictamen"]["Codigo"]);
            Assert.Equal(150001, (int)r["Margenes"]["Global"]["MontoCalificado"]);
            Assert.Equal(60001, (int)r["Margenes"]["Lineas"][0]["MontoDisponible"]);
            // Sequence equality checks both the codes and their order, VISA before MASTER.
            Assert.Equal(new[] { "VISA", "MASTER" }, r["Margenes"]["Lineas"][0]["SubLineas"].Select(s => (string)s["Codigo"]));
            Assert.False((bool)r["Margenes"]["Lineas"][1]["SubLineas"][1]["MarcaOferta"]);
            // Only the presence of a MessageId is checked, because its value differs on each call.
            Assert.False(string.IsNullOrEmpty((string)r["QUATEVOResultadoOperacion"]["MessageId"]));
        }

        [Fact]
        public void ObtenerMoraPorClienteReadsArrearsAndLegalData()
        {
            JObject r = this.programa.GetJson("api/Mora/ObtenerMoraPorCliente?IdPersona=1");
            // Amounts are cast to decimal and compared with decimal literals, so a value such as
            // 12500.75 is matched exactly, not through double.
            Assert.Equal(45, (int)r["Datos"]["Mora"]["Informacion"]["CantidadDiasMora"]);
            Assert.Equal(12500.75m, (decimal)r["Datos"]["Mora"]["Informacion"]["DeudaVencida"]);
            // The JObject indexer is case-sensitive, so the lower-case estaEnLegales name must
            // match the response exactly.
            Assert.True((bool)r["Datos"]["Legales"]["estaEnLegales"]);
            Assert.Equal(15000.5m, (decimal)r["Datos"]["Legales"]["Informacion"]["MontoAcuerdoAVencer"]);
        }

        [Fact]
        public void ListarReclamosPorClienteListsEveryClaim()
        {
            JArray reclamos = (JArray)this.programa.GetJson("api/Reclamos/ListarReclamosPorCliente?IdPersona=1")["Datos"]["Reclamos"];
            // Both claim numbers are expected in the order of the answer.
            Assert.Equal(new[] { "R-1001", "S-2002" }, reclamos.Select(x => (string)x["NumeroEntidad"]));
            Assert.Equal(24, (int)reclamos[1]["FechaPromesaHoras"]);
            Assert.Equal("Sector Tarjetas", (string)reclamos[0]["SectorActual"]["SectorTraduccion"]);
        }

        [Fact]
        public void ListarMovimientosPuntosListsTheMovementsOfTheContract()
        {
            // IdContrato is the contract id that PuntosQuieroPorCliente returns, so the three
            // loyalty tests work on one contract.
            JArray movimientos = (JArray)this.programa.GetJson("api/Quiero/ListarMovimientosPuntosQuieroPorContrato?IdContrato=CF-778899")["Datos"]["Movimientos"];
            Assert.Equal(2, movimientos.Count);
            Assert.Equal(400, (int)movimientos[1]["Puntos"]["Debito"]);
            // Each level of this deep path must exist, because indexing a missing level returns
            // null and the next index throws instead of failing the assertion.
            Assert.Equal("Cines del Centro", (string)movimientos[1]["Beneficio"]["Costos"]["Costo"]["Proveedor"]["Nombre"]);
            Assert.Equal(5, (int)movimientos[0]["ProductoOrigen"]["IdProductoNV"]["CodigoSubsistema"]);
            Assert.Equal(1500.5m, (decimal)movimientos[0]["Monto"]["Value"]);
        }

        [Fact]
        public void ListarProximosVencimientoPuntosListsTheAccruals()
        {
            JArray acumulaciones = (JArray)this.programa.GetJson("api/Quiero/ListarProximosVencimientoPuntos?IdContrato=CF-778899")["ProximosVencimientos"]["Acumulaciones"];
            // The accruals keep the order of the answer, 400 points before 300.
            Assert.Equal(new[] { 400, 300 }, acumulaciones.Select(a => (int)a["Puntos"]["AVencer"]));
            Assert.Equal("Puntos por aniversario", (string)acumulaciones[1]["Promocion"]["Transaccion"]["Leyenda"]);
        }

        [Fact]
        public void PuntosQuieroPorClienteReadsTheLoyaltyContract()
        {
            JToken contrato = this.programa.GetJson("api/Quiero/PuntosQuieroPorCliente?IdPersona=1")["Datos"]["ContratoFidelizacion"];
            Assert.Equal("CF-778899", (string)contrato["IdContrato"]);
            Assert.Equal(1150, (int)contrato["Puntos"]["Disponibles"]);
            // The cast parses the text as a DateTime, and the expected value has no time part.
            Assert.Equal(new DateTime(2026, 7, 1), (DateTime)contrato["Puntos"]["Vencimiento"]["FechaProximoVencimiento"]);
        }

        [Fact]
        public void ListarTenenciaFIMAListsHoldingsWithTheirFunds()
        {
            JArray tenencias = (JArray)this.programa.GetJson("api/Tenencias/ListarTenenciaFIMA?IdPersona=1")["TenenciasFIMA"];
            // Both brokerage accounts are expected in the order of the answer.
            Assert.Equal(new[] { 4455, 4456 }, tenencias.Select(t => (int)t["CuentaComitente"]));
            Assert.Equal(25000.75m, (decimal)tenencias[0]["SaldoValorizadoARS"]);
            Assert.Equal(23.7m, (decimal)tenencias[0]["Fondos"][1]["ValorCuotaparte"]);
            Assert.Equal("FIMA Renta", (string)tenencias[1]["Fondos"][1]["DenominacionFondo"]);
        }

        [Fact]
        public void ListarOperacionesFIMAKeepsShareCountAndShareValueApart()
        {
            JArray operaciones = (JArray)this.programa.GetJson("api/Tenencias/ListarOperacionesFIMA?IdPersona=1&IdFondo=101")["OperacionFIMA"];
            Assert.Equal(new[] { "SUSCRIPCION", "RESCATE" }, operaciones.Select(o => (string)o["TipoOperacion"]));
            // Share count and share value are read as strings, so each keeps its own field and
            // formatting, for example 493.83 shares at 20.25 each, not swapped.
            Assert.Equal("493.83", (string)operaciones[0]["Cuotapartes"]);
            Assert.Equal("20.25", (string)operaciones[0]["ValorCuotaparte"]);
            Assert.True((bool)operaciones[1]["EsProgramada"]);
        }

        [Fact]
        public void ListarEmpresasClienteGOJoinsEachCuitToItsAccount()
        {
            JArray cuits = (JArray)this.programa.GetJson("api/ListarEmpresasClienteGO?TipoDocumento=DU&NroDocumento=20123456")["ListaCuits"];
            Assert.Equal(new[] { "CONSTRUCTORA DEL SUR SA", "LOGISTICA NORTE SRL" }, cuits.Select(c => (string)c["RazonSocial"]));
            // The second CUIT must carry the id of its CRM account record, which shows that the
            // join is done by CUIT.
            Assert.Equal("b1000000-0000-4000-8000-000000000102", (string)cuits[1]["AccountId"]);
            Assert.Equal("S", (string)cuits[1]["MarcaHardToken"]);
        }

        [Fact]
        public void ObtenerRelacionesClienteKeepsActiveRelationsWithTheirDescription()
        {
            // The '$..' search finds the element at any depth, and because the key contains a
            // colon it has to be quoted in brackets.
            JToken relaciones = this.programa.GetJson("api/ObtenerRelacionesCliente?IdHost=1").SelectToken("$..['_0:RelacionPersonaPersona']");
            Assert.Equal(new[] { "APODERADO", "FIRMANTE CONJUNTO" }, relaciones.Select(x => (string)x["_0:CodigoRelacionPersonaPersona"]));
            // One related person in the prepared answer must be left out, and per the test name
            // only active relations remain.
            Assert.DoesNotContain(relaciones, x => (string)x["_0:IdPersona"] == "1000003");
        }

        [Fact]
        public void ListarDocumentosSolicitudPorOrderIdReturnsTheDocumentsAsJson()
        {
            JToken documentos = this.programa.GetJson("api/ListarDocumentosSolicitudPorOrderId?OrderId=ORD-77").SelectToken("$..['_0:Documento']");
            Assert.Equal(new[] { "dni-frente.pdf", "recibo-sueldo.pdf" }, documentos.Select(d => (string)d["_0:NombreArchivo"]));
        }

        /// <summary>
        /// One run per route with its expected file name, all posting the same request body.
        /// </summary>
        [Theory]
        [InlineData("api/GenerarPDFTyCPorSolicitud", "terminos-y-condiciones.pdf")]
        [InlineData("api/GenerarPDFContratoPorSolicitud", "contrato.pdf")]
        [InlineData("api/GenerarPDFSMSTokenPorSolicitud", "respaldo-sms.pdf")]
        public void GenerarPDFReturnsTheDocumentWithItsPdfContent(string ruta, string archivo)
        {
            JObject r = this.programa.PostJson(ruta, "{\"Dni\":\"20123456\",\"NumeroSolicitud\":\"SOL-1\",\"IdSolicitud\":\"SOL-1\",\"Nombre\":\"Juan Perez\"}");
            Assert.Equal(archivo, (string)r.SelectToken("$..['_0:NombreArchivo']"));
            // Contenido is base64, and once decoded the file must begin with the "%PDF-" header
            // that every PDF carries.
            string contenido = Encoding.ASCII.GetString(Convert.FromBase64String((string)r.SelectToken("$..['_0:Contenido']")));
            Assert.StartsWith("%PDF-", contenido);
        }

        [Fact]
        public void SolicitudTAMReturnsTheStateOfTheRequest()
        {
            JObject r = this.programa.PostJson("api/SolicitudTAM", "{\"idTAM\":\"TAM-5501\",\"idHost\":\"1\",\"estado\":\"APROBADA\",\"motivoRechazo\":\"\"}");
            Assert.Equal("APROBADA", (string)r.SelectToken("$..['_0:Estado']"));
            // The description sits under the '_01:' prefix while the state sits under '_0:', so
            // each path must be written as given.
            Assert.Equal("Solicitud actualizada", (string)r.SelectToken("$..['_01:Descripcion']"));
        }

        [Fact]
        public void TarjetasMovimientosXFechaWithDatesListsTheCreditCardMovements()
        {
            // With both dates set, the card movements come from the BUS answer with a "00" result
            // code.
            JObject r = this.programa.GetJson("api/Tenencias/TarjetasMovimientosXFecha?IdPersona=1&NroCuenta=12345678&NroTarjeta=1&Tipo=2&FechaDesde=2025-05-01&FechaHasta=2025-05-31");
            Assert.Equal("00", (string)r["QUATEVOResultadoOperacion"]["Codigo"]);
            // Amounts are strings with two decimals and are compared as text.
            Assert.Equal(new[] { "15250.40", "320.00" }, r["Movimientos"].Select(m => (string)m["Importe"]));
            Assert.Equal("TURISMO", (string)r["Movimientos"][1]["VisaRubro"]);
        }

        [Fact]
        public void TarjetasMovimientosXFechaWithoutDatesReadsThePomDebitCardProfile()
        {
            // Empty FechaDesde and FechaHasta make the job read the POM debit-card profile
            // instead, whose response has a different shape: a Datum array with snake_case fields.
            JObject r = this.programa.GetJson("api/Tenencias/TarjetasMovimientosXFecha?IdPersona=1&NroCuenta=12345678&NroTarjeta=4517000011112222&Tipo=2&FechaDesde=&FechaHasta=");
            Assert.Equal(new[] { "4517000011112222", "4517000033334444" }, r["Datum"].Select(d => (string)d["card_number"]));
            Assert.Equal(1820.5m, (decimal)r["Datum"][0]["movements_total"][0]["amount"]);
            Assert.Equal("SUSCRIPCION", (string)r["Datum"][1]["movements"][0]["description"]);
        }

        [Fact]
        public void GestionDeClienteAltaReturnsTheNewPersonId()
        {
            JObject r = this.programa.PostJson("api/GestionDeCliente", "{\"Accion\":\"ALTA\",\"TipoPersona\":\"FISICA\",\"TipodocumentoId\":\"DU\",\"NumeroDocumento\":\"30111222\","
                + "\"Nombre\":\"Ana\",\"Apellido\":\"Gomez\",\"Direccion\":{\"Calle\":\"Mitre\",\"CodigoPostal\":\"C-1425\"},"
                + "\"Telefonos\":[{\"CodigoUso\":\"P\",\"Basico\":{\"Celular\":true,\"Numero\":\"55550000\"}}]}");
            Assert.Equal("00", (string)r["Codigo"]);
            // For ALTA, Descripcion carries the new person id, not text.
            Assert.Equal("0012345678", (string)r["Descripcion"]);
            Assert.True((bool)r["Valido"]);
        }

        [Fact]
        public void GestionDeClienteModificacionReturnsTheNvResult()
        {
            // A modification names its section and wraps its fields in a nested Request object.
            JObject r = this.programa.PostJson("api/GestionDeCliente", "{\"Accion\":\"MODIFICACION\",\"Seccion\":\"CORREOELECTRONICO\",\"TipoPersona\":\"FISICA\","
                + "\"Request\":{\"accountnumber\":\"0012345678\",\"correoElectronico\":\"nuevo@example.com\"}}");
            Assert.Equal("Modificacion registrada en NV", (string)r["Descripcion"]);
            Assert.True((bool)r["Valido"]);
            Assert.False(string.IsNullOrEmpty((string)r["MessageId"]));
        }

        [Fact]
        public void SessionReturnsTheHeaderCachedForTheOperator()
        {
            // The header arrives as a JSON string holding serialized JSON, so it is parsed twice.
            JObject encabezado = JObject.Parse((string)JToken.Parse(this.programa.Get("api/Session")));
            Assert.Equal("123", (string)encabezado["Origen"]["OrganizacionInterna"]["id"]);
            Assert.Equal("SU", (string)encabezado["Origen"]["OrganizacionInterna"]["tipo"]);
            Assert.Equal("SMART", (string)encabezado["ModuloAplicativo"]["IdFenberel"]);
        }

        [Fact]
        public void HarmlessMistakesGiveTheAnswerTheCodeChecksFor()
        {
            // A body without Accion is answered with the literal JSON null, not an error.
            Assert.Equal("null", this.programa.Post("api/GestionDeCliente", "{\"Seccion\":\"CORREOELECTRONICO\"}"));
            // An empty NroCuenta yields an error list whose pointer is WrapperCommunicationFailed,
            // and the answer must not include StackTraceString.
            JObject sinCuenta = this.programa.GetJson("api/Tenencias/TarjetasMovimientosXFecha?IdPersona=1&NroCuenta=&NroTarjeta=1&Tipo=2&FechaDesde=2025-05-01&FechaHasta=2025-05-31");
            Assert.Equal("WrapperCommunicationFailed", (string)sinCuenta["Errors"][0]["source"]["pointer"]);
            Assert.Null(sinCuenta["StackTraceString"]);
        }
    }
}
