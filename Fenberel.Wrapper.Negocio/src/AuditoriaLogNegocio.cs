/*
 * Builds one audit record in a shared DataLogExterno and prints it, for an account query, a person
 * search or a single-person lookup. Each public method does the same three steps in order. First
 * it copies the caller's header values. Then it looks up the user's internal organization and
 * roles by legajo through the UsuarioNegocio and EntidadPersonaNegocio helpers. Last it sets the
 * record body and calls ImprimirAuditoria with the matching TipoAuditoria. A failed lookup falls
 * back to empty values, and an outer catch in every public method swallows any other exception, so
 * auditing never throws to the caller.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Domain.Logueo.Auditoria;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Auditoria;
using Fenberel.Wrapper.Negocio.CRM;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using System;
using System.Collections.Generic;
using BusquedaPersonas = Fenberel.Core.Domain.Logueo.Auditoria.BusquedaPersonas;

namespace Fenberel.Wrapper.Negocio
{
    public class AuditoriaLogNegocio
    {
        /// <summary>
        /// Only the second constructor sets this; when it is null, CuentaLog leaves the body's
        /// SERVICIO unset.
        /// </summary>
        private ConfiguracionAmbiente configuracion;
        /// <summary>
        /// The audit record being built. Every public method overwrites fields of its
        /// dataLog.Header and body properties before printing, so calls that share one instance
        /// also share this state.
        /// </summary>
        private DataLogExterno dataLogExterno;
        private DataLogInterno dataLogInterno;
        /// <summary>
        /// With this constructor, configuracion stays null.
        /// </summary>
        public AuditoriaLogNegocio(DataLogExterno _dataLogExterno, DataLogInterno _dataLogInterno)
        {
            dataLogExterno = _dataLogExterno;
            dataLogInterno = _dataLogInterno;
        }
        public AuditoriaLogNegocio(ConfiguracionAmbiente _configuracion, DataLogExterno _dataLogExterno)
        {
            configuracion = _configuracion;
            dataLogExterno = _dataLogExterno;
        }

        #region Consultas
        /// <summary>
        /// Records an account or product audit entry. The header values, including the terminal IP,
        /// come straight from the arguments, and the body is a LogDataCuenta built from the client
        /// id, product number and account type.
        /// </summary>
        public void CuentaLog(string IdPersona, string NroProducto, string TipoCuenta, string Legajo, string IpLocal, bool movil, string entorno, string GUIDUSUARIO, string accion)
        {
            try
            {
                //Grabar DataHeader remoto
                UsuarioNegocio<QueryExpression, EntityCollection> _usuarioNegocio = new UsuarioNegocio<QueryExpression, EntityCollection>();
                dataLogExterno.dataLog.Header.GUIDUSUARIO = GUIDUSUARIO;
                dataLogExterno.dataLog.Header.CODLEGAJO = Legajo;
                dataLogExterno.dataLog.Header.ENTORNO = entorno;
                dataLogExterno.dataLog.Header.TXTTERMINAL = IpLocal;
                dataLogExterno.dataLog.Header.DISPOSITIVOMOVIL = movil;
                dataLogExterno.dataLog.Header.ACCION = accion;

                //Obtener organizacion interna y sucursal.
                List<string> Result = new List<string>();
                // The organization lookup has its own try, so a failure only blanks TIORGINT and
                // IDORGINTE instead of dropping the whole audit.
                try
                {
                    Result = ObtenerOrganizacionInterna(Legajo);
                    // ObtenerOrganizacionInterna returns null on failure and otherwise a two-item
                    // list of type then id. Any other shape is treated as unknown and written as
                    // empty strings.
                    if (Result != null && Result.Count == 2)
                    {
                        // A null tipo or id makes ToString throw, and the catch below then writes
                        // empty fields as well.
                        dataLogExterno.dataLog.Header.TIORGINT = Result[0].ToString();
                        dataLogExterno.dataLog.Header.IDORGINTE = Result[1].ToString();
                    }
                    else
                    {
                        dataLogExterno.dataLog.Header.TIORGINT = "";
                        dataLogExterno.dataLog.Header.IDORGINTE = "";
                    }
                }
                catch (Exception)
                {
                    dataLogExterno.dataLog.Header.TIORGINT = "";
                    dataLogExterno.dataLog.Header.IDORGINTE = "";
                }

                //Obtener roles del usuario.
               var resultRoles = new List<string>();
                try
                {
                    // Whatever ObtenerRoles returns is stored as it is, in both branches: a filled
                    // list, an empty list, or null when the role lookup failed.
                    resultRoles = ObtenerRoles(Legajo);
                    if (resultRoles != null && resultRoles.Count > 0)
                    {
                        dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                    }
                    else
                    {
                        dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                    }
                }
                catch (Exception)
                {
                    dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                }
                //Grabar DataBody remoto
                LogDataCuenta DataBody = new LogDataCuenta();
                DataBody.IDCLIENTE = IdPersona;
                DataBody.NROPRODUCTO = NroProducto;
                DataBody.TIPOCUENTA = TipoCuenta;
                // SERVICIO gets the environment URL only when the configuration constructor was
                // used.
                if (configuracion != null) { DataBody.SERVICIO = configuracion.URL; }
                dataLogExterno.dataLog.Data = DataBody;
                // Armar el body en la variable de negocio
                dataLogExterno.Producto = new LogDataCuenta();
                dataLogExterno.Producto.IDCLIENTE = DataBody.IDCLIENTE;
                dataLogExterno.Producto.NROPRODUCTO = DataBody.NROPRODUCTO;
                dataLogExterno.Producto.SERVICIO = DataBody.SERVICIO;
                dataLogExterno.Producto.TIPOCUENTA = DataBody.TIPOCUENTA;
                // Printing is the last step and runs only if everything above finished; the empty
                // catch below drops any exception, so a failed audit is silent.
                dataLogExterno.ImprimirAuditoria(TipoAuditoria.Producto);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Records a person-search audit entry. Unlike CuentaLog, the terminal comes from the local
        /// machine IP through Misc.ObtenerIPLocal, and the other header values come from
        /// data.HEADER.
        /// </summary>
        public void ConsultaPersona(LogDataBusquedaPersonas data)
        {
            try
            {
                dataLogExterno.dataLog.Header.ENTORNO = data.HEADER.ENTORNO;
                dataLogExterno.dataLog.Header.CODLEGAJO = data.HEADER.CODLEGAJO;
                dataLogExterno.dataLog.Header.TXTTERMINAL = Misc.ObtenerIPLocal();
                dataLogExterno.dataLog.Header.DISPOSITIVOMOVIL = data.HEADER.DISPOSITIVOMOVIL;
                dataLogExterno.dataLog.Header.GUIDUSUARIO = data.HEADER.GUIDUSUARIO;
                dataLogExterno.dataLog.Header.ACCION = data.HEADER.ACCION;

                //Obtener organizacion interna y sucursal.
                List<string> Result = new List<string>();
                try
                {
                    // Same fallback as in CuentaLog: a null result, a list without exactly two
                    // items, or an exception leaves both organization fields empty.
                    Result = ObtenerOrganizacionInterna(data.HEADER.CODLEGAJO);
                    if (Result != null && Result.Count == 2)
                    {
                        dataLogExterno.dataLog.Header.TIORGINT = Result[0].ToString();
                        dataLogExterno.dataLog.Header.IDORGINTE = Result[1].ToString();
                    }
                    else
                    {
                        dataLogExterno.dataLog.Header.TIORGINT = "";
                        dataLogExterno.dataLog.Header.IDORGINTE = "";
                    }
                }
                catch (Exception)
                {
                    dataLogExterno.dataLog.Header.TIORGINT = "";
                    dataLogExterno.dataLog.Header.IDORGINTE = "";
                }

                //Obtener roles del usuario.
                var resultRoles = new List<string>();
                try
                {
                    resultRoles = ObtenerRoles(data.HEADER.CODLEGAJO);
                    if (resultRoles != null && resultRoles.Count > 0)
                    {
                        dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                    }
                    else
                    {
                        dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                    }
                }
                catch (Exception)
                {
                    dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                }
                
                
                // The whole PERSONAS object becomes the record data, while Body gets a trimmed
                // copy holding only ID and QUERY.
                dataLogExterno.dataLog.Data = data.PERSONAS;
                // Armar el body en la variable de negocio
                BusquedaPersonas bodyPersonas = new BusquedaPersonas();
                // A null data.PERSONAS throws here, and the outer catch then skips the print.
                bodyPersonas.ID = data.PERSONAS.ID;
                bodyPersonas.QUERY = data.PERSONAS.QUERY;
                dataLogExterno.Body = new BusquedaPersonas();
                dataLogExterno.Body = bodyPersonas;
                dataLogExterno.ImprimirAuditoria(TipoAuditoria.Busqueda);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Records a lookup of one person and picks the audit type from data.TIPOPERSONA. Header
        /// handling matches the search overload, again taking the terminal from the local IP.
        /// </summary>
        public void ConsultaPersona(LogDataConsultaPersona data)
        {
            try
            {
                dataLogExterno.dataLog.Header.ACCION = data.HEADER.ACCION;
                dataLogExterno.dataLog.Header.ENTORNO = data.HEADER.ENTORNO;
                dataLogExterno.dataLog.Header.CODLEGAJO = data.HEADER.CODLEGAJO;
                dataLogExterno.dataLog.Header.TXTTERMINAL = Misc.ObtenerIPLocal();
                dataLogExterno.dataLog.Header.DISPOSITIVOMOVIL = data.HEADER.DISPOSITIVOMOVIL;
                dataLogExterno.dataLog.Header.GUIDUSUARIO = data.HEADER.GUIDUSUARIO;

                //Obtener organizacion interna y sucursal.
                List<string> Result = new List<string>();
                try
                {
                    Result = ObtenerOrganizacionInterna(data.HEADER.CODLEGAJO);
                    if (Result !=null && Result.Count == 2)
                    {
                        dataLogExterno.dataLog.Header.TIORGINT = Result[0].ToString();
                        dataLogExterno.dataLog.Header.IDORGINTE = Result[1].ToString();
                    }
                    else
                    {
                        dataLogExterno.dataLog.Header.TIORGINT = "";
                        dataLogExterno.dataLog.Header.IDORGINTE ="";
                    }
                }
                catch (Exception)
                {
                    dataLogExterno.dataLog.Header.TIORGINT = "";
                    dataLogExterno.dataLog.Header.IDORGINTE = "";
                }
               
                //Obtener roles del usuario.
                var resultRoles = new List<string>();
                try
                {
                    resultRoles = ObtenerRoles(data.HEADER.CODLEGAJO);
                    if (resultRoles != null && resultRoles.Count > 0)
                    {
                        dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                    }
                    else
                    {
                        dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                    }
                }
                catch (Exception)
                {
                    dataLogExterno.dataLog.Header.PERMISOSDEVISUALIZACION = resultRoles;
                }
                // The comparison is exact and case-sensitive. Only "FISICA" selects the
                // natural-person branch; any other value, including null or "fisica", is handled
                // as a legal entity.
                if (data.TIPOPERSONA == "FISICA")
                {
                    // Armar el body en la variable de negocio
                    dataLogExterno.PersonaFisica = new Core.Domain.Logueo.Auditoria.PersonaFisica();
                    // Each field is copied from data.PERSONA cast to the wrapper PersonaFisica
                    // type. If PERSONA is of another type, the cast throws and the outer catch
                    // swallows it, so no audit is printed.
                    dataLogExterno.PersonaFisica.APELLIDONOMBRE = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).APELLIDONOMBRE;
                    dataLogExterno.PersonaFisica.CODIGOEMPLEADOBANCO = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).CODIGOEMPLEADOBANCO;
                    dataLogExterno.PersonaFisica.ESFAMOSO = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).ESFAMOSO;
                    dataLogExterno.PersonaFisica.FATCA = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).FATCA;
                    dataLogExterno.PersonaFisica.FECHAULTIMOCONTACTO = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).FECHAULTIMOCONTACTO;
                    dataLogExterno.PersonaFisica.GUID = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).GUID;
                    dataLogExterno.PersonaFisica.HOSTID = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).HOSTID;
                    dataLogExterno.PersonaFisica.NIVELBANCAPRIVADA = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).NIVELBANCAPRIVADA;
                    dataLogExterno.PersonaFisica.NROCUITCUIL = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).NROCUITCUIL;
                    dataLogExterno.PersonaFisica.NRODOC = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).NRODOC;
                    dataLogExterno.PersonaFisica.PEP = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).PEP;
                    dataLogExterno.PersonaFisica.PROVEEDOR = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).PROVEEDOR;
                    dataLogExterno.PersonaFisica.TIPOCUITCUIL = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).TIPOCUITCUIL;
                    dataLogExterno.PersonaFisica.TIPODOC = ((Wrapper.Entidades.Auditoria.PersonaFisica)data.PERSONA).TIPODOC;
                    dataLogExterno.ImprimirAuditoria(TipoAuditoria.Fisica);
                }
                else
                {
                    // Armar el body en la variable de negocio
                    dataLogExterno.PersonaJuridica = new Core.Domain.Logueo.Auditoria.PersonaJuridica();
                    // A legal entity carries only these six fields. The same cast rule applies,
                    // with PersonaJuridica as the expected type.
                    dataLogExterno.PersonaJuridica.FATCA = ((Wrapper.Entidades.Auditoria.PersonaJuridica)data.PERSONA).FATCA;
                    dataLogExterno.PersonaJuridica.GUID = ((Wrapper.Entidades.Auditoria.PersonaJuridica)data.PERSONA).GUID;
                    dataLogExterno.PersonaJuridica.HOSTID = ((Wrapper.Entidades.Auditoria.PersonaJuridica)data.PERSONA).HOSTID;
                    dataLogExterno.PersonaJuridica.NIVELBANCAPRIVADA = ((Wrapper.Entidades.Auditoria.PersonaJuridica)data.PERSONA).NIVELBANCAPRIVADA;
                    dataLogExterno.PersonaJuridica.NROCUITCUIL = ((Wrapper.Entidades.Auditoria.PersonaJuridica)data.PERSONA).NROCUITCUIL;
                    dataLogExterno.PersonaJuridica.RAZONSOCIAL = ((Wrapper.Entidades.Auditoria.PersonaJuridica)data.PERSONA).RAZONSOCIAL;
                    dataLogExterno.ImprimirAuditoria(TipoAuditoria.Juridica);
                }
            }
            catch(Exception)
            {
                
            }
        }
        #endregion Consultas

        #region Metodos privados

        /// <summary>
        /// Builds an empty bus request header and lets ObtenerSucursalCentrodeCostos fill its
        /// internal-organization part for the given legajo. It then returns the list [tipo, id].
        /// </summary>
        private List<string> ObtenerOrganizacionInterna(string legajo)
        {
            List<string> result = new List<string>();
            try
            {
                //Obtiene la oficina la cual el usuario pertece.
                UsuarioNegocio<QueryExpression, EntityCollection> _usuarioNegocio = new UsuarioNegocio<QueryExpression, EntityCollection>();
                EncabezadoBusRequest request = new EncabezadoBusRequest();
                request.Origen = new QUATEVOHeaderOrigen();
                request.Origen.OrganizacionInterna = new QUATEVOHeaderOrigenOrganizacionInterna();
                _usuarioNegocio.ObtenerSucursalCentrodeCostos(legajo, request);
                // Both values are added even when null, so on success the list always has exactly
                // two entries and the Count check below passes.
                result.Add(request.Origen.OrganizacionInterna.tipo);
                result.Add(request.Origen.OrganizacionInterna.id);
                if (result != null && result.Count == 2)
                {
                    return result;
                }
            }
            catch (Exception)
            {

                // Any failure, including one inside the helper, is returned as null rather than
                // rethrown; callers treat null the same as an unusable result.
                return null;
            }
            return result;
        }
        /// <summary>
        /// Lets EntidadPersonaNegocio append the user's roles to the list passed in. Returns that
        /// list, which may be empty, or null if the lookup threw.
        /// </summary>
        private List<string> ObtenerRoles(string legajo)
        {
            List<string> result = new List<string>();
            //Obtener roles del usuario.
            try
            {
                EntidadPersonaNegocio<QueryExpression, EntityCollection> _personaNegocio = new EntidadPersonaNegocio<QueryExpression, EntityCollection>();
                _personaNegocio.ObtenerRolesDelUsuario(legajo, result);
                if (result != null && result.Count > 0)
                {
                    return result;
                }
            }
            catch (Exception)
            {

                return null;
            }
            return result;
        }

        #endregion Metodos privados
    }
}
