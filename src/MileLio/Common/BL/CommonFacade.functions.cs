/*
 * Exposes security, attendance (entry/exit), configuration-parameter, invoice-printing and
 * receipt-lookup operations on the facade, mostly by building a SeguridadCommonMgr or
 * ConfiguracionCommonMgr with the caller user, company and branch and forwarding to it. Some
 * methods always open their own context in a using block and dispose it on return. Methods taking
 * an optional QueryHelper instead get their context from GetContext(qHelper) and pass it back to
 * DisposeIfNeeded in finally, so callers can share one context across several calls. Except in
 * GetRecibosPendientesFromCliente, failures are routed through BLExceptionHandler.HandleException
 * and its result is thrown. PrintFactura runs inside an explicit database transaction, and
 * GetRecibosPendientesFromCliente merges local and server receipts after checking that their
 * pending amounts agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.EntityClient;
using MileLio.Entities;
using System.Transactions;
using System.Xml.Schema;
using System.Xml.Serialization;
using MileLio.Common.BL.Utils;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        /// <summary>
        /// Retorna una lista de Pair[Permiso, tiene]
        /// </summary>
        /// <param name="nombresPermisos"></param>
        /// <param name="entidadFisica"></param>
        /// <param name="permisos"></param>
        /// <returns></returns>
        public List<KeyValuePair<string, bool>> UsuarioTienePermisos(List<string> nombresPermisos, ISTEntity entidadFisica, List<PermisoFuncionUsuario> permisos)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The context exists only for this call; the caller's permisos list is
                    // forwarded unchanged with the two fixed true flags.
                    return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).UsuarioTienePermisos(nombresPermisos, entidadFisica, true, true, permisos);
                }
            }
            catch (Exception ex)
            {
                // HandleException returns the exception to throw, so callers receive the handled
                // exception rather than the raw one.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<PermisoFuncionUsuario> GetAllPermisosUsuario()
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetAllPermisosUsuario();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<Entities.UsuarioSelectionData> GetUsuariosByFilters(EntityID<Usuario> id, string nombreUsuarioOrNroEmpleadoOrCodigoBarras, string nombre, string apellido, bool soloHabilitados, QueryHelper qHelper = null)
        {
            // GetContext runs before the try, so a failure here is neither handled by
            // HandleException nor followed by DisposeIfNeeded.
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetUsuariosByFilters(id, nombreUsuarioOrNroEmpleadoOrCodigoBarras, nombre, apellido, soloHabilitados);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on both success and failure; with a QueryHelper the context may belong to
                // the caller, which is why disposal is delegated rather than done with using.
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        public bool UsuarioTieneRol(EntityID<Usuario> usuario, EntityID<Rol> rol, ISTEntity entidad, QueryHelper qHelper = null)
        {
            // Wraps the single role in a one-element list, so the answer is exactly the any-of
            // check for that role.
            return UsuarioTieneAlgunoDeLosRoles(usuario, new List<EntityID<Rol>> { rol }, entidad, qHelper);
        }

        public bool UsuarioTieneAlgunoDeLosRoles(EntityID<Usuario> usuario, List<EntityID<Rol>> roles, ISTEntity entidad, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // Loads every EmptyPermisoSeguridadSet row of the given user into memory; the
                // check uses this user's rows even though the manager is built with CallerUser.
                var permisos = ctx.EmptyPermisoSeguridadSet.Where(x => x.IDUsuario == usuario.ID).ToList();
                return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).UsuarioTieneAlgunoDeLosRoles(roles, entidad, permisos);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        public List<EntradaSalida> GetEntradasSalidas(EntityID<Sucursal> sucursal, EntityID<Usuario> usuario, DateTime? fechaDesde, DateTime? fechaHasta)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Passes both date bounds as given, and false as the last flag.
                    return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetEntradasSalidas(sucursal, usuario, fechaDesde, fechaHasta, false);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<EntradaSalida> GetEntradasSalidasActivas(EntityID<Sucursal> sucursal, EntityID<Usuario> usuario)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Differs from GetEntradasSalidas only by passing no date bounds and true as
                    // the last flag.
                    return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetEntradasSalidas(sucursal, usuario, null, null, true);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveEntradaSalida(EntradaSalida registro)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Attaches the record's tracked changes to a fresh context before saving.
                    ctx.ApplyChanges(registro);
                    ctx.SaveChanges();
                    // Called only after SaveChanges succeeds; if saving throws, the record keeps
                    // its pending change state and can be saved again.
                    registro.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Obtiene el puesto actual del empleado.
        /// Si no tiene retorna null.
        /// </summary>
        /// <param name="idUsuario"></param>
        /// <returns></returns>
        public TipoEmpleado GetPuestoActualEmpleado(EntityID<Usuario> idUsuario, EntityID<Sucursal> idSucursal = null, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // Falls back to the facade's current branch when no branch is given.
                if (idSucursal == null) { idSucursal = this.Sucursal.GetEntityID(); }
                // Reached only when neither the argument nor the facade supplies a branch; the
                // exception then goes through HandleException like any other failure.
                if (idSucursal == null) { throw new ArgumentNullException("idSucursal"); }
                // The position is resolved as of the current local time, so the result can change
                // between calls.
                return new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetPuestoEmpleado(idUsuario, idSucursal, DateTime.Now);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        ///  Recupera el valor de un parámetro de una entidad física en base a un código de parámetro.
        ///  Se ignoran parámetros referentes a codEntidad.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="codParametro"></param>
        /// <param name="recursivo"></param>
        /// <returns></returns>
        public ParametroInst GetValorParametro(ISTEntity entity, string codParametro, bool recursivo = true, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                // Uses the QueryHelper-provided or new context, unlike the two overloads below,
                // which build the manager with a null context.
                return new ConfiguracionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetValorParametro(entity, codParametro, recursivo);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        ///  Recupera el valor de un parámetro de una entidad física.
        ///  Se ignoran parámetros referentes a codEntidad.
        /// </summary>
        /// <param name="param"></param>
        /// <param name="entity"></param>
        /// <param name="recursivo"></param>
        /// <returns></returns>
        public ParametroInst GetValorParametro(Parametro param, ISTEntity entity, bool recursivo)
        {
            try
            {
                // The manager is created with no context; the Parametro instance is passed in
                // directly instead of a code.
                return new ConfiguracionCommonMgr(null, this.CallerUser, this.Empresa, this.Sucursal).GetValorParametro(param, entity, recursivo);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Recupera el valor de un parámetro de una entidad física en base a un código de parámetro.
        /// Se ignoran parámetros referentes a codEntidad.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="codParametro"></param>
        /// <param name="recursivo">indica si se debe buscar parámetros para categorías con respecto a las categorías superiores</param>
        /// <param name="parametros">Carga los parámetros sobre este conjunto.</param>
        /// <returns></returns>
        public ParametroInst GetValorParametro(ISTEntity e, string codParametro, bool recursivo, List<Parametro> parametros)
        {
            try
            {
                // Also built with a null context; the caller-supplied parametros list is handed to
                // the manager along with the code.
                return new ConfiguracionCommonMgr(null, this.CallerUser, this.Empresa, this.Sucursal).GetValorParametro(e, codParametro, recursivo, parametros);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// qHelper comes first because a params array must be the last parameter; it may still be
        /// null to get a self-managed context.
        /// </summary>
        public List<Parametro> GetParametros(QueryHelper qHelper, params string[] paramCodes)
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return new ConfiguracionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetParametros(paramCodes);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        public FacturaSelectionData PrintFactura(long idFactura, EntityID<POS> idPos, bool ShowVencimientosEnFacturas, List<PagoFacturaSelectionData> vencimientosPendientes, bool callIShopping, bool realPrint = true)
        {
            try
            {
                FacturaSelectionData rta = null;

                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The connection is opened explicitly so that BeginTransaction can be called
                    // on it; it is only opened if it is not already open.
                    if (ctx.Connection.State != ConnectionState.Open)
                    {
                        ctx.Connection.Open();
                    }

                    LogHelper.LogFacturacionMessage("Conectando a la base de datos para obtener la factura a Imprimir");

                    // Everything PrintFacturaPrivate does on ctx runs inside this transaction.
                    using (DbTransaction trx = ctx.Connection.BeginTransaction())
                    {
                        try
                        {
                            rta = PrintFacturaPrivate(ctx, idFactura, idPos, ShowVencimientosEnFacturas, vencimientosPendientes, callIShopping, realPrint);
                            // Commit happens only after PrintFacturaPrivate returns without
                            // throwing.
                            trx.Commit();
                        }
                        catch (BusinessException ex)
                        {
                            // A communication error with AFIP still commits the work done so far
                            // before rethrowing; any other BusinessException, or any non-business
                            // exception, leaves the transaction uncommitted, so disposing it rolls
                            // it back.
                            if (ex.ExceptionType == ExceptionType.IMPOSIBLE_FACTURAR_POR_ERROR_DE_COMUNICACION_CONLA_AFIP)
                            {
                                trx.Commit();
                            }
                            // Rethrowing with throw keeps the original stack; the outer catch then
                            // passes it to HandleException.
                            throw;
                        }
                    }
                    // rta is only assigned inside the transaction block, so reaching here means
                    // printing and commit both succeeded.
                    return rta;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// No HandleException wrapping here: failures surface as BusinessException with a type
        /// telling where the load failed.
        /// </summary>
        public  List<ReciboSelectionData> GetRecibosPendientesFromCliente(EntityID<Cliente> IDCliente, TipoConexion tipoConexion, bool SoloPendientes, EntityID<Moneda> IdMoneda = null)
        {
            
            List<ReciboSelectionData> estaSucursal = new List<ReciboSelectionData>();
            List<ReciboSelectionData> recibosPendif = new List<ReciboSelectionData>();
            

            if (tipoConexion == TipoConexion.Servidor)
            {
                // The local query and the balance check below run only when this database is a
                // branch database; otherwise only the server list is used.
                var bdSucursal = EsSucursalDB();
                if (bdSucursal)
                {
                    try
                    {
                        LogHelper.LogFacturacionMessage("Comienza la carga de los vencimiento de recibos desde Conexión local");
                        // Without a tipoConexion argument this query reads from the local
                        // connection.
                        estaSucursal = GetRecibosByFilter(reciboID: null, idCliente: IDCliente, idMoneda: IdMoneda, soloConImportesPendientes: SoloPendientes);
                        LogHelper.LogFacturacionMessage("Vencimientos Cargados desde: Conexión local");
                    }
                    catch (Exception ex)
                    {
                        // A local failure is reported with type
                        // IMPOSIBLE_FACTURAR_POR_SALDO_INEXISTENTE and the original message
                        // appended.
                        throw new BusinessException("Error al obtener los recibos desde Conexión Local" + System.Environment.NewLine + StringUtils.FormatString("{0}", ex.Message), ExceptionType.IMPOSIBLE_FACTURAR_POR_SALDO_INEXISTENTE);
                    }
                }

                try
                {
                    LogHelper.LogFacturacionMessage("Comienza la carga de los vencimiento de recibos desde el Servidor");
                    // Loads the client's receipts from the server with the same filters as the
                    // local query.
                    recibosPendif = GetRecibosByFilter(reciboID: null, idCliente: IDCliente, idMoneda: IdMoneda, soloConImportesPendientes: SoloPendientes, tipoConexion: TipoConexion.Servidor);
                    LogHelper.LogFacturacionMessage("Vencimientos Cargados desde: Servidor");
                }
                catch (Exception ex)
                {
                    throw new BusinessException("Error al obtener los recibos desde el servidor" + System.Environment.NewLine + StringUtils.FormatString("{0}", ex.Message), ExceptionType.IMPOSIBLE_FACTURAR_POR_ERROR_DE_COMUNICACION_CON_SERVIDOR);
                }

                if (bdSucursal)
                {
                    LogHelper.LogFacturacionMessage(StringUtils.FormatString("CONTROL DE SALDOS:Comienza la carga de los  recibos desde el Servidor. Es SucursalDB: {0}", bdSucursal));
                    // Re-reads from the server only the receipts found locally, keeps those of the
                    // current branch, and indexes them by ID. This call is outside the try blocks,
                    // so its errors propagate unwrapped. A duplicate ID would make ToDictionary
                    // throw.
                    var RecibosRemote = GetRecibosByFilter(estaSucursal.Select(x => x.ID).ToList(), tipoConexion: TipoConexion.Servidor).Where(x => x.IDSucursal == this.Sucursal.ID).ToDictionary(x => x.ID);
                    LogHelper.LogFacturacionMessage(StringUtils.FormatString("CONTROL DE SALDOS: Recibos Cargados desde: Servidor. Es SucursalDB: {0}", bdSucursal));

                    foreach (ReciboSelectionData rsd in estaSucursal)
                    {
                        ReciboSelectionData rsr = null;
                        // Receipts missing on the server are skipped. If a receipt is present on
                        // both sides with different amounts, for example local 100 and server 80,
                        // processing stops with both values in the message.
                        if (RecibosRemote.TryGetValue(rsd.ID, out rsr) && rsd.MontoPendienteAsignar != rsr.MontoPendienteAsignar)
                        {
                            throw new BusinessException(StringUtils.FormatString("El importe Pendiente del recibo ID: {0} en la base local es {1} y en el servidor {2}\r\n. Sincronice y vuelva a comenzar el proceso.", rsd.ID, rsd.MontoPendienteAsignar, rsr.MontoPendienteAsignar), ExceptionType.IMPOSIBLE_FACTURAR_POR_DIFERENCTA_ENTRE_SALDOS);
                        }
                    }
                }
                // Keeps only server receipts whose ID is not already in the local list, so local
                // data wins for shared IDs. For example, local IDs {1,2} and server IDs {2,3} give
                // local 1 and 2 plus server 3.
                var resto = recibosPendif.Where(x => !estaSucursal.Select(y => y.ID).Contains(x.ID)).ToList();
                // Local receipts come first in the result, followed by the server-only ones.
                return estaSucursal.Union(resto).ToList();
            }
            else if (tipoConexion == TipoConexion.Local)
            {
                // In local mode only the local database is queried, with no server comparison.
                estaSucursal = GetRecibosByFilter(reciboID: null, idCliente: IDCliente, idMoneda: IdMoneda, soloConImportesPendientes: SoloPendientes);
            }
            else { throw new ErrorDeProgramacionException("Nunca debería llegar aca. La conexión solo es local o servidor"); }
            return estaSucursal;
        }

    }
}
