/*
 * Drives the holdings endpoints of the running program over HTTP and checks that each answer
 * carries the values prepared for it. Every test asks the shared Programa fixture for a GET,
 * parses the body as a JObject, and reads fields under Datum, Errors or Meta by position and name.
 * The Valores helper turns a list token into the string values of one field, so whole lists can be
 * compared in order. Because the class is in the Programa collection, all tests reuse one started
 * program.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Fenberel.Tests.Jobs
{
    /// <summary>
    /// The POM holding jobs on the started program, each mapping the prepared answer of its
    /// mcs_configuracionambiente record in crm-data.json.
    /// </summary>
    [Collection("Programa")]
    public class PomTenenciasTests
    {
        /// <summary>
        /// Fixture injected by xUnit; the same instance serves every class in the Programa
        /// collection, so nothing here starts or stops the program.
        /// </summary>
        private readonly Programa programa;

        public PomTenenciasTests(Programa programa)
        {
            this.programa = programa;
        }

        [Fact]
        public void CuentasResumenMapsTheAccountsByKind()
        {
            JObject r = this.programa.GetJson("api/Tenencias/CuentasResumen?IdPersona=1");
            // Valores compares the number of each accounts_ca entry in order, so a reordered,
            // missing or extra account fails the check.
            Assert.Equal(new[] { "0123456789", "0123456790" }, Valores(r["Datum"][0]["accounts_ca"], "number"));
            Assert.Equal(20000, (int)r["Datum"][0]["accounts_cp"][0]["target_amount"]);
            // Errors must be an empty array for this route, while the PDF route below expects a
            // JSON null, so the two shapes differ by endpoint.
            Assert.Empty(r["Errors"]);
        }

        [Fact]
        public void CuentaDetalleDescribesTheFirstProductFromTheCorporateTable()
        {
            JObject r = this.programa.GetJson("api/Tenencias/CuentaDetalle?IdPersona=1&NroCuenta=0123456789");
            Assert.Equal("CAJA DE AHORRO SUELDO", (string)r["Datum"][0]["product"]["commercial_product_descripcion"]);
            // The second item has no description, so the property must exist and hold a JSON null;
            // if it were missing, the indexer would return null and .Type would throw instead of
            // failing the assert.
            Assert.Equal(JTokenType.Null, r["Datum"][1]["product"]["commercial_product_descripcion"].Type);
        }

        [Fact]
        public void CuentasMovimientosMapsTheMovementsOfEachItem()
        {
            JObject r = this.programa.GetJson("api/Tenencias/CuentasMovimientos?IdPersona=1&NroCuenta=0123456789");
            Assert.Equal(new[] { "M1", "M2" }, Valores(r["Datum"][0]["movements"], "id"));
            Assert.Equal("ACREDITACION DE HABERES", (string)r["Datum"][0]["movements"][1]["transaction"]["description"]);
        }

        [Fact]
        public void CuentasMovimientosRangoFechaAnswersWithDefaultedDates()
        {
            // FechaDesde and FechaHasta are sent empty, so the answer depends on the dates the
            // server fills in by default.
            JObject r = this.programa.GetJson("api/Tenencias/CuentasMovimientosRangoFecha?IdPersona=1&NroCuenta=0123456789&FechaDesde=&FechaHasta=");
            // Read as decimal so that a negative amount with one decimal digit is compared
            // exactly, without floating-point rounding.
            Assert.Equal(-99.9m, (decimal)r["Datum"][1]["movements"][0]["transaction"]["amount"]);
            Assert.Equal("2026-04-07", (string)r["Datum"][1]["movements"][0]["dates"]["accounting_date"]);
        }

        [Fact]
        public void ObtenerPlazoFijoMapsTheDeposits()
        {
            JObject r = this.programa.GetJson("api/ObtenerPlazoFijo?IdPersona=1");
            Assert.Equal(new[] { "PF-778", "PF-779" }, Valores(r["Datum"][0]["fixed_term_deposits"], "id"));
            Assert.Equal(90, (int)r["Datum"][0]["fixed_term_deposits"][1]["term"]);
        }

        [Fact]
        public void ObtenerActividadesDropsHiddenCodesAndFormatsTheProcessDate()
        {
            JObject r = this.programa.GetJson("api/ObtenerActividades?IdPersona=1");
            // Only three ids are expected, so the activities whose codes the job hides must
            // already be dropped from Datum.
            Assert.Equal(new[] { "A2", "A6", "A7" }, Valores(r["Datum"], "id"));
            // process_date is expected in day/month/year form; the third activity has none, and
            // Valores yields null for a missing or null field.
            Assert.Equal(new[] { "15/03/2026", "17/03/2026", null }, Valores(r["Datum"], "process_date"));
        }

        [Fact]
        public void ObtenerCotizacionesMapsRatesAndPrices()
        {
            JObject r = this.programa.GetJson("api/ObtenerCotizaciones?IdPersona=1");
            // The days are projected to ints directly, because Valores yields only strings.
            Assert.Equal(new[] { 30, 60 }, r["Datum"][0]["rate"]["precancelation"]["days"].Select(d => (int)d));
            Assert.Equal(956.0, (double)r["Datum"][1]["purchase_price"]["eur"]);
        }

        [Fact]
        public void ObtenerCajaSeguridadMapsTheContracts()
        {
            JObject r = this.programa.GetJson("api/ObtenerCajaSeguridad?IdPersona=1");
            // Contracts sit two levels down, under contratos.contrato, and each of their fields is
            // wrapped in an object with a value property.
            JToken contratos = r["Datum"][0]["contratos"]["contrato"];
            Assert.Equal(new[] { "B-17", "B-42" }, contratos.Select(c => (string)c["id_caja_seguridad"]["value"]));
            Assert.Equal(9200.0, (double)contratos[1]["periodo_vigente"]["importe"]["value"]);
        }

        [Fact]
        public void SeguimientoDeEntregaMapsEachRequest()
        {
            JObject r = this.programa.GetJson("api/SeguimientoDeEntrega?IdPersona=1");
            Assert.Equal(new[] { "EN DISTRIBUCION", "ENTREGADO" }, Valores(r["Datum"], "product_status"));
        }

        [Fact]
        public void InfoRelevanteResumenMapsWithoutAPerson()
        {
            // No IdPersona is sent; this route is expected to answer without a person.
            JObject r = this.programa.GetJson("api/InfoRelevanteResumen");
            Assert.Equal(945.5, (double)r["Datum"][0]["sale_price"]["usd"]);
            Assert.Equal(JTokenType.Null, r["Datum"][1]["uva"].Type);
            // messageId is new on each call, so only its Guid form is checked.
            Assert.True(Guid.TryParse((string)r["Meta"]["messageId"], out Guid _));
        }

        [Fact]
        public void TenenciasResumenActivoGroupsPackagesAndNamesProductsFromReptosis()
        {
            // Estado=Activo selects the active holdings; here Datum is an object with
            // PackagedProducts and Products lists rather than an array.
            JToken datum = this.programa.GetJson("api/TenenciasResumen?IdPersona=1&Estado=Activo")["Datum"];
            // Assert.Single checks that exactly one package exists and returns it for the checks
            // that follow.
            JToken paquete = Assert.Single(datum["PackagedProducts"]);
            Assert.Equal("PAQUETE PREMIUM", (string)paquete["PackageName"]);
            Assert.Equal(new[] { "CAJA DE AHORRO EN PESOS", "TARJETA DE CREDITO VISA" }, Valores(paquete["Products"], "ProductName"));
            Assert.Equal(new[] { "PLAZO FIJO TRADICIONAL" }, Valores(datum["Products"], "ProductName"));
        }

        [Fact]
        public void TenenciasResumenCerradoDescribesRemovalAndRelationCodes()
        {
            JToken datum = this.programa.GetJson("api/TenenciasResumen?IdPersona=1&Estado=Cerrado")["Datum"];
            Assert.Equal(new[] { "TC" }, Valores(datum["PackagedProducts"][0]["Products"], "ProductCode"));
            // The second closed product has no name, so S/D is expected in its place.
            Assert.Equal(new[] { "CUENTA CORRIENTE EN PESOS", "S/D" }, Valores(datum["Products"], "ProductName"));
            Assert.Equal("CIERRE A PEDIDO DEL CLIENTE", (string)datum["Products"][0]["ProductAccountRemoverDescription"]);
            Assert.Equal("TITULAR", (string)datum["Products"][0]["ProductAccountRelationDescription"]);
        }

        [Fact]
        public void TarjetasResumenMapsCreditAndDebitCards()
        {
            JObject r = this.programa.GetJson("api/Tenencias/TarjetasResumen?IdPersona=1");
            Assert.Equal(new[] { "4540000011112222", "4540000033334444" }, r["Datum"][0]["credit_cards"].Select(t => (string)t["card_basic"]["card_number"]));
            Assert.Equal(60000.0, (double)r["Datum"][0]["debit_cards"][0]["extraction_limit_online"]);
        }

        [Fact]
        public void TarjetasMovimientosMapsTheSharedAnswerByCardType()
        {
            // Tipo=1 reads the answer for this card as credit movements, listed by credit account.
            JObject credito = this.programa.GetJson("api/Tenencias/TarjetasMovimientos?IdPersona=1&NroTarjeta=4517000011112222&Tipo=1");
            Assert.Equal(new[] { "0123456789", "9876543210" }, Valores(credito["Datum"], "credit_account_number"));
            Assert.Empty(credito["Datum"][0]["credit_cards"]);

            // Tipo=2 maps the same card number against the same answer as debit movements, with
            // totals and card numbers per item.
            JObject debito = this.programa.GetJson("api/Tenencias/TarjetasMovimientos?IdPersona=1&NroTarjeta=4517000011112222&Tipo=2");
            Assert.Equal(new[] { "SUPERMERCADO", "FARMACIA" }, Valores(debito["Datum"][0]["movements"], "description"));
            Assert.Equal(1820.5, (double)debito["Datum"][0]["movements_total"][0]["amount"]);
            Assert.Equal("4517000033334444", (string)debito["Datum"][1]["card_number"]);
        }

        [Fact]
        public void TarjetasMovimientosWithATipoThatIsNoNumberAnswersAServicioEvent()
        {
            // A Tipo that does not parse as a number gives no Datum and an error whose pointer is
            // Servicio.
            JObject r = this.programa.GetJson("api/Tenencias/TarjetasMovimientos?IdPersona=1&NroTarjeta=4517000011112222&Tipo=abc");
            Assert.Equal(JTokenType.Null, r["Datum"].Type);
            Assert.Equal("Servicio", (string)r["Errors"][0]["source"]["pointer"]);
        }

        [Fact]
        public void PrestamosResumenMapsTheLoans()
        {
            JObject r = this.programa.GetJson("api/Tenencias/PrestamosResumen?IdPersona=1");
            Assert.Equal(new[] { "L-100", "L-200" }, Valores(r["Datum"], "loan_id"));
            Assert.Equal(12.25m, (decimal)r["Datum"][1]["progress_percentage"]);
            Assert.Equal(7, (int)r["Datum"][0]["current_installment"]["number"]);
        }

        [Fact]
        public void PrestamosMovimientosMapsInstallmentsAndRetentions()
        {
            JToken datum = this.programa.GetJson("api/Tenencias/PrestamosMovimientos?IdPersona=1&NroPrestamo=L-100")["Datum"][0];
            Assert.Equal(new[] { "PENDIENTE", "PAGADA" }, Valores(datum["installments"], "status_of_instalment"));
            Assert.Equal(1500.0, (double)datum["installments"][0]["installment_amounts"]["installment_amount"][1]["amount_currency"]["value"]);
            Assert.Equal("Sellado", (string)datum["disbursement_data"]["retentions"]["retention"][0]["description"]);
        }

        [Fact]
        public void ObtenerExtractosBancariosKeepsOnlyStatementsWithProducts()
        {
            JObject r = this.programa.GetJson("api/Tenencias/ObtenerExtractosBancarios?IdPersona=1&Tipo=1&Filtros=x");
            // Only two folders are expected, so statements without products must be dropped before
            // mapping.
            Assert.Equal(new[] { "F-2026-03", "F-2026-02" }, Valores(r["Datum"]["statement"], "folder"));
            Assert.Equal(2, r["Datum"]["statement"][0]["products"].Count());
        }

        [Fact]
        public void ObtenerExtractosBancariosPDFAnswersTheDocumentInBase64()
        {
            JObject r = this.programa.GetJson("api/Tenencias/ObtenerExtractosBancariosPDF?IdPersona=1&Code=EC01&Folder=F-2026-03");
            // The file arrives as base64 text; decoding it to ASCII lets the whole document be
            // compared with one expected string.
            string archivo = Encoding.ASCII.GetString(Convert.FromBase64String((string)r["Datum"][0]["file"]));
            Assert.Equal("%PDF-1.4\n%Extracto F-2026-03\n%%EOF", archivo);
            Assert.Equal(JTokenType.Null, r["Errors"].Type);
        }

        [Fact]
        public void ObtenerAdmConfidencialidadPersonaAnswersWithTheEmptyIdentity()
        {
            JObject r = this.programa.GetJson("api/ObtenerAdmConfidencialidadPersona?IdPersona=7&Legajo=L0099");
            // Each user's legacy value must be numeric, since the cast to int throws on anything
            // else.
            Assert.Equal(new[] { 12345, 67890 }, r["Datum"][0]["user"].Select(u => (int)u["legacy"]));
            Assert.Empty(r["Errors"]);
        }

        /// <summary>
        /// Projects each element of lista to the string of its campo field; a missing or null field
        /// yields a null element, and an absent list makes Select throw.
        /// </summary>
        private static string[] Valores(JToken lista, string campo)
        {
            return lista.Select(t => (string)t[campo]).ToArray();
        }
    }
}
