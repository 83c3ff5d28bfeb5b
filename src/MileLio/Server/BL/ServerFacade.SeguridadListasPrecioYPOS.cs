/*
 * Server-side entry points for stock orders, sizes, roles and permissions, users, companies,
 * exchange rates, vouchers, price lists, barcode settings, POS setup and financial promotions.
 * Most writes open a fresh context with CreateNewContext. They either hand the work to a manager
 * built from the context and the facade's CallerUser, Empresa and Sucursal, or apply the caller's
 * self-tracked entity with ApplyChanges. Then they call SaveChanges once and finally AcceptChanges
 * on the passed entity. Most reads take their context from GetContext(qHelper) and release it
 * through DisposeIfNeeded in a finally block. Errors in methods with a try block are passed to
 * BLExceptionHandler.HandleException, and whatever it returns is thrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {
        /// <summary>
        /// Everything the manager stages goes into the one context, and the single SaveChanges here
        /// runs only after SavePedidos returns. If the manager throws, the context is disposed
        /// before this SaveChanges runs.
        /// </summary>
        public void SavePedidos(List<PedidoSelectionData> pedidos)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    StockMgr rule = new StockMgr(ctx, CallerUser, Empresa, Sucursal);
                    rule.SavePedidos(pedidos);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {

                // HandleException builds the exception to throw, and the throw statement raises
                // it, so callers see the handler's result rather than ex itself.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void AceptarPedidos(List<EntityID<Pedido>> idsPedidos)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var ids = idsPedidos.Select(x => x.ID).ToList();
                    // The list is discarded. ToList only forces the query to run, which loads the
                    // matching pedidos into ctx before the manager works on them. For IDs 5 and 9,
                    // ids is [5, 9] and the filter becomes an IN over those two values.
                    ctx.EmptyPedidoSet.Where(x => ids.Contains(x.IDDocumento)).ToList();
                    // This manager takes its user, company and branch from ctx, while most other
                    // methods here pass the facade's own properties.
                    StockMgr rule = new StockMgr(ctx, ctx.CallerUser, ctx.Empresa, ctx.Sucursal);
                    rule.AceptarPedidos(idsPedidos);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<PedidoSelectionData> CreatePedidosFromReposicionLocales(EntityID<Sucursal> idSucursalOrigen, List<Tuple<long, long, double>> items)
        {
            try
            {
                // CreateEmptyContext is used and SaveChanges is never called, so this only builds
                // PedidoSelectionData from the tuples. The result has the same type that
                // SavePedidos accepts.
                using (var ctx = CreateEmptyContext())
                {
                    StockMgr rule = new StockMgr(ctx, CallerUser, Empresa, Sucursal);
                    return rule.CreatePedidosFromReposicionLocales(idSucursalOrigen, items);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<PedidoSelectionData> CreatePedidosFromRotacionStock(List<Tuple<EntityID<SKUEmpresa>, EntityID<Sucursal>, EntityID<Sucursal>, double>> items)
        {
            try
            {
                // Like the method above, this builds the selection data in an empty context and
                // persists nothing.
                using (var ctx = CreateEmptyContext())
                {
                    StockMgr rule = new StockMgr(ctx, CallerUser, Empresa, Sucursal);
                    return rule.CreatePedidosFromRotacionStock(items);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveTalle(Talle e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Size changes go through ProductoMgr rather than a plain ApplyChanges, so any
                    // rules the manager applies run before the save.
                    ProductoMgr rule = new ProductoMgr(ctx, CallerUser, Empresa, Sucursal);
                    rule.SaveTalle(e);
                    ctx.SaveChanges();
                    // AcceptChanges comes only after a successful SaveChanges, which resets the
                    // caller's tracking state to match what was stored. If the save throws, the
                    // entity keeps its pending changes and can be sent again.
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {

                // The entity is passed to the handler as well as the exception.
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void DeleteTalle(Talle e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ProductoMgr rule = new ProductoMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The deletion is staged by the manager and only committed by the SaveChanges
                    // that follows.
                    rule.DeleteTalle(e);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void SaveRol(Rol e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Roles skip any manager, and the self-tracked state of e decides what
                    // ApplyChanges inserts, updates or deletes.
                    ctx.ApplyChanges<Rol>(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public List<FuncionAgrupador> GetAllFuncionAgrupadorRoot(QueryHelper qHelper = null)
        {
            // GetContext is called outside the try. An exception there is not routed through
            // HandleException, and the finally block never runs.
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                SeguridadMgr rule = new SeguridadMgr(ctx, CallerUser, Empresa, Sucursal);
                return rule.GetAllFuncionAgrupadorRoot();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // The same qHelper given to GetContext decides, through DisposeIfNeeded, what
                // happens to the context on both success and failure.
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Static: no context is opened, and the permission list and entity are passed straight to
        /// SeguridadMgr.
        /// </summary>
        public static List<Funcion> GetFunciones(List<PermisoSeguridad> permisos, ISTEntity e)
        {
            try
            {
                return SeguridadMgr.GetFunciones(permisos, e);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Unlike GetFunciones, neither this nor GetPermisosEntidad wraps errors, so exceptions
        /// from SeguridadMgr reach the caller unchanged.
        /// </summary>
        public static List<PermisoSeguridad> GetPermisosHeredadosEntidad(ISTEntity e, List<PermisoSeguridad> permisos)
        {
            return SeguridadMgr.GetPermisosHeredadosEntidad(e, permisos);
        }

        public static List<PermisoSeguridad> GetPermisosEntidad(ISTEntity e, List<PermisoSeguridad> permisos)
        {
            return SeguridadMgr.GetPermisosEntidad(e, permisos);
        }

        public void SavePermisosSeguridad(List<long> idsPermisosSeguridadtoDelete, List<PermisoSeguridad> toAdd)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    SeguridadMgr rule = new SeguridadMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Deletions by ID and new permissions are staged together and committed in the
                    // one SaveChanges below.
                    rule.SavePermisosSeguridad(idsPermisosSeguridadtoDelete, toAdd);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveUsuario(Usuario e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Users, like roles, are saved by applying the caller's tracked changes
                    // directly.
                    ctx.ApplyChanges<Usuario>(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void SaveEmpresa(Empresa e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // The company is applied first. A missing accounting configuration is then
                    // created and applied as its own entity, since e's graph was already applied
                    // without it.
                    ctx.ApplyChanges(e);
                    if (e.ConfiguracionContable == null)
                    {
                        // Example: a company saved with ConfiguracionContable null leaves here
                        // with a new ConfiguracionContableEmpresa attached. Both are written in
                        // the same SaveChanges, and AcceptChanges then covers e.
                        e.ConfiguracionContable = new ConfiguracionContableEmpresa();
                        ctx.ApplyChanges(e.ConfiguracionContable);
                    }

                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void SaveMonedaCotizacion(EntityID<Moneda> idMoneda, DateTime fecha, decimal compra, decimal venta, EntityID<Sucursal> idSucursal, EntityID<GrupoSucursales> idGrupoSucursales)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionMgr rule = new FacturacionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Both a branch ID and a branch-group ID are forwarded as given; the manager
                    // decides how they are used.
                    rule.SaveMonedaCotizacion(idMoneda, fecha, compra, venta, idSucursal, idGrupoSucursales);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveTipoFalla(TipoFalla e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Failure types are saved by plain ApplyChanges, SaveChanges, then
                    // AcceptChanges.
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

        public void SaveFallaMercaderia(FallaMercaderia e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Same direct save as above.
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

        public IGadget GetGadgetCotizaciones()
        {
            try
            {
                // A new context serves this read and is disposed as soon as the gadget is
                // returned.
                using (var ctx = CreateNewContext())
                {
                    ConfiguracionMgr rule = new ConfiguracionMgr(ctx, CallerUser, Empresa, Sucursal);
                    return rule.GetGadgetCotizaciones();
                }
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public IGadget GetGadget(long implGadget)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ConfiguracionMgr rule = new ConfiguracionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // implGadget is forwarded unchanged to the manager.
                    return rule.GetGadget(implGadget);
                }
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<IGadget> GetAllAvailableGadgets()
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ConfiguracionMgr rule = new ConfiguracionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Like the other gadget reads, it uses a short-lived new context instead of
                    // GetContext.
                    return rule.GetAllAvailableGadgets();
                }
            }
            catch (Exception ex)
            {

                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveUserGadget(GadgetUsuario gadget)
        {
            // The base implementation does the work; this overload only fixes the gadget type to
            // EscritorioServer.
            base.SaveUserGadget(gadget, GadgetType.EscritorioServer);
        }

        public List<GadgetUsuario> GetUserGadgets()
        {
            // Reads with the same fixed EscritorioServer type that SaveUserGadget uses.
            return base.GetUserGadgets(GadgetType.EscritorioServer);
        }

        public void UpdateVale(Vale e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // A voucher update is a plain apply and save of the caller's entity.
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

        public List<Vale> GetVales(long? id, EntityID<Sucursal> idSucursal, bool? utilizado, bool? cancelado, EntityID<Cliente> idCliente, DateTime? emisionDesde, DateTime? emisionHasta, DateTime? vencimientoDesde, DateTime? vencimientoHasta, string formularioSerie, long? formularioNumero, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                DocumentoMgr rule = new DocumentoMgr(ctx, CallerUser, Empresa, Sucursal);
                // All filters are passed through unchanged; what a null filter means is decided by
                // DocumentoMgr.
                return rule.GetVales(id, idSucursal, utilizado, cancelado, idCliente, emisionDesde, emisionHasta, vencimientoDesde, vencimientoHasta, formularioSerie, formularioNumero);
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

        public ListaPrecio GetListaPrecioByNombre(string nombre, QueryHelper qHelper)
        {
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                FacturacionMgr rule = new FacturacionMgr(ctx, CallerUser, Empresa, Sucursal);
                // nombre is forwarded as is to FacturacionMgr.
                return rule.GetListaPrecioByNombre(nombre);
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

        public void SaveListaPrecios(ListaPrecio e, List<PrecioSKUObject> precios, List<long> preciosDeleted)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionMgr rule = new FacturacionMgr(ctx, CallerUser, Empresa, Sucursal);
                    rule.SaveListaPrecios(e, precios, preciosDeleted);

                    // After the manager's changes, every ListaPrecioBase with no child lists is
                    // marked for deletion in the same SaveChanges. The query reads the database,
                    // so it sees child lists as they stood before this save.
                    ctx.EmptyListaPrecioBaseSet.Where(x => !x.ListasPrecioHijas.Any())
                       .ToList().ForEach(x => ctx.DeleteObject(x));

                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        public void SaveEdicionPrecios(List<SKUPrecioEdit> changes)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ProductoMgr rule = new ProductoMgr(ctx, CallerUser, Empresa, Sucursal);
                    rule.SaveEdicionPrecios(changes);
                    ctx.SaveChanges();
                    // Runs after SaveChanges, so prices written as 0 by this save are included.
                    // Example: a SKU edited to price 0 is stored as 0, then this command removes
                    // that row. The command covers the whole precio_sku table and is a separate
                    // statement from the save.
                    ctx.ExecuteStoreCommand(
                        "delete precio_sku  where precio=0");
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<ListaPrecio> GetListasPreciosActivas(QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                ProductoMgr rule = new ProductoMgr(ctx, CallerUser, Empresa, Sucursal);
                // Despite the method's name, the list comes from the manager's
                // GetListasPreciosForProductoEdit.
                return rule.GetListasPreciosForProductoEdit();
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


        public void SaveTipoAsuntoCliente(TipoAsuntoCliente e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Client-issue types are saved by plain ApplyChanges, SaveChanges, then
                    // AcceptChanges.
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

        public List<NotificacionSelectionData> SearchNotificaciones(NotificacionesFilterParam filter)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // A new context is used for this search instead of GetContext, and it is
                    // disposed on return.
                    NotificacionesMgr rule = new NotificacionesMgr(ctx, CallerUser, Empresa, Sucursal);
                    return rule.SearchNotificaciones(filter);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void CreateSimulacionFactura(Factura factura)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionMgr rule = new FacturacionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // No SaveChanges is called here, so anything the manager stages in ctx is
                    // dropped when the context is disposed.
                    rule.CreateSimulacionFactura(factura);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<FacturaSimulacionSelectionData> GetFacturasSimulacion(DateTime fechaDesde, DateTime fechaHasta, string serie, long? numero)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionMgr rule = new FacturacionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The dates and the optional serie and numero are forwarded to FacturacionMgr.
                    return rule.GetFacturasSimulacion(fechaDesde, fechaHasta, serie, numero);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SaveLugarExhibicion(LugarExhibicion e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Display places are saved by the same direct apply, save and accept steps.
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

        public ConfiguracionCodBarras GetOrCreateConfiguracionCodBarras(EntityID<Empresa> idEmpresa, EntityID<UnidadGestion> idUnidadGestion, bool create = false, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = GetContext(qHelper);

            try
            {
                ConfiguracionMgr rule = new ConfiguracionMgr(ctx, CallerUser, Empresa, Sucursal);
                var res = rule.GetConfiguracionCodBarras(idEmpresa, idUnidadGestion);
                // When no configuration exists, a new one is built. Its Empresa and UnidadGestion
                // are loaded with Single, which throws unless exactly one row matches each ID. No
                // SaveChanges is called, so nothing is stored here.
                if (res == null)
                {
                    res = new ConfiguracionCodBarras { Empresa = ctx.EmpresaSet.Single(x => x.IDEmpresa == idEmpresa.ID), UnidadGestion = ctx.UnidadGestionSet.Single(x => x.IDUnidadGestion == idUnidadGestion.ID), IgnorarCodCalidadInicial = true };
                }

                return res;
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


        public void SaveConfiguracionCodBarras(ConfiguracionCodBarras e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Stores the configuration, including one built by
                    // GetOrCreateConfiguracionCodBarras.
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // The handler gets only the exception here, not the entity.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SavePOS(POS pos)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // A single POS is saved directly, with AcceptChanges after a successful
                    // commit.
                    ctx.ApplyChanges(pos);
                    ctx.SaveChanges();
                    pos.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SavePOSList(List<POS> list)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    foreach (var e in list)
                    {
                        // Only POS entries with pending changes are applied. Example: with 3 POS
                        // of which one is Modified, one ApplyChanges runs, and the single
                        // SaveChanges covers it.
                        if (e.ChangeTracker.State != ObjectState.Unchanged)
                            ctx.ApplyChanges(e);
                    }
                    ctx.SaveChanges();
                    // AcceptChanges runs on every item in the list, including the unchanged ones.
                    list.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SavePOSTiposDocumento(List<POS> pointsOfSale, Dictionary<long, List<ConfiguracionMenuPOS>> tipos)
        {
            try
            {
                // An empty dictionary skips the whole method, so no context is opened.
                if (tipos.Any())
                {
                    using (var ctx = CreateNewContext())
                    {
                        foreach (var pos in pointsOfSale)
                        {
                            // The result is discarded. The query loads each POS and its
                            // TiposDocumentoUsuarios into ctx before its menu entries are applied,
                            // and Single throws if the POS ID is missing.
                            ctx.EmptyPOSSet.Include(x => x.TiposDocumentoUsuarios).Single(x => x.IDPOS == pos.ID);
                            // Each POS in pointsOfSale must have a key in tipos, otherwise the
                            // indexer throws. Example: tipos holding only key 4 with pointsOfSale
                            // [4, 7] throws at 7, and nothing is saved.
                            foreach (var tp in tipos[pos.ID])
                            {
                                ctx.ApplyChanges(tp);
                            }
                        }
                        // One SaveChanges commits the entries for every POS. AcceptChanges is not
                        // called on the entries afterwards.
                        ctx.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<EntityID<PromocionFinanciera>> CreatePromocionesFinancieras(List<EntityID<PlanPagos>> planes, string nombre,
                                                                                EntityID<Banco> banco, double? ptjeInteresAbsBanco,
                                                                                double? ptjeInteresAbsEmpresa, int? diasCobro,
                                                                                double? ptjeAbsPromo,
                                                                                double? descEnFactura, double? descEstadoCuenta,
                                                                                List<DayOfWeek> diasDisponible, DateTime vigenciaDesde,
                                                                                DateTime? vigenciaHasta,
                                                                                decimal? importeDesde, decimal? importeHasta,
                                                                                decimal? topeReintegro)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ConfiguracionMgr rule = new ConfiguracionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // The manager builds one or more promotions from the plans and shared settings
                    // and returns them uncommitted.
                    var created = rule.CreatePromocionesFinancieras(planes, nombre, banco, ptjeInteresAbsBanco, ptjeInteresAbsEmpresa, diasCobro, ptjeAbsPromo, descEnFactura, descEstadoCuenta,
                                                                    diasDisponible, vigenciaDesde, vigenciaHasta, importeDesde, importeHasta, topeReintegro);
                    ctx.SaveChanges();
                    // IDs are read only after SaveChanges, so keys assigned during the insert are
                    // already set on the created entities.
                    return created.Select(x => x.GetEntityID()).ToList();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void SavePromocionesFinancieras(TarjetaCredito tarjeta, List<PromocionFinanciera> promociones)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ConfiguracionMgr rule = new ConfiguracionMgr(ctx, CallerUser, Empresa, Sucursal);
                    // Card and promotions are staged together. After the commit, only the
                    // promotions are accepted, so the tarjeta keeps its client-side change state.
                    rule.SavePromocionesFinancieras(tarjeta, promociones);
                    ctx.SaveChanges();
                    promociones.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
    }
}
