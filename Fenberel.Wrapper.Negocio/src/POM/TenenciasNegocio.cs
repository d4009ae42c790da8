/*
 * Builds a customer's product holdings, either active or closed, from the products service and
 * splits them into packaged and non-packaged items before merging them into a TenenciasRes.
 * GetPackages picks the service URL from the JSON in Ambiente.Datosdeconfiguracion according to
 * the requested state, fetches and parses the reply in GetProductsSummary, and passes it to
 * ObtenerInformacionRepToSis. That method filters by state, enriches each group through three CRM
 * lookups, and merges the groups. Logging is optional throughout: every call goes through
 * DataLogInterno?., so an instance built without a log runs the same steps silently.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.Tenencias.Productos;
using Fenberel.Wrapper.Negocio.CRM;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class TenenciasNegocio : POMBaseRepository
    {
        /// <summary>
        /// May be null. With ?. C# skips the whole call, including evaluating the argument that
        /// casts objLogueo, so no log call dereferences a null here.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// This constructor leaves DataLogInterno null, so the public methods here write no
        /// internal log.
        /// </summary>
        public TenenciasNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        public TenenciasNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
        }

        /// <summary>
        /// estado selects both the configuration entry used for the URL and the state filter
        /// applied to the returned products.
        /// </summary>
        public TenenciasRes GetPackages(string token, string estado)
        {
            var response = new TenenciasRes();

            DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de GetPackages"));
            // This call runs before the try block. Errors while parsing the configuration JSON
            // therefore reach the caller as they are, without being logged or rewrapped.
            var urlServicio = ObtenerURLServicio(estado);
            DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(urlServicio, TipoLog.Motriz));

            try
            {
                //Traigo la información del Productos
                var tenencia = GetProductsSummary(urlServicio, token);
                // Only the exact text "Activo" selects active holdings. Any other value, including
                // one with different letter case, applies the closed filter.
                response = ObtenerInformacionRepToSis(tenencia, estado == "Activo" ? true : false);
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // MessageId is copied only when a log is present. Without one, Meta keeps whatever
                // the TenenciasRes constructor gave it.
                if (DataLogInterno != null) response.Meta.messageId = ((Logueo)DataLogInterno.objLogueo).MessageId;
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin reglas de Negocio del servicio.", TipoLog.Motriz));
            }

            return response;
        }

        /// <summary>
        ///  ObtenerURLServicio obtiene el url del servicio GetProductsSummary dependiendo del estado de tenencia
        /// </summary>
        private string ObtenerURLServicio(string estado)
        {
            //Obtengo los datos de configuración del ambiente según el estado de tenencia (Activo o Cerrado)
            var urlServicio = string.Empty;
            // Datosdeconfiguracion must hold a JSON array. JArray.Parse throws on any other shape,
            // and DataContractJsonSerializer then maps each element to DatosDeConfiguracion.
            object o = JsonConvert.DeserializeObject(Ambiente.Datosdeconfiguracion);
            JArray jArray = JArray.Parse(o.ToString());
            List<DatosDeConfiguracion> objeto = new List<DatosDeConfiguracion>();
            // The array text is written as UTF-16 bytes (Encoding.Unicode) because the serializer
            // reads from a stream rather than from a string.
            using (var ms = new MemoryStream(Encoding.Unicode.GetBytes(jArray.ToString())))
            {
                var serializer = new DataContractJsonSerializer(typeof(List<DatosDeConfiguracion>));
                objeto = (List<DatosDeConfiguracion>)serializer.ReadObject(ms);
            }
            foreach (DatosDeConfiguracion des in objeto)
            {
                // The comparison is ordinal and case-sensitive, and the first matching entry wins.
                // If nothing matches, urlServicio stays empty.
                if (des.Nombre == estado)
                {
                    urlServicio = des.Parametro;
                    break;
                }
            }
            //Reemplazo los parámetros en el url
            return Ambiente.URL.Replace("{0}", urlServicio);
        }

        /// <summary>
        /// ObtenerInformacionRepToSis convierte la información de repetidos a un array con productos y paquetes
        /// </summary>
        /// <param name="tenencia">Objeto con el conjunto de productos y paquetes del cliente</param>
        /// <param name="activos">Bandera para traer tenencias activas o cerradas</param>
        private TenenciasRes ObtenerInformacionRepToSis(Entidades.Tenencias.Productos.Tenencias tenencia, bool activos)
        {
            var response = new TenenciasRes();

            DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de ObtenerInformacionRepToSis"));

            try
            {

                // A null or empty Datum skips all filtering and CRM calls, and the method returns
                // a TenenciasRes whose Datum was never assigned here.
                if (tenencia.Datum != null && tenencia.Datum.Count > 0)
                {
                    //Filtro la información recibida en paquetizados y no paquetizados
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Filtro de Productos Paquetizados Activos: " + activos.ToString()));

                    List<DatumTenencias> productosPaquetizados;
                    if (activos)
                    {
                        // Active items match on either state or state_crm. An item counts as
                        // packaged only when it has a package and all four product-class codes are
                        // set. nv_product_class is read without a null check, so a package lacking
                        // it makes FindAll throw into the catch below.
                        productosPaquetizados = tenencia.Datum.FindAll
                        (s => (s.state == (int)Helper.ModalityAccountRelationship.Active || s.state_crm == (int)Helper.ModalityAccountRelationship.Active) && 
                            s.package != null && 
                            s.package.nv_product_class.modifierCode != null && 
                            s.package.nv_product_class.productCode != null && 
                            s.package.nv_product_class.sectorCode != null && 
                            s.package.nv_product_class.subproductCode != null);
                    }
                    else 
                    {
                        // Closed items are matched on state alone, so state_crm plays no part in
                        // this branch.
                        productosPaquetizados = tenencia.Datum.FindAll
                        (s => s.state == (int)Helper.ModalityAccountRelationship.Close && 
                            s.package != null && 
                            s.package.nv_product_class.modifierCode != null && 
                            s.package.nv_product_class.productCode != null && 
                            s.package.nv_product_class.sectorCode != null && 
                            s.package.nv_product_class.subproductCode != null);
                    }
                    
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de Filtro de Productos Paquetizados Activos " + activos + ": " + productosPaquetizados.Count.ToString()));
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Filtro de Productos No Paquetizados Activos" + activos.ToString()));
                    List<DatumTenencias> productosNoPaquetizados;
                    if (activos)
                    {
                       // This predicate is the complement of the packaged one under the same state
                       // test: no package, or any of the four codes missing. Each item that passes
                       // the state filter therefore lands in exactly one of the two lists.
                       productosNoPaquetizados = tenencia.Datum.FindAll
                       (s => (s.state == (int)Helper.ModalityAccountRelationship.Active || s.state_crm == (int)Helper.ModalityAccountRelationship.Active) && 
                           (s.package == null || (s.package != null && (s.package.nv_product_class.modifierCode == null || s.package.nv_product_class.productCode == null || s.package.nv_product_class.sectorCode == null || s.package.nv_product_class.subproductCode == null))));   
                    }
                    else 
                    {
                       productosNoPaquetizados = tenencia.Datum.FindAll
                       (s => s.state == (int)Helper.ModalityAccountRelationship.Close && 
                           (s.package == null || (s.package != null && (s.package.nv_product_class.modifierCode == null || s.package.nv_product_class.productCode == null || s.package.nv_product_class.sectorCode == null || s.package.nv_product_class.subproductCode == null))));   
                    }

                   
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Filtro de Productos No Paquetizados: " + productosNoPaquetizados.Count.ToString()));

                    //Llamo al servicio del CRM para obtener los datos de la tabla sis_paquete
                    var persona = new EntidadPersonaNegocio<QueryExpression, EntityCollection>();

                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Busqueda de Descripcion de Paquetes en ObtenerPaquetesInfoRepToSisDe"));
                    // The first call passes the packaged list with flags true, false, true, and
                    // the log text labels it the package-description lookup. The next two pass
                    // false, true and the activos flag for the packaged and non-packaged lists.
                    // Their return values are not used, and the lookups run before the merge,
                    // which builds from these same lists.
                    persona.ObtenerPaquetesInfoRepToSisDe(productosPaquetizados, true, false, true);
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de Busqueda de Descripcion de Pequetes en ObtenerPaquetesInfoRepToSisDe"));

                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Busqueda de Descripcion de Productos Paquetizados en ObtenerPaquetesInfoRepToSisDe"));
                    persona.ObtenerPaquetesInfoRepToSisDe(productosPaquetizados, false, true, activos);
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de Busqueda de Descripcion de Productos Paquetizados en ObtenerPaquetesInfoRepToSisDe"));

                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Busqueda de Descripcion de Productos No Paquetizados en ObtenerPaquetesInfoRepToSisDe"));
                    persona.ObtenerPaquetesInfoRepToSisDe(productosNoPaquetizados, false, true, activos);
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de Busqueda de Descripcion de Productos No Paquetizados en ObtenerPaquetesInfoRepToSisDe"));


                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de Merge de Productos Pequetizados y No Paquetizados"));
                    // The merged object supplies the package and product collections that fill
                    // response.Datum.
                    var productosMerge = new DatumTenenciasPaquetizados(productosPaquetizados, productosNoPaquetizados);
                    response.Datum = new TenenciasResDatum(productosMerge.ObtenerPaquetes(), productosMerge.ObtenerProductos());
                    DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de Merge de Productos Pequetizados y No Paquetizados"));

                }
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                // Wraps the error in a plain Exception. GetPackages then logs it again and wraps
                // it once more.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de ObtenerInformacionRepToSis"));
            }

            return response;
        }

        /// <summary>
        /// GetProductsSummary trae la información de los Productos tenidos por el cliente
        /// </summary>
        private Entidades.Tenencias.Productos.Tenencias GetProductsSummary(string urlServicio, string token)
        {
            // If the call or the parse fails, this placeholder is never returned, because the
            // catch always rethrows.
            var response = new Entidades.Tenencias.Productos.Tenencias();

            DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Inicio de GetProductsSummary"));
            DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(urlServicio, TipoLog.Motriz));

            try
            {
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a ejecutar la invocación al servicio"));
                var outPut = Ejecutar(urlServicio, token);
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Finalicé la invocación al servicio"));

                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(outPut, TipoLog.MotrizResult));

                //Convierto el response en parte de la respuesta
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a deserializar el response"));
                // Re-serializes the generic JSON token so the Tenencias string constructor
                // receives normalized JSON text. An empty or malformed body throws here.
                object jsonObject = JsonConvert.DeserializeObject(outPut);
                response = new Entidades.Tenencias.Productos.Tenencias(jsonObject.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                // Errors raised here reach the caller of GetPackages wrapped twice, once here and
                // once in GetPackages.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                DataLogInterno?.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin de GetProductsSummary"));
            }

            return response;
        }
    }
}
