using System;
using System.Collections.Generic;
using System.Linq;
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Negocio.CRM;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using RestSharp;
using Xunit;

namespace Fenberel.Tests.CRM
{
    /// <summary>
    /// The Negocio classes over the CRM stand-in and its shipped data file.
    /// </summary>
    public class CrmNegocioTests
    {
        [Fact]
        public void ConfiguracionDeAmbientesLoadsOnlyActiveRecordsWithTheirVerb()
        {
            List<ConfiguracionAmbiente> lista = new ConfiguracionAmbienteNegocio<QueryExpression, EntityCollection>().ObtenerConfiguracionDeAmbientes();
            // Assert.Single fails on zero or several matches, so the data must hold exactly one
            // active record with this name; an inactive record named "Registro inactivo" must also
            // exist for the last assertion to prove anything.
            ConfiguracionAmbiente bff = Assert.Single(lista, c => c.Nombre == "Services BFF");
            Assert.Equal(Method.POST, bff.Verbo);
            Assert.Equal(803750000, bff.Tipoconfiguracion);
            Assert.DoesNotContain(lista, c => c.Nombre == "Registro inactivo");
        }

        [Fact]
        public void ConfiguracionDeAmbientesFailsWhenNoRecordIsActive()
        {
            IOrganizationService crm = CRMAD.Instancia.Servicio;
            QueryExpression activos = new QueryExpression("mcs_configuracionambiente");
            activos.Criteria.AddCondition("statecode", ConditionOperator.Equal, 0);
            // ToList fixes the ids before any update, so the finally block reactivates exactly the
            // records this test deactivated, even when an assertion throws.
            List<Guid> ids = crm.RetrieveMultiple(activos).Entities.Select(e => e.Id).ToList();
            try
            {
                // Only statecode is sent in each update; any value other than 0 takes the record
                // out of the active set queried above.
                ids.ForEach(id => crm.Update(new Entity("mcs_configuracionambiente", id) { ["statecode"] = new OptionSetValue(1) }));
                Exception error = Assert.ThrowsAny<Exception>(() => new ConfiguracionAmbienteNegocio<QueryExpression, EntityCollection>().ObtenerConfiguracionDeAmbientes());
                // The exact message is checked, so changing the text thrown by
                // ObtenerConfiguracionDeAmbientes breaks this test.
                Assert.Equal("No se puede obtener configuración de ambientes", error.Message);
            }
            finally
            {
                ids.ForEach(id => crm.Update(new Entity("mcs_configuracionambiente", id) { ["statecode"] = new OptionSetValue(0) }));
            }
        }

        [Fact]
        public void SucursalCentrodeCostosPrefersTheUnitOfThePuestoAndFallsBackToTheCostCenter()
        {
            EncabezadoBusRequest header = new EncabezadoBusRequest();
            UsuarioNegocio<QueryExpression, EntityCollection> usuarios = new UsuarioNegocio<QueryExpression, EntityCollection>();
            // This overload returns nothing and writes into header.Origen.OrganizacionInterna; for
            // this user the data gives the puesto's unit "123" of type "SU".
            usuarios.ObtenerSucursalCentrodeCostos("", header);
            Assert.Equal("123", header.Origen.OrganizacionInterna.id);
            Assert.Equal("SU", header.Origen.OrganizacionInterna.tipo);

            // This user has no puesto in the data, so the lookup falls back to the cost centre: id
            // "1500", type "CC".
            QUATEVOHeaderOrigenOrganizacionInterna sinPuesto = usuarios.ObtenerSucursalCentrodeCostos("FENBEREL\\L0012345");
            Assert.Equal("1500", sinPuesto.id);
            Assert.Equal("CC", sinPuesto.tipo);

            // An unknown user throws rather than giving an empty or null result.
            Assert.ThrowsAny<Exception>(() => usuarios.ObtenerSucursalCentrodeCostos("FENBEREL\\NADIE"));
        }

        [Fact]
        public void UsuarioCrmIsFoundByIdAndEmptyOtherwise()
        {
            ObtenerUsuarioCRMNegocio<QueryExpression, EntityCollection> negocio = new ObtenerUsuarioCRMNegocio<QueryExpression, EntityCollection>();
            // The id is passed braced and in upper case; the expected Guid is written in lower
            // case, and the two are equal because Guid parsing ignores case.
            UsuarioCRM conocido = negocio.ObtenerUsuarioCRM("{2C7D4A10-5B1E-4F3A-8E21-0000000000A2}");
            Assert.Equal(new Guid("2c7d4a10-5b1e-4f3a-8e21-0000000000a2"), conocido.systemuserid);
            Assert.Equal("FENBEREL\\L0012345", conocido.domainname);

            // A fresh random Guid matches no user, and the lookup gives an empty UsuarioCRM
            // instead of null or an exception: Guid.Empty and an empty domainname.
            UsuarioCRM desconocido = negocio.ObtenerUsuarioCRM(Guid.NewGuid().ToString());
            Assert.Equal(Guid.Empty, desconocido.systemuserid);
            Assert.Empty(desconocido.domainname);
        }
    }
}
