/*
 * ServerFacade is the server-side business entry point. A constructor first fixes the session: the
 * caller user, the chosen empresa and sucursal, the GrupoComercial and two flags. Every instance
 * method passes that state to a manager (ProductoMgr, StockMgr, ClienteMgr, GenericCommonMgr or
 * ConfiguracionCommonMgr) built on a fresh or helper-supplied MileLioEntities context. Write
 * operations follow one sequence: the manager or ApplyChanges changes the context, SaveChanges
 * persists it, and AcceptChanges resets the caller's tracked object. Every member catches any
 * exception and rethrows whatever BLExceptionHandler.HandleException returns, so callers only ever
 * see the handler's result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;

using MileLio.Common.BL;
using MileLio.Common.BL.Utils;

using MileLio.Entities;

namespace MileLio.Server.BL
{
    #region Server Facade



    public partial class ServerFacade : CommonFacade
    {
        /// <summary>
        /// Fixed value: every instance reports ServerFacade, whichever constructor built it.
        /// </summary>
        public override MileLio.Common.BL.FacadeType FacadeType
        {
            get
            {
                return MileLio.Common.BL.FacadeType.ServerFacade;
            }
        }

        /// <summary>
        /// Builds the session from raw ids on a new context, which is disposed before the
        /// constructor returns. Every lookup uses First, so an unknown user, empresa, sucursal or
        /// an empty GrupoComercial table throws and construction fails through the handler.
        /// </summary>
        public ServerFacade(long idUsuario, long? idEmpresa, long? idSucursal, string connectionString = null)
        {
            try
            {
                // ConnectionString is a static member of CommonFacade and is set before any
                // context is created here, so it affects every facade in the process, not only
                // this instance; the null default is assigned as well.
                CommonFacade.ConnectionString = connectionString;

                using (MileLioEntities ctx = CreateNewContext(null))
                {
                    // Eager-loads the employee and its areas in the same query, so they are
                    // populated after the context is disposed at the end of the using block.
                    CallerUser = ctx.EmptyUsuarioSet.Include(x => x.Empleado.Areas).First(x => x.IDUsuario == idUsuario);
                    // Hands the resolved user to the context before the remaining queries run on
                    // it.
                    ctx.CallerUser = CallerUser;
                    // All empresas are loaded into memory once; the list serves both the lookup of
                    // the chosen empresa and the EsMultiEmpresa count.
                    var empresas = ctx.EmptyEmpresaSet.ToList();

                    if (idEmpresa.HasValue)
                    {
                        Empresa = empresas.Where(x => x.IDEmpresa == idEmpresa.Value).First();
                        // Loads the chosen empresa's sucursales into this same context before the
                        // Sucursales count is taken below.
                        var sucursales = ctx.EmptySucursalSet.Where(x => x.IDEmpresa == idEmpresa).ToList();
                    }

                    if (idSucursal.HasValue)
                    {
                        // The sucursal is found by its id alone; it is not checked against the
                        // chosen empresa.
                        Sucursal = ctx.EmptySucursalSet.Where(x => x.IDSucursal == idSucursal).First();
                    }

                    // For example, two empresas in the table gives true, one gives false.
                    EsMultiEmpresa = (empresas.Count > 1);
                    // True when no empresa was chosen, or when the chosen one has two or more
                    // sucursales; an empresa with exactly one sucursal gives false.
                    ConsultarSaldosDeTodaLaEmpresa = Empresa == null || Empresa.Sucursales.Count > 1;
                    GrupoComercial = ctx.EmptyGrupoComercialSet.First();
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Adopts entities the caller has already loaded and reads only GrupoComercial from the
        /// supplied context, which this constructor never disposes. ConnectionString,
        /// ctx.CallerUser, EsMultiEmpresa and ConsultarSaldosDeTodaLaEmpresa are not assigned here.
        /// </summary>
        public ServerFacade(MileLioEntities ctx, Usuario usuario, Empresa empresa, Sucursal sucursal)
        {
            try
            {
                CallerUser = usuario;
                Empresa = empresa;
                Sucursal = sucursal;
                GrupoComercial = ctx.GrupoComercialSet.First();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Login constructor: validates the credentials, resolves the session the same way as the
        /// id-based constructor, runs the manager login check, and can optionally record the login.
        /// </summary>
        public ServerFacade(string usuario, string password, Empresa empresaParam, Sucursal sucursalParam, bool log = true, string connectionString = null)
        {
            try
            {
                CommonFacade.ConnectionString = connectionString;
                using (MileLioEntities ctx = CreateNewContext())
                {
                    LoginCommonMgr loginMgr = new LoginCommonMgr();
                    CallerUser = loginMgr.ValidateUser(usuario, password, ctx);
                    // A failed validation raises a BusinessException inside the try, so it too
                    // passes through HandleException before reaching the caller.
                    if (CallerUser == null)
                    {
                        throw new BusinessException(Messages.Facade_UsuarioInvalido);
                    }

                    ctx.CallerUser = CallerUser;

                    var empresas = ctx.EmptyEmpresaSet.ToList();
                    if (empresaParam != null)
                    {
                        // Only the ID of the passed empresa is used; Empresa ends up holding the
                        // instance loaded in this context, not the argument object.
                        Empresa = empresas.Where(x => x.IDEmpresa == empresaParam.ID).First();
                        var sucursales = ctx.EmptySucursalSet.Where(x => x.IDEmpresa == empresaParam.ID).ToList();
                    }

                    if (sucursalParam != null)
                    {
                        Sucursal = ctx.EmptySucursalSet.Where(x => x.IDSucursal == sucursalParam.ID).First();
                    }

                    EsMultiEmpresa = (empresas.Count > 1);
                    ConsultarSaldosDeTodaLaEmpresa = Empresa == null || Empresa.Sucursales.Count > 1;
                    GrupoComercial = ctx.EmptyGrupoComercialSet.First();

                    // Runs only after CallerUser, Sucursal and Empresa are resolved, because they
                    // are its inputs; a null Sucursal or Empresa is passed through as is.
                    loginMgr.CheckManagerLogin(CallerUser, Sucursal, Empresa, ctx);

                    // With log false, both the login log entry and the audit record are skipped.
                    if (log)
                    {
                        LogHelper.LogLogin(CallerUser.IDUsuario, CallerUser.NombreUsuario);

                        #region Registrar datos de loggueo del usuario en la auditoria

                        try
                        {
                            string serverName = ctx.GetSqlConnection().DataSource;
                            string DBName = ctx.GetSqlConnection().Database;
                            // The audit detail is the connection's data source and database joined
                            // by a colon, for example "HOST:DB".
                            AddAuiditLog(ctx, "LOGIN", CallerUser.NombreUsuario, serverName + ":" + DBName);
                            // Saving inside the inner try means a failure to write the audit entry
                            // cannot undo or fail a login that has already been validated.
                            ctx.SaveChanges();
                        }
                        catch (Exception)
                        {
                            // Si ocurre cualquier excepcion, la ignoramos, pues el error importante es en el login, no en la auditoria
                        }

                        #endregion
                    }
                }

            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Reads a sucursal property through a context created without a session. A missing or
        /// whitespace value means true. Otherwise bool.Parse accepts "true" or "false" in any
        /// letter case and throws FormatException for anything else, such as "1", which then goes
        /// through the handler.
        /// </summary>
        public static bool CanStartUpApp()
        {
            try
            {
                using (MileLioEntities ctx = CreateEmptyContext())
                {
                    string propertyValue = ctx.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_APP_MANAGER_HABILITADA", null, null, false);
                    if (StringUtils.IsNullOrWhiteSpace(propertyValue))
                    {
                        return true;
                    }
                    return bool.Parse(propertyValue);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same rules as CanStartUpApp, applied to a different property key.
        /// </summary>
        public static bool CanDownloadUpdate()
        {
            try
            {
                using (MileLioEntities ctx = CreateEmptyContext())
                {
                    string propertyValue = ctx.GetPropiedadSucursal("PROPIEDAD_SUCURSAL_CAN_UPDATE_MANAGER", null, null, false);
                    if (StringUtils.IsNullOrWhiteSpace(propertyValue))
                    {
                        return true;
                    }
                    return bool.Parse(propertyValue);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Delegates to GenericCommonMgr on a new context; the returned list is read before the
        /// context is disposed.
        /// </summary>
        public List<T> GetAllLogicDeletedObjects<T>() where T : class, ISTEntity
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    return new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetAllLogicDeletedObjects<T>();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// After the save, AcceptChanges resets the change tracking of the caller's object, so
        /// later edits to it are tracked from the recovered state.
        /// </summary>
        public void RecoverDeletedEntity(ISTEntity e)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).RecoverDeletedEntity(e);
                    ctx.SaveChanges();
                    (e as IObjectWithChangeTracker).AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Permanent removal through GenericCommonMgr; unlike RecoverDeletedEntity, the caller's
        /// object is not reset afterwards.
        /// </summary>
        public void RealDeleteEntity(ISTEntity obj)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).RealDeleteEntity(obj);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Static, so it needs no session. Count and First run as separate queries; an empty table
        /// raises a BusinessException of type ERROR, which is itself passed through the handler.
        /// </summary>
        public static GrupoComercial GetGrupoComercial()
        {
            try
            {
                using (MileLioEntities ctx = CreateEmptyContext())
                {
                    var grupoComercial = ctx.GrupoComercialSet.Select(e => e);
                    if (grupoComercial.Count() == 0)
                    {
                        throw new BusinessException("Error de Implementación: Se debe definir el Grupo Comercial", ExceptionType.ERROR);
                    }
                    return grupoComercial.First();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The context comes from qHelper, and the finally block passes the same helper and context
        /// to DisposeIfNeededStatic on every exit path, including a throw.
        /// </summary>
        public static GrupoComercial GetCompleteGrupoComercial(bool loadPOS, QueryHelper qHelper = null)
        {
            var ctx = GetContextStatic(qHelper);
            try
            {
                // The two branches differ only in the include path: loadPOS true also brings each
                // sucursal's POSs, while false stops at the sucursales. Both throw the same
                // BusinessException when no GrupoComercial exists.
                if (loadPOS)
                {
                    var grupoComercial = ctx.GrupoComercialSet.Include(x => x.Empresas[0].Sucursales[0].POSs).Select(e => e);
                    if (grupoComercial.Count() == 0)
                    {
                        throw new BusinessException("Error de Implementación: Se debe definir el Grupo Comercial", ExceptionType.ERROR);
                    }
                    return grupoComercial.First();
                }
                else
                {
                    var grupoComercial = ctx.GrupoComercialSet.Include(x => x.Empresas[0].Sucursales[0]).Select(e => e);
                    if (grupoComercial.Count() == 0)
                    {
                        throw new BusinessException("Error de Implementación: Se debe definir el Grupo Comercial", ExceptionType.ERROR);
                    }
                    return grupoComercial.First();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeededStatic(qHelper, ctx);
            }
        }


        // Categorias Productos
        public List<CategoriaProducto> GetAllFstLevelCategorias(QueryHelper qHelper = null)
        {
            // Uses the instance GetContext/DisposeIfNeeded pair, unlike the static pair used by
            // the GrupoComercial and ValorCategoria queries.
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).GetAllFstLevelCategorias();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Takes only the id and scalar values, so no client object needs AcceptChanges afterwards;
        /// the manager applies the values inside the new context.
        /// </summary>
        public void UpdateCategoria(EntityID<CategoriaProducto> idCategoria, string Codigo, string Nombre, int CantidadDigitos, bool EsNumerico, bool PermiteRepetirCodigos)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).UpdateCategoria(idCategoria, Codigo, Nombre, CantidadDigitos, EsNumerico, PermiteRepetirCodigos);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveCategoria(CategoriaProducto cat)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).SaveNewCategoria(cat);
                    ctx.SaveChanges();
                    // Reached only after a successful save, so a failed save leaves cat with its
                    // pending changes.
                    cat.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // The entity itself is passed to the handler alongside the exception.
                throw BLExceptionHandler.HandleException(ex, cat);
            }
        }

        public void DeleteCategoria(EntityID<CategoriaProducto> categoriaID)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).DeleteCategoria(categoriaID);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Only an id is available here, so the handler receives the entity type name
                // instead of an instance.
                throw BLExceptionHandler.HandleException(ex, typeof(CategoriaProducto).Name);
            }
        }

        public void DeleteValorCategoria(EntityID<ValorCategoria> valorID)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).DeleteValorCategoria(valorID);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, typeof(ValorCategoria).Name);
            }
        }

        public ValorCategoria GetValoCategoriaByID(long valorCategoriaID)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // A missing id does not return null: it becomes an EntityNotFoundException
                    // carrying the type and the id, which is then passed through the handler.
                    ValorCategoria aux = ctx._ValorCategoriaSet.Where(x => x.IDValorCategoria == valorCategoriaID).FirstOrDefault();
                    if (aux == null)
                    {
                        throw new MileLio.Commons.Exceptions.EntityNotFoundException(typeof(ValorCategoria), valorCategoriaID);
                    }
                    return aux;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public ValorCategoria AddValorToCategoria(EntityID<CategoriaProducto> categoria, string codigoValor, string valorValor, EntityID<ValorCategoria> valorPadre, string ColorRGB)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The new valor is returned only after SaveChanges succeeds; a failed save
                    // throws instead of returning an unsaved object.
                    ValorCategoria newValorCat = new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).AddValorToCategoria(categoria, codigoValor, valorValor, valorPadre, ColorRGB);
                    ctx.SaveChanges();
                    return newValorCat;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void UpdateValorCategoria(EntityID<ValorCategoria> idValorCategoria, string codigo, string valor, string ColorRGB, bool borrado)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    new ProductoMgr(ctx, CallerUser, Empresa, Sucursal).UpdateValorCategoria(idValorCategoria, codigo, valor, ColorRGB, borrado);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<ValorCategoria> GetValoresCategoria(List<long> idsValoresCategorias, QueryHelper qHelper = null)
        {
            var ctx = GetContextStatic(qHelper);
            try
            {
                // The id list becomes a Contains filter in the query; an empty list gives an empty
                // result, and ids that match nothing are simply absent from it.
                return ctx.EmptyValorCategoriaSet.Where(x => idsValoresCategorias.Contains(x.IDValorCategoria)).ToList();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeededStatic(qHelper, ctx);
            }
        }

        // Monedas
        public void SaveMoneda(Moneda moneda)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The code is normalized before ApplyChanges and written back onto the
                    // caller's object, so the normalized value is what is stored and what the
                    // caller sees afterwards.
                    moneda.Codigo = StringUtils.QuitSpaces_Dots_Dash(moneda.Codigo);
                    // The save sequence is ApplyChanges to push the object's tracked state into
                    // the new context, SaveChanges to persist it, then AcceptChanges to reset
                    // tracking on the client object; the same sequence is used for the other
                    // simple entity saves below.
                    ctx.ApplyChanges(moneda);
                    ctx.SaveChanges();
                    moneda.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, moneda);
            }
        }

        // Canales de Venta
        public void SaveCanalVenta(CanalVenta canalVenta)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Same apply, save and accept sequence as SaveMoneda, without any
                    // normalization of fields.
                    ctx.ApplyChanges(canalVenta);
                    ctx.SaveChanges();
                    canalVenta.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, canalVenta);
            }
        }


        // Cuentas Contables
        public void SaveCuentaContable(CuentaContable cuenta)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Same apply, save and accept sequence; a failure hands cuenta to the handler.
                    ctx.ApplyChanges(cuenta);
                    ctx.SaveChanges();
                    cuenta.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, cuenta);
            }
        }

        public List<CuentaContableSelectionData> GetCuentasContablesByFilter(string codigo)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Filtering by codigo happens in ConfiguracionCommonMgr; the list is
                    // materialized before the context is disposed.
                    return new ConfiguracionCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetCuentasContablesByFilter(codigo);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        // Zonas
        public void SaveZona(Zona e)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Same apply, save and accept sequence, for a Zona.
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        // Tarjetas de Fidelizacion
        public void SaveTarjetaFidelizacion(TarjetaFidelizacion e)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Same apply, save and accept sequence, for a TarjetaFidelizacion.
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public Tuple<List<FidelizacionClienteSelectionData>, decimal> GetFidelizacionesClientes(EntityID<TarjetaFidelizacion> idTarjetaFidelizacion, EntityID<ClienteRetail> idClienteRetail, decimal? puntosDesde, decimal? puntosHasta)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The null-capable point limits and both ids are passed unchanged to
                    // ClienteMgr, which builds the list and the decimal returned in the tuple.
                    return new ClienteMgr(ctx, CallerUser, Empresa, Sucursal).GetFidelizacionesClientes(idTarjetaFidelizacion, idClienteRetail, puntosDesde, puntosHasta);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        // Tipo de Movimiento de Stock
        public void SaveTipoMovimientoStock(TipoMovimientoStock e)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // StockMgr applies the tipo to the context instead of ApplyChanges being
                    // called here; the accept step still runs only after a successful save.
                    new StockMgr(ctx, CallerUser, Empresa, Sucursal).SaveTipoMovimientoStock(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }
        public void DeleteTipoMovimientoStock(TipoMovimientoStock tipo)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // The caller's object is not reset after deletion, and a failure is reported
                    // without passing the entity to the handler.
                    new StockMgr(ctx, CallerUser, Empresa, Sucursal).DeleteTipoMovimientoStock(tipo);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        public TipoMovimientoStock GetTipoMovimientoResolucionDeHold()
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    // Read-only lookup through StockMgr; nothing is saved, and the returned object
                    // comes from a context that is disposed on return.
                    return new StockMgr(ctx, CallerUser, Empresa, Sucursal).GetTipoMovimientoResolucionDeHold();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
    }

    #endregion

}
