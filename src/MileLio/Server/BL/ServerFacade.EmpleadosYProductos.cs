/*
 * Exposes the server-side business operations for payment types per branch, currency quotes,
 * branch groups, employees, employee type changes, products and SKUs. Most methods open a fresh
 * context with CreateNewContext inside a using block, build a FacturacionMgr, SeguridadMgr or
 * ProductoMgr with the caller user, Empresa and Sucursal, delegate the work, and then call
 * SaveChanges. Where self-tracking entities are saved, the order is ApplyChanges, then
 * SaveChanges, then AcceptChanges, so change state is reset only after a successful write. Read
 * methods that take a QueryHelper get their context from GetContext and release it in a finally
 * block through DisposeIfNeeded. Errors are wrapped by BLExceptionHandler.HandleException and
 * rethrown, except for the ones SaveProducto deliberately swallows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Entities.Utils;
using System.Data.Common;
using System.Data;
using System.Data.Entity.Core;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Xml.Serialization;
using MileLio.Common.BL.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Interfaces;
using System.Data.Entity.Core.Objects;
using System.Data.Entity;
using DevExpress.XtraReports.UI;

namespace MileLio.Server.BL
{
    /// <summary>
    /// Fachada con la implementación de las operaciones de negocio disponibles en la aplicación.
    /// </summary>
    public partial class ServerFacade : MileLio.Common.BL.CommonFacade
    {
        #region Business logic methods

        #region Tipo Medio Pago
        /// <summary>
        /// Enables the given payment types either on one branch or on every branch of a group, with
        /// the branch taking precedence when both are passed. An empty list returns at once without
        /// opening a context. If both sucursal and grupo are null, the types are applied to the
        /// context but SaveChanges is never reached, so nothing is written.
        /// </summary>
        public void SaveSucursalTiposMedioPago(Sucursal sucursal, GrupoSucursales grupo, List<TipoMedioPago> tipos)
        {
            try
            {
                if (tipos.Any())
                {
                    using (var ctx = this.CreateNewContext())
                    {
                        // Each type's tracked state is applied to this context first; these same
                        // instances are then added to the branch collections below.
                        tipos.ForEach(x => ctx.ApplyChanges(x));

                        if (sucursal != null)
                        {
                            // Replaces the caller's instance with a copy read from the store,
                            // including its enabled types. Single throws if no branch has that ID,
                            // and the exception goes to the handler.
                            sucursal = ctx.EmptySucursalSet.Include(x => x.TiposMediosPagoHabilitados)
                                .Single(x => x.IDSucursal == sucursal.ID);
                            // Tracking must be on before the collection is changed so the added
                            // types are recorded as changes for ApplyChanges.
                            sucursal.StartTracking();

                            // Only types not already enabled are added. For example, if the branch
                            // has types 1 and 3 and the list holds 1 and 2, only type 2 is added.
                            foreach (var tipo in tipos)
                            {
                                //Quitamos los que ya estuvieran habilitados
                                if (!sucursal.TiposMediosPagoHabilitados.Where(x => x.IDTipoMedioPago == tipo.ID).Any())
                                {
                                    sucursal.TiposMediosPagoHabilitados.Add(tipo);
                                }
                            }

                            ctx.ApplyChanges(sucursal);
                            ctx.SaveChanges();
                            // AcceptChanges runs on the reloaded branch, not on the object the
                            // caller passed in.
                            sucursal.AcceptChanges();
                        }
                        else if (grupo != null)
                        {
                            // Loads the given group with every branch and each branch's enabled types, so
                            // the duplicate check below runs against stored data.
                            grupo = ctx.EmptyGrupoSucursalesSet.Include(x => x.Sucursales[0].TiposMediosPagoHabilitados).Where(x => x.IDGrupoSucursales == grupo.ID).First();
                            // Each branch of the group goes through the same duplicate check as
                            // the single-branch path. First throws if the group ID does not exist.
                            foreach (var v in grupo.Sucursales)
                            {
                                v.StartTracking();
                                foreach (var tipo in tipos)
                                {
                                    //Quitamos los que ya estuvieran habilitados
                                    if (!v.TiposMediosPagoHabilitados.Where(x => x.IDTipoMedioPago == tipo.ID).Any())
                                    {
                                        v.TiposMediosPagoHabilitados.Add(tipo);
                                    }
                                }
                                // Each branch is applied on its own, but one SaveChanges below
                                // writes the whole group together.
                                ctx.ApplyChanges(v);
                            }
                            ctx.SaveChanges();
                            // Resets change tracking on every reloaded branch once the group save
                            // has succeeded.
                            grupo.Sucursales.ToList().ForEach(x => x.AcceptChanges());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion

        #region MonedaCotizacion
        /// <summary>
        /// Returns up to maxItemsToTake recent quotes for the currency, as computed by
        /// FacturacionMgr. The context comes from the QueryHelper when one is given, and the
        /// finally block releases it through DisposeIfNeeded even when the query fails.
        /// </summary>
        public List<MonedaCotizacion> GetLastCotizaciones(EntityID<Moneda> idMoneda, int maxItemsToTake, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                var mgr = new FacturacionMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                return mgr.GetLastCotizaciones(idMoneda, maxItemsToTake);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// The manager marks the quote for deletion; it reaches the database only through the
        /// SaveChanges that follows.
        /// </summary>
        public void DeleteMonedaCotizacion(MonedaCotizacion e)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    var mgr = new FacturacionMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.DeleteMonedaCotizacion(e);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region GrupoSucursales
        /// <summary>
        /// Persists a branch group from its own tracked changes. The entity is also passed to the
        /// handler so the error can refer to it.
        /// </summary>
        public void SaveGrupoSucursales(GrupoSucursales e)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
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
        #endregion

        #region Empleado
        /// <summary>
        /// Overrides the base facade's save. idSucursal is passed on to SeguridadMgr, and the
        /// employee's tracking is reset only after the write succeeds.
        /// </summary>
        public override void SaveEmpleado(Empleado e, EntityID<Sucursal> idSucursal = null)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    var mgr = new SeguridadMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.SaveEmpleado(e, idSucursal: idSucursal);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, e);
            }
        }

        /// <summary>
        /// Saves a batch of employees in one SaveChanges. Each employee's EMPLEADO_LIMITES_UG rows
        /// are applied before the employee itself, so a failure rolls back the whole batch.
        /// </summary>
        public void SaveEmpleadoList(List<Empleado> emp, List<EmpleadoLimitesUG> limiteUG = null)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    //EmpleadoLimitesUG
                    foreach (var e in emp)
                    {
                        // Every limit row is applied individually, because the employee's own
                        // ApplyChanges comes only after this loop.
                        foreach (var eug in e.EMPLEADO_LIMITES_UG)
                        {
                            ctx.ApplyChanges(eug);
                        }
                    }

                    emp.ForEach(x => ctx.ApplyChanges(x));
                    ctx.SaveChanges();
                    // AcceptChanges is called on the employees only; the limit rows are not reset
                    // directly here.
                    emp.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion

        #region CambioTipoEmpleado
        /// <summary>
        /// Saves every employee type change in one SaveChanges and resets their tracking only after
        /// it succeeds.
        /// </summary>
        public void SaveCambioTipoEmpleado(List<CambioTipoEmpleado> cte)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    cte.ForEach(x => ctx.ApplyChanges(x));
                    ctx.SaveChanges();
                    cte.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        /// <summary>
        /// Read-only query delegated to SeguridadMgr; no SaveChanges is called.
        /// </summary>
        public List<CambioTipoEmpleadoSelectionData> GetCambiosTipoEmpleado()
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                { 
                    var mgr = new SeguridadMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    return mgr.GetCambiosTipoEmpleado();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        /// <summary>
        /// Deletes the change with this id through the manager; the deletion is written by the
        /// SaveChanges that follows.
        /// </summary>
        public void DeleteCambioTipoEmpleado(long id)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    var mgr = new SeguridadMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.DeleteCambioTipoEmpleado(id);
                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Producto).Name);
            }
        }
        #endregion

        #region Producto
        /// <summary>
        /// Saves a product through ProductoMgr, then runs two stored procedures after the commit.
        /// Failures in those procedures are swallowed, so the product save still stands. Errors
        /// from the save whose message, or whose inner exception's message, says the database
        /// commit succeeded but the context refresh failed are ignored as well.
        /// </summary>
        public void SaveProducto(Producto producto, List<SKUPrecioEdit> precios = null, bool esSaldo = false
            , decimal? costoSKUsAdded = null, bool crearSKUsEmpresa = true, List<ProductoImagen> imagenesRemoved = null)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);

                    // The optional prices, costoSKUsAdded, crearSKUsEmpresa and removed images are
                    // all handled inside the manager; this facade only saves and resets tracking.
                    mgr.SaveProducto(producto, precios, esSaldo, costoSKUsAdded: costoSKUsAdded, crearSKUsEmpresa: crearSKUsEmpresa, imagenesRemoved: imagenesRemoved);
                    ctx.SaveChanges();
                    producto.AcceptChanges();

                    #region Categorias
                    //Hack para que TRIGGERS ANDEN CON TVPs
                    try
                    {
                        // Runs after SaveChanges so the procedure sees the committed product ID.
                        // It is given a command timeout of 10.
                        ctx.ExecuteStoreProcedure("UPDATE_Producto_Categorias_Table", commandTimeOut: 10, parameters: new StoredProcedureParameter("ID_PRODUCTO", producto.ID, DbType.Int64));
                    }
                    catch (Exception e)
                    {
                        // The error is not rethrown. Execution pauses only when a debugger is
                        // attached; otherwise the save carries on.
                        var msg = e.Message;
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                    }


                    //Hack para crear categorias Web sobre las categorias existentes
                    try
                    {
                        // Runs only for products enabled for web channels. The ID_PRODUCTO
                        // parameter is passed as DBNull, not this product's ID.
                        if (producto.HabilitadoCanalesWeb)
                        {
                            ctx.ExecuteStoreProcedure("INSERT_CATEGORIAS_WEB", commandTimeOut: 10, parameters: new StoredProcedureParameter("ID_PRODUCTO", DBNull.Value, DbType.Int64));
                        }
                    }
                    catch (Exception e)
                    {
                        // As above, a failure here is swallowed and pauses execution only under an
                        // attached debugger.
                        var msg = e.Message;
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                    }


                    #endregion
                }

            }
            catch (Exception e)
            {
                // These are the English text and two Spanish texts of the message saying the
                // commit succeeded but the object context update failed. Any of them in the
                // message or in the inner exception's message makes the error count as ignorable.
                var msg1 = "The changes to the database were committed successfully, but an error occurred while updating the object context";
                var msg2 = "Se realizaron los cambios en la base de datos correctamente, pero se produjo un error al actualizar el contexto del objeto";
                var msg3 = "Se confirmaron correctamente los cambios en la base de datos, pero se produjo un error al actualizar el contexto del objeto";
                if (e.Message.Contains(msg1) || e.Message.Contains(msg2) || e.Message.Contains(msg3) ||
                    (e.InnerException != null && e.InnerException.Message.Contains(msg1)) ||
                    (e.InnerException != null && e.InnerException.Message.Contains(msg2)) ||
                    (e.InnerException != null && e.InnerException.Message.Contains(msg3)))
                {
                    //Podemos ignorar estos errores
                }
                else
                {
                    // All other errors are wrapped together with the product and rethrown.
                    throw BLExceptionHandler.HandleException(e, producto);
                }
            }
        }

        /// <summary>
        /// The manager removes the SKU by its ID; the removal is written by the SaveChanges that
        /// follows.
        /// </summary>
        public void DeleteSKU(EntityID<SKU> sku)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.DeleteSKU(sku);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The new internal code is checked and applied by ProductoMgr. The change is written here
        /// in one SaveChanges.
        /// </summary>
        public void CambiarCodigoInternoProducto(EntityID<Producto> productoID, string nuevoCodigo)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.CambiarCodigoInternoProducto(productoID, nuevoCodigo);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Moves the product to another management unit through the manager and writes the change
        /// in one SaveChanges.
        /// </summary>
        public void CambiarUGProducto(EntityID<Producto> productoID, EntityID<UnidadGestion> nuevaUG)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.CambiarUGProducto(productoID, nuevaUG);
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region ProductoEmpresa
        /// <summary>
        /// Assigns and unassigns products for the given company and tax through the manager. The
        /// manager's pair of counts is returned only after SaveChanges succeeds; if the save fails,
        /// the handler's exception is thrown instead.
        /// </summary>
        public Tuple<Int32, Int32> AsignarProductosAEmpresa(
            List<ProductoSelectionData> productosAsignados, List<ProductoSelectionData> productosDesAsignados, EntityID<Empresa> emp, EntityID<Impuesto> imp
            , bool agregarCodigosEmpresas)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    Tuple<Int32, Int32> result = mgr.AsignarProductosAEmpresa(productosAsignados, productosDesAsignados, emp, imp
                        , agregarCodigosEmpresas);
                    ctx.SaveChanges();
                    return result;
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// The product type's name is passed to the handler with the error.
        /// </summary>
        public void DeleteProducto(EntityID<Producto> id)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.DeleteProducto(id);
                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e, typeof(Producto).Name);
            }
        }
        #endregion

        #region SKUEmpresa

        /// <summary>
        /// Read-only; onlyFromLoggedEmpresa is passed to the manager, which decides which company
        /// SKUs to return.
        /// </summary>
        public List<SKUEmpresa> GetSKUsEmpresaProducto(Producto producto, bool onlyFromLoggedEmpresa)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    return mgr.GetSKUsEmpresaProducto(producto, onlyFromLoggedEmpresa);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion

        #region SKU
        /// <summary>
        /// Builds an internal code for one SKU without saving anything. The product, season and
        /// category values are resolved from the SKU or loaded from the store, and then handed to
        /// ProductoMgr.
        /// </summary>
        public string GenerateCodigoInternoSKU(SKU sku, EntityID<Calidad> idCalidad, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                // Uses the SKU's own product when present. Otherwise it loads the product with its
                // category values, and First throws if no such product exists.
                Producto producto = sku.Producto ?? ctx.EmptyProductoSet.Include(x => x.ValoresCategoria).Where(x => x.IDProducto == sku.IDProducto).First();
                EntityID<Temporada> idTemporada = sku.GetReferenceEntityID((SKU x) => x.Temporada);
                // The SKU's season takes priority; the product's season is used only when the SKU
                // has none.
                if (idTemporada == null)
                {
                    idTemporada = producto.GetReferenceEntityID((Producto x) => x.Temporada);
                }

                // colorSKU holds the product's category values. When the loaded collection is
                // empty, they are read again from the store, and FirstOrDefault may return null.
                var colorSKU = producto.ValoresCategoria;
                if (!colorSKU.Any())
                {
                    colorSKU = ctx.EmptyProductoSet.Where(x => x.IDProducto == producto.IDProducto).Select(x => x.ValoresCategoria).FirstOrDefault();
                }
                // colorProducto holds the SKU's own values, with the same store fallback and
                // possible null result.
                var colorProducto = sku.Valores;
                if (!colorProducto.Any())
                {
                    colorProducto = ctx.EmptySKUSet.Where(x => x.IDSKU == sku.IDSKU).Select(x => x.Valores).FirstOrDefault();
                }

                ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                // The code combines the logged-in company, the SKU's Talle, the given Calidad, the
                // product's management unit, the chosen season, the product code and both value
                // lists. Null lists are passed as null rather than empty.
                string codInterno = mgr.GenerateCodigoInternoSKU(
                    idEmpresa: Empresa.GetEntityID()
                    , idTalle: sku.GetReferenceEntityID((SKU x) => x.Talle)
                    , idCalidad: idCalidad
                    , idUnidadGestion: producto.GetReferenceEntityID((Producto x) => x.UnidadGestion)
                    , idTemporada: idTemporada
                    , codigoInternoProducto: producto.CodigoInterno
                    , valoresCategoriaProducto: colorSKU != null ? colorSKU.ToList() : null
                    , valoresCategoriaSKU: colorProducto != null ? colorProducto.ToList() : null
                    );

                return codInterno;
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        /// <summary>
        /// Builds internal codes for several SKUs of one product, keyed by SKU, without saving
        /// anything.
        /// </summary>
        public Dictionary<SKU, string> GenerateCodigosInternosSKUs(List<SKU> skus, EntityID<Producto> p)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    Producto producto = ctx.EmptyProductoSet.Include(x=>x.ValoresCategoria).Where(x => x.IDProducto == p.ID).FirstOrDefault();
                    if (producto == null)
                    { 
                        // A missing product raises ObjectNotFoundException, which is then wrapped
                        // by the handler below.
                        throw new ObjectNotFoundException();
                    }

                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    return mgr.GenerateCodigosInternosSKUs(skus, producto);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Resolves the product ID behind a company product through the manager. A caller-supplied
        /// QueryHelper context is released only through DisposeIfNeeded.
        /// </summary>
        public Int64 GetProductoID(EntityID<ProductoEmpresa> idProductoEmpresa, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                var mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                return mgr.GetProductoID(idProductoEmpresa);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }
        #endregion

        #region
        /// <summary>
        /// The manager's updated entity is returned only after SaveChanges succeeds.
        /// </summary>
        public ProductoEmpresa UpdateProductoEmpresaSaldoNivelProducto(EntityID<ProductoEmpresa> producto, bool saldoNiveProducto)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    var result = mgr.UpdateProductoEmpresaSaldoNivelProducto(producto, saldoNiveProducto);
                    ctx.SaveChanges();
                    return result;
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// The overload for whole company products: the manager moves the selected products, and
        /// the change is written in one SaveChanges.
        /// </summary>
        public void PasajeLiquidacionSaldo(List<ProductoEmpresaSelectionData> productos)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.PasajeLiquidacionSaldo(productos);
                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// The overload for SKUs: the same save pattern applied to company SKU selections.
        /// </summary>
        public void PasajeLiquidacionSaldo(List<SKUEmpresaSelectionData> skus)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    ProductoMgr mgr = new ProductoMgr(ctx, base.CallerUser, base.Empresa, base.Sucursal);
                    mgr.PasajeLiquidacionSaldo(skus);
                    ctx.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion

        /// <summary>
        /// Moves a SKU to another product and points each of its company SKUs at the new product's
        /// company product. If the SKU or the product is not found, the null dereference that
        /// follows is wrapped by the handler.
        /// </summary>
        public void ChangeProductoOFSKU(long idSKU, long idProducto)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    SKU sku = ctx.SKUSet.Include((SKU x) => x.SKUsEmpresa).Where((SKU x) => x.IDSKU == idSKU).FirstOrDefault();
                    Producto productoSKU = (from x in ctx.ProductoSet.Include((Producto x) => x.ProductosEmpresa)
                                            where x.IDProducto == idProducto
                                            select x).FirstOrDefault();
                    sku.Producto = productoSKU;
                    // The lookup uses the logged-in company for every row. For example, a SKU with
                    // company rows for companies A and B, saved while logged in as A, ends with
                    // both rows pointing at A's company product, or at null if A has none.
                    foreach (SKUEmpresa skusEmpresa in sku.SKUsEmpresa)
                    {
                        skusEmpresa.ProductoEmpresa = (from x in ctx.ProductoEmpresaSet
                                                       where x.IDProducto == productoSKU.IDProducto &&
                                                       x.IDEmpresa == this.Empresa.IDEmpresa
                                                       select x).FirstOrDefault();
                    }
                    // The SKU graph, including its reassigned company rows, is applied and written
                    // in one SaveChanges; tracking is reset only afterwards.
                    ctx.ApplyChanges(sku);
                    ctx.SaveChanges();
                    sku.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion
    }
}
