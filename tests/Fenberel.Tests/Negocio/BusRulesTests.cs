/*
 * Checks how BUS SOAP answers are judged and mapped, using envelopes built in memory by the
 * Respuesta helper instead of a live service. Each envelope carries a result block (Severidad,
 * Codigo, Descripcion), optionally followed by a data element, inside _0:Response/_0:Respuesta.
 * The tests pin down several rules. Funciones.VerificarRespuestaBUS returns true (an error) unless
 * the severity is OK and the code is all zeros. When severity is not OK, the mappers copy the
 * result block but leave the data null or empty. A few mappers take their own error branch.
 * ListarEmpresasClienteGONegocio turns a rejected answer into a MaquinaResponsable error stamped
 * with the log's message id.
 */
using System;
using System.Xml;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.FIMA;
using Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos;
using Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos;
using Fenberel.Wrapper.Entidades.BUS.ListarReclamos;
using Fenberel.Wrapper.Entidades.BUS.MoraYLegales;
using Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta;
using Fenberel.Wrapper.Entidades.BUS.PuntosQuiero;
using Fenberel.Wrapper.Entidades.BUS.Tarjetas;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS;
using Fenberel.Wrapper.Negocio.BUS.FIMA;
using Fenberel.Wrapper.Negocio.BUS.ListarMovimientosPuntos;
using Fenberel.Wrapper.Negocio.BUS.ListarProximosVencimientoPuntos;
using Fenberel.Wrapper.Negocio.BUS.ListarReclamos;
using Fenberel.Wrapper.Negocio.BUS.MorayLegales;
using Fenberel.Wrapper.Negocio.BUS.OperacionesFIMA;
using Fenberel.Wrapper.Negocio.BUS.Personas;
using Fenberel.Wrapper.Negocio.BUS.PuntosQuiero;
using Fenberel.Wrapper.Negocio.BUS.Tarjetas;
using Xunit;

namespace Fenberel.Tests.Negocio
{
    /// <summary>
    /// The checks of BUS answers and the mappers on error answers, without the host.
    /// </summary>
    public class BusRulesTests
    {
        /// <summary>
        /// Namespace bases: each test appends a service path, or the shared result-block path
        /// below, to build the two namespaces a mapper expects.
        /// </summary>
        private const string Ixd = "http://ws.ixdebex.com.ar/webservices/";
        private const string Fen = "http://ws.bancofenberel.com.ar/webservices/";
        private const string Srv = "http://ws.servicios.example/webservices/";
        private const string Resultado = "globales/bgbaresultadooperacion/2_0_0";

        /// <summary>
        /// Envelope/Body/response/container/[result block, data], the layout of the prepared answers.
        /// </summary>
        private static XmlDocument Respuesta(string ns0, string ns01, string severidad, string codigo, string datos = "", string prefijo = "_01")
        {
            // The block is written with the placeholder prefix P: and retargeted below, so it
            // lands in namespace ns01 under whatever prefix is chosen. The description is
            // "Rechazado " plus the code, so code 16 gives "Rechazado 16", which later asserts
            // check.
            string bloque = "<P:QUATEVOResultadoOperacion><P:Severidad>" + severidad + "</P:Severidad><P:Codigo>" + codigo
                + "</P:Codigo><P:Descripcion>Rechazado " + codigo + "</P:Descripcion></P:QUATEVOResultadoOperacion>";
            XmlDocument xml = new XmlDocument();
            // ns0 is bound to _0 and ns01 to the chosen prefix. The data string is placed after
            // the result block inside _0:Respuesta, so by default the block is the first child of
            // the container.
            xml.LoadXml("<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:_0=\"" + ns0 + "\" xmlns:" + prefijo + "=\"" + ns01 + "\">"
                + "<soapenv:Body><_0:Response><_0:Respuesta>" + bloque.Replace("P:", prefijo + ":") + datos + "</_0:Respuesta></_0:Response></soapenv:Body></soapenv:Envelope>");
            return xml;
        }

        /// <summary>
        /// The expected value is true for an error. OK with "00" and OK with twenty-five zeros both
        /// pass. An empty code fails even with severity OK, and ERROR with 99 fails.
        /// </summary>
        [Theory]
        [InlineData("OK", "00", false)]
        [InlineData("OK", "0000000000000000000000000", false)]
        [InlineData("ERROR", "99", true)]
        [InlineData("OK", "", true)]
        public void VerificarRespuestaBUSAcceptsOnlyTheSuccessCodes(string severidad, string codigo, bool error)
        {
            // A data element is included so the result block is not the container's only child.
            XmlDocument xml = Respuesta("http://ws.bus.example/r", "http://ws.bus.example/resultado", severidad, codigo, "<_0:Datos><_0:Id>1</_0:Id></_0:Datos>");
            Assert.Equal(error, Funciones.VerificarRespuestaBUS(xml));
        }

        [Fact]
        public void VerificarRespuestaBUSReadsTheResultBlockAfterTheData()
        {
            XmlDocument xml = Respuesta("http://ws.bus.example/r", "http://ws.bus.example/resultado", "OK", "00", "<_0:Datos><_0:Id>1</_0:Id></_0:Datos>");
            // The document has no XML declaration, so LastChild is the Envelope and its LastChild
            // is Body. ChildNodes[0] is _0:Response and FirstChild is the _0:Respuesta container.
            XmlNode respuesta = xml.LastChild.LastChild.ChildNodes[0].FirstChild;
            // Appending a node that is already a child moves it, so the result block now follows
            // Datos instead of preceding it.
            respuesta.AppendChild(respuesta.FirstChild);
            Assert.False(Funciones.VerificarRespuestaBUS(xml));
            // ConsultaRelacionesCliente has its own VerificarRespuestaBUS; it must also find the
            // moved block and report no error.
            Assert.False(new ConsultaRelacionesCliente(new ConfiguracionAmbiente(), new DataLogInterno(null, string.Empty, false)).VerificarRespuestaBUS(xml));
        }

        /// <summary>
        /// A new answer object filled by the mapper that the function builds on the XML.
        /// </summary>
        private static T Mapear<T>(Func<XmlDocument, Action<T>> mapeo, XmlDocument xml) where T : new()
        {
            // T needs a parameterless constructor so a fresh answer object can be created before
            // the mapper fills it.
            T respuesta = new T();
            // mapeo(xml) builds the mapper on the document and returns its EvaluarRespuesta as an
            // Action<T>, which is then run on the new object.
            mapeo(xml)(respuesta);
            return respuesta;
        }

        [Fact]
        public void MappersKeepTheResultBlockAndSkipTheDataWhenTheSeverityIsNotOk()
        {
            // The envelope carries data (CantidadDiasMora 9) under severity ERROR. The code is
            // still expected in the answer, but Mora must stay null.
            var mora = Mapear<ObtenerDatosBasicosMoraYLegalesResponse>(x => new ObtenerDatosBasicosMoraYLegalesMapeo(x).EvaluarRespuesta, Respuesta(Ixd + "consultamoraylegalescliente/obtenerdatosbasicosmoraylegalesresponse/2_0_0",
                Ixd + Resultado, "ERROR", "15", "<_0:Datos><_0:Mora><_0:Informacion><_0:CantidadDiasMora>9</_0:CantidadDiasMora></_0:Informacion></_0:Mora></_0:Datos>"));
            Assert.Equal("15", mora.QUATEVOResultadoOperacion.Codigo);
            Assert.Null(mora.Datos.Mora);

            var reclamos = Mapear<ListarReclamosResponse>(x => new ConsultaGestionReclamosYSolicitudesMapeo(x).EvaluarRespuesta, Respuesta(Ixd + "consultagestionreclamosysolicitudes/listarreclamosresponse/1_0_0",
                Ixd + Resultado, "ERROR", "16", "<_0:Datos><_0:Reclamos><_0:Reclamo><_0:NumeroEntidad>R-1</_0:NumeroEntidad></_0:Reclamo></_0:Reclamos></_0:Datos>"));
            Assert.Equal("Rechazado 16", reclamos.QUATEVOResultadoOperacion.Descripcion);
            Assert.Null(reclamos.Datos.Reclamos);

            // WARNING also counts as not OK: Movimientos stays null while Severidad is still
            // copied.
            var movimientos = Mapear<ListarMovimientosPuntosResponse>(x => new ConsultaMovimientoContratoFidelizacionMapeo(x).EvaluarRespuesta, Respuesta(Fen + "consultamovimientocontratofidelizacion/listarmovimientospuntosresponse/1_0_0",
                Fen + Resultado, "WARNING", "17", "<_0:Datos><_0:Movimientos><_0:Movimiento><_0:Id>M1</_0:Id></_0:Movimiento></_0:Movimientos></_0:Datos>"));
            Assert.Equal("WARNING", movimientos.QUATEVOResultadoOperacion.Severidad);
            Assert.Null(movimientos.Datos.Movimientos);

            var vencimientos = Mapear<ListarProximosVencimientoPuntosResponse>(x => new ListarProximosVencimientoPuntosMapeo(x).EvaluarRespuesta, Respuesta(Srv + "consultacontratofidelizacion/listarproximosvencimientopuntosresponse/1_0_0",
                Srv + Resultado, "ERROR", "18", "<_0:Datos><_0:Acumulaciones><_0:Acumulacion/></_0:Acumulaciones></_0:Datos>"));
            Assert.Equal("18", vencimientos.QUATEVOResultadoOperacion.Codigo);
            Assert.Null(vencimientos.ProximosVencimientos.Acumulaciones);

            // For the FIMA mappers, skipped data gives an empty collection rather than null.
            var tenencias = Mapear<TenenciaFIMAResponse>(x => new TenenciaFIMAMapeo(x).EvaluarRespuesta, Respuesta("http://ws.proveedor.example/webservices/consultafondosinversion/listartenenciaresponse/1_0_0",
                "http://ws.proveedor.example/webservices/" + Resultado, "ERROR", "19", "<_0:Datos><_0:Tenencias><_0:Tenencia><_0:CuentaComitente>1</_0:CuentaComitente></_0:Tenencia></_0:Tenencias></_0:Datos>"));
            Assert.Equal("19", tenencias.QUATEVOResultadoOperacion.Codigo);
            Assert.Empty(tenencias.TenenciasFIMA);

            // This mapper reads its block from the globales/resultadooperacion namespace, not
            // bgbaresultadooperacion. With severity ERROR it also leaves Errors null.
            var operaciones = Mapear<ListarOperacionesResponse>(x => new OperacionesFIMAMapeo(x).EvaluarRespuesta, Respuesta("http://ws.bus.example/webservices/consultafondosinversion/listaroperacionesresponse/1_0_0",
                "http://ws.bus.example/webservices/globales/resultadooperacion/2_0_0", "ERROR", "20", "<_0:Datos><_0:Operaciones><_0:Operacion><_0:Estado>X</_0:Estado></_0:Operacion></_0:Operaciones></_0:Datos>"));
            Assert.Equal("20", operaciones.QUATEVOResultadoOperacion.Codigo);
            Assert.Empty(operaciones.OperacionFIMA);
            Assert.Null(operaciones.Errors);
        }

        [Fact]
        public void MappersTakeTheirOwnErrorBranches()
        {
            // Severity INFO with code 01 drops the contract data and yields exactly one error
            // pointing to PuntosQuieroContratoCancelado.
            var contrato = Mapear<ObtenerContratoFidelizacionPorIdClienteResponse>(x => new PuntosQuieroMapeo(x).EvaluarRespuesta, Respuesta(Ixd + "consultacontratofidelizacion/obtenercontratofidelizacionporidclienteresponse/4_0_0",
                Ixd + Resultado, "INFO", "01", "<_0:Datos><_0:ContratoFidelizacion><_0:IdContrato>CF-1</_0:IdContrato></_0:ContratoFidelizacion></_0:Datos>"));
            Assert.Null(contrato.Datos);
            Assert.Equal("PuntosQuieroContratoCancelado", Assert.Single(contrato.Errors).source.pointer);

            // The block is written under prefix ns1 with code 00. The test expects Codigo to stay
            // null and Movimientos to be empty.
            var tarjetas = Mapear<MovimientosTarjetaCreditoResponse>(x => new TenenciaTarjetasMapeo(x).EvaluarRespuesta, Respuesta(Fen + "consultaindicadoresfcr/listarmovimientostarjetacreditoresponse/1_0_0",
                Fen + Resultado, "ERROR", "00", "<_0:Datos><_0:Movimientos><_0:Movimiento/></_0:Movimientos></_0:Datos>", "ns1"));
            Assert.Null(tarjetas.QUATEVOResultadoOperacion.Codigo);
            Assert.Empty(tarjetas.Movimientos);

            // Person creation maps its block into Resultado, not QUATEVOResultadoOperacion, and
            // marks it not valid on ERROR 35.
            var alta = Mapear<CrearPersonaResponse>(x => new AltaPersonasMapeo(x).EvaluarRespuesta, Respuesta(Ixd + "administracioncliente/crearclienteresponse/2_0_0",
                Ixd + Resultado, "ERROR", "35", "<_0:Datos><_0:IdPersona>0099</_0:IdPersona></_0:Datos>"));
            Assert.Equal("35", alta.Resultado.Codigo);
            Assert.Equal("Rechazado 35", alta.Resultado.Descripcion);
            Assert.False(alta.Resultado.Valido);
        }

        [Fact]
        public void ListarEmpresasClienteGOAnswersMaquinaResponsableToARejectedAnswer()
        {
            // Datosdeconfiguracion holds a format with three placeholders. Respuesta holds the
            // prepared SOAP answer, severity ERROR code 99 with no data, as its outer XML.
            ConfiguracionAmbiente ambiente = new ConfiguracionAmbiente
            {
                URL = "http://localhost/bus/consultaclientego",
                Datosdeconfiguracion = "<r>{0}{1}{2}</r>",
                Respuesta = Respuesta("http://ws.bus.example/go", "http://ws.bus.example/resultado", "ERROR", "99").OuterXml
            };
            // The Logueo's MessageId is expected to come back in the answer's result block.
            Logueo logueo = new Logueo(Guid.NewGuid(), OrigenExterno.BUS);
            DataLogInterno log = new DataLogInterno(null, string.Empty, false) { objLogueo = logueo };
            // Document type "DU" and number "1" are passed with an empty BUS header.
            var respuesta = new ListarEmpresasClienteGONegocio(ambiente, log).ListarEmpresasClienteGO(new EncabezadoBusRequest(), "DU", "1");
            Assert.Equal("MaquinaResponsable", Assert.Single(respuesta.Errors).source.pointer);
            Assert.Equal(logueo.MessageId, respuesta.QUATEVOResultadoOperacion.MessageId);
            // Built without an internal log, the class must still answer the same single
            // MaquinaResponsable error.
            Assert.Equal("MaquinaResponsable", Assert.Single(new ListarEmpresasClienteGONegocio(ambiente).ListarEmpresasClienteGO(new EncabezadoBusRequest(), "DU", "1").Errors).source.pointer);
        }
    }
}
