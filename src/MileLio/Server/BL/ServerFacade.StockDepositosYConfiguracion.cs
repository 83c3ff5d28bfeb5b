/*
 * Server-side entry points for seasons, stock movements and transfers, audits of held stock
 * movements, sales reports, management units, warehouses and their aisle layout, and several
 * configuration catalogs. Most instance methods open their own entity context and build a manager
 * scoped to the caller user, company and branch. They call SaveChanges once, so each call is
 * written as a single unit, and they pass any exception through BLExceptionHandler before
 * rethrowing it. Simple catalog saves skip the manager and use the self-tracking sequence
 * ApplyChanges, SaveChanges, AcceptChanges. Methods that accept a QueryHelper obtain and release
 * their context through GetContext and DisposeIfNeeded. The static aisle methods use no context
 * and only wrap SucursalMgr calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using System.Data.Entity;
using MileLio.Server.BL.Model.ReportsDTO;
using MileLio.Common.BL.ParamObjects;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data;
using MileLio.Server.BL.ParamObjects;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Properties;
using MileLio.Commons.Interfaces;
using System.Linq.Expressions;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {
        /// <summary>
        /// Persists a season with the self-tracking sequence. ApplyChanges attaches the entity in
        /// whatever state its change tracker holds (added, modified or deleted). SaveChanges writes
        /// it, and AcceptChanges resets the tracker so the caller's copy then reads as unchanged.
        /// </summary>
        public void SaveTemporada(Temporada e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    // AcceptChanges is reached only after a successful save. If SaveChanges
                    // throws, the entity keeps its pending state, so the same object can be
                    // submitted again.
                    e.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                // The entity is handed to the handler together with the exception, so the
                // translated error can refer to the object that failed.
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
            }

        } //SaveTemporada

        /// <summary>
        /// Obtiene las temporadas activas
        /// </summary>
        public List<Temporada> GetAllTemporadasActivas(QueryHelper qHelper = null)
        {
            // The context comes from GetContext with the caller's helper instead of
            // CreateNewContext. It is released through DisposeIfNeeded in finally rather than a
            // using block, so its release is decided together with that helper whether the query
            // succeeds or throws.
            var ctx = GetContext(qHelper);
            try
            {                
                
                // The manager gets the same user, company and branch as the facade, so its query
                // is scoped to the same caller.
                ProductoMgr mgr = new ProductoMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                
                return mgr.GetAllTemporadasActivas();
            }
            catch (Exception e)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        } //GetAllTemporadasActivas
        /// <summary>
        /// Guarda los movimientos de stock indicados en la lista. Para sacar stock se ingresa el ID del producto con un valor negativo, mientras que
        /// para ingresarlo se ingresa un valor positivo.
        /// </summary>
        /// <param name="movimientosARealizar">Movimientos a realizar por producto.</param>
        /// <param name="idUubicacion">ID de la ubicacion de los movimientos.</param>
        /// <param name="idDocumento">ID del documento que generó los movimientos.</param>
        /// <param name="fechaMovimiento">Fecha en la que se realiza el movimiento.</param>
        /// <param name="observaciones">Observaciones de los movimientos.</param>
        public void CreateMovimientosStock(Dictionary<long, double> movimientosARealizar, EntityID<TipoMovimientoStock> idTipoMovimientoStock, EntityID<DepositoUbicacion> idUubicacion, EntityID<Documento> idDocumento, DateTime fechaMovimiento, string observaciones)
        {
            try
            {
                // A null dictionary is a silent no-op. An empty one still reaches SaveChanges,
                // with nothing pending.
                if (movimientosARealizar == null) return;

                using (var ctx = CreateNewContext())
                {
                    var stockMgr = new StockMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    // Each key is wrapped as a SKUEmpresa ID and its value is the signed quantity.
                    // For example, {42: -3.0} records one movement of -3 for SKU 42 at
                    // idUubicacion, with the given type, document, date and remarks.
                    foreach (var skuID in movimientosARealizar.Keys)
                    {
                        // The double quantity is converted with an explicit decimal cast. That
                        // cast throws OverflowException for NaN, infinity or values outside the
                        // decimal range, which aborts the whole batch before anything is saved.
                        stockMgr.CreateMovimientosStock(new EntityID<SKUEmpresa>(skuID), idTipoMovimientoStock, idUubicacion, (decimal)movimientosARealizar[skuID], idDocumento, fechaMovimiento, observaciones);
                    }
                    // One SaveChanges after the loop writes every movement of the batch together,
                    // so a failure on any SKU leaves none of them stored.
                    ctx.SaveChanges();
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Guarda los movimientos de stock indicados en la lista. Para sacar stock se ingresa el ID del producto con un valor negativo, mientras que
        /// para ingresarlo se ingresa un valor positivo.
        /// </summary>
        /// <param name="movimientosARealizar">Movimientos a realizar por producto.</param>
        /// <param name="idUubicacionOrigen">ID de la ubicacion origen del movimiento.</param>
        /// <param name="idUbicacionDestino">ID de la ubicacion destino de los movimientos.</param>
        /// <param name="idDocumento">ID del documento que generó los movimientos.</param>
        /// <param name="fechaMovimiento">Fecha en la que se realiza el movimiento.</param>
        /// <param name="observaciones">Observaciones de los movimientos.</param>
        public void TransferirStockEntreUbicaciones(Dictionary<long, double> movimientosARealizar, EntityID<TipoMovimientoStock> idTipoMovimientoStock, EntityID<DepositoUbicacion> idUubicacionOrigen, 
                                                        EntityID<DepositoUbicacion> idUbicacionDestino,
                                                        EntityID<Documento> idDocumento, DateTime fechaMovimiento, string observaciones)
        {
            try
            {
                // A null dictionary returns before the argument checks, so null IDs are not
                // reported in that case.
                if (movimientosARealizar == null) return;

                if (idTipoMovimientoStock == null) throw new ArgumentNullException("idTipoMovimientoStock");
                if (idUbicacionDestino == null) throw new ArgumentNullException("idUbicacionDestino");
                if (idUubicacionOrigen == null) throw new ArgumentNullException("idUbicacionOrigen");
                // Origin and destination are compared by their raw ID values, so two separate
                // EntityID objects naming the same location are rejected.
                if (idUbicacionDestino.ID == idUubicacionOrigen.ID)
                {
                    throw new BusinessException(ExceptionsMsgs.StockTransfer_SameUbicaciones);
                }

                using (var ctx = CreateNewContext())
                {
                    var stockMgr = new StockMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);

                    // The movement type is read through the same context. An unknown ID raises
                    // EntityNotFoundException carrying that ID.
                    TipoMovimientoStock tipoMov = ctx.EmptyTipoMovimientoStockSet.Where(x => x.IDTipoMovimientoStock == idTipoMovimientoStock.ID).FirstOrDefault();
                    if (tipoMov == null) throw new EntityNotFoundException(typeof(TipoMovimientoStock), idTipoMovimientoStock.ID);

                    // Only movement types whose Signo is POSITIVO pass this check. Any other sign
                    // ends the call with a business exception before any movement is created.
                    if (tipoMov.Signo != Signo.POSITIVO)
                    {
                        throw new BusinessException(ExceptionsMsgs.StockTransfer_SameUbicaciones);
                    }

                    // Each SKU yields a pair of movements of equal size and opposite sign. Both
                    // share the movement type, document, date and remarks.
                    foreach (var skuID in movimientosARealizar.Keys)
                    {
                        // The origin receives the quantity as given and the destination receives
                        // its negation. For example, {7: 5.0} records +5 at the origin location
                        // and -5 at the destination location.
                        stockMgr.CreateMovimientosStock(new EntityID<SKUEmpresa>(skuID), idTipoMovimientoStock, idUubicacionOrigen, (decimal)movimientosARealizar[skuID], idDocumento, fechaMovimiento, observaciones);
                        stockMgr.CreateMovimientosStock(new EntityID<SKUEmpresa>(skuID), idTipoMovimientoStock, idUbicacionDestino, -(decimal)movimientosARealizar[skuID], idDocumento, fechaMovimiento, observaciones);
                    }
                    // Both halves of every pair go through this single SaveChanges, so a failure
                    // leaves no half-written transfer behind.
                    ctx.SaveChanges();
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Confirma la falta de un movimiento en hold, con cantidad de entrada (Sobra una), ambos del tipo AjusteStockMasIdentificadoPorSistema
        /// </summary>
        /// <param name="idMovimientoHold">ID del movimineto en hold a confirmar la falta</param>
        public void ConfirmarFaltanteHold(EntityID<MovimientoStock> idMovimientoHold, EntityID<TipoMovimientoStock> idTipoMovimientoFalta,
                                                                                        string observaciones)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var stockMgr = new StockMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    // The confirmation itself is done by StockMgr, which receives the held
                    // movement, the shortage movement type and the remarks. The facade supplies
                    // the context, the single save and the exception translation.
                    stockMgr.ConfirmarFaltanteHold(idMovimientoHold, idTipoMovimientoFalta, observaciones);
                    ctx.SaveChanges();
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Counterpart of ConfirmarFaltanteHold that rejects the held movement through StockMgr. It
        /// takes no movement type, only the held movement and the remarks.
        /// </summary>
        public void RechazarFaltanteHold(EntityID<MovimientoStock> idMovimientoHold,
                                                                                        string observaciones)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var stockMgr = new StockMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    stockMgr.RechazarFaltanteHold(idMovimientoHold, observaciones);
                    ctx.SaveChanges();
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Builds the sales summary from fechaDesde up to an optional fechaHasta. The flag asks the
        /// manager to convert amounts to local currency. How a null fechaHasta is treated is
        /// decided inside FacturacionCommonMgr.
        /// </summary>
        public List<RptResumenVentas> GetResumenVentas(DateTime fechaDesde, DateTime? fechaHasta, bool convertToMonedaLocal)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // This summary uses FacturacionCommonMgr, while the summary by management unit
                    // below uses FacturacionMgr.
                    FacturacionCommonMgr mgr = new FacturacionCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    
                    return mgr.GetResumenVentas(fechaDesde, fechaHasta, convertToMonedaLocal);
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Lists held stock movements that have not been audited. The date range, warehouse and
        /// product filters are passed unchanged to StockMgr, which applies them.
        /// </summary>
        public List<MovimientoStockSelectionData> GetAllMovimientosHoldSinAuditar(DateTime? fechaDesde, DateTime? fechaHasta, EntityID<Deposito> idDeposito, EntityID<ProductoEmpresa> idProducto)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var stockMgr = new StockMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    return stockMgr.GetAllMovimientosHoldSinAuditar(fechaDesde, fechaHasta, idDeposito, idProducto);
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Summarises sales under the management unit idUnidadGestionPadre, starting at fechaDesde
        /// and expressed in the given currency. The grouping is done by FacturacionMgr.
        /// </summary>
        public List<RptVentasPorAtributo> GetResumenVentasPorUnidadGestion(DateTime fechaDesde, EntityID<UnidadGestion> idUnidadGestionPadre, Moneda moneda)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    FacturacionMgr mgr = new FacturacionMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    
                    return mgr.GetResumenVentasPorUnidadGestion(fechaDesde, idUnidadGestionPadre, moneda);
                }
            }
            catch (Exception exc)
            {
                throw MileLio.Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Availability query in two steps on one shared context. It first selects the company SKUs
        /// that match the filter and the given management units, then asks StockMgr for their
        /// availability in the branch and date range.
        /// </summary>
        public List<SKUEmpresaDisponible> GetSKUsEmpresaDisponible(ProductoFilterParam filter, EntityID<Sucursal> sucursal, DateTime? fechaDesde, DateTime fechaHasta,
                                                                                                           List<UnidadGestion> allUnidadesGestionFiltradas, bool incluirCategoriasProductos,
                                                                                                           QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);

            try
            {
                // Only the filter, the management unit list and the category flag come from the
                // caller. Every other argument of GetSKUsEmpresaByFilter is fixed to null or false
                // here.
                var skusEmpresa = new ProductoCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal).GetSKUsEmpresaByFilter(null, allUnidadesGestionFiltradas, incluirCategoriasProductos, false, filter, null, false, null, false);

                StockMgr mgr = new StockMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);

                // The sucursal argument is the method parameter, which can differ from
                // this.Sucursal used to scope both managers.
                return mgr.GetSKUsEmpresaDisponible(skusEmpresa, sucursal, fechaDesde, fechaHasta);
            }
            catch (Exception e)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }


		/// <summary>
		/// Guarda el Area indicada.
		/// </summary>
		public void SaveArea(Area e)
		{
			try
			{
				// Same self-tracking sequence as the other catalog saves: apply the tracked state,
				// save, then accept changes so the caller's Area reads as unchanged.
				using (var ctx = CreateNewContext())
				{
					ctx.ApplyChanges(e);
					ctx.SaveChanges();
					e.AcceptChanges();
				}
			}
			catch (Exception exc)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
			}
		} //SaveArea

		/// <summary>
		/// Persists a management-unit structure through ApplyChanges, SaveChanges and
		/// AcceptChanges. Whether it is inserted, updated or deleted follows its tracker state.
		/// </summary>
		public void SaveEstructuraUnidadGestion(EstructuraUnidadGestion e)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					ctx.ApplyChanges(e);
					ctx.SaveChanges();
					e.AcceptChanges();
				}
			}
			catch (Exception exc)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
			}
		} //SaveEstructuraUnidadGestion

		/// <summary>
		/// Persists a management unit the same way. Its tracker state decides the database
		/// operation.
		/// </summary>
		public void SaveUnidadGestion(UnidadGestion e)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					ctx.ApplyChanges(e);
					ctx.SaveChanges();
					e.AcceptChanges();
				}
			}
			catch (Exception exc)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
			}
		} //SaveUnidadGestion

		/// <summary>
		/// Deletion goes through ProductoMgr.DeleteUnidadGestion rather than a direct
		/// MarkAsDeleted, so whatever that manager does for deletions runs before the save. No
		/// AcceptChanges follows.
		/// </summary>
		public void DeleteUnidadGestion(UnidadGestion e)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
                    var mgr = new ProductoMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    mgr.DeleteUnidadGestion(e);
                    
					ctx.SaveChanges();
				}
			}
			catch (Exception exc)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
			}
		} //DeleteUnidadGestion

        /// <summary>
        /// Self-tracking save of a retail customer category, identical in shape to the other
        /// catalog saves.
        /// </summary>
        public void SaveCategoriaClienteRetail(CategoriaClienteRetail e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
            }
        }

        public void SaveTipoDocumento(TipoDocumento e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {                    
                    var documentoMgr = new DocumentoMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    // The document type goes through DocumentoMgr.SaveTipoDocumento instead of
                    // ApplyChanges, so the manager's handling runs first. The facade still owns
                    // the SaveChanges and the final AcceptChanges.
                    documentoMgr.SaveTipoDocumento(e);
                    
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
            }
        }

		/// <summary>
		/// Self-tracking save of a tax entity: ApplyChanges, SaveChanges, AcceptChanges.
		/// </summary>
		public void SaveImpuesto(Impuesto e)
		{
			try
			{
				using (var ctx = CreateNewContext())
				{
					ctx.ApplyChanges(e);
					ctx.SaveChanges();
					e.AcceptChanges();
				}
			}
			catch (Exception exc)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
			}
		} //SaveImpuesto

		public void SaveDeposito(Deposito e)
		{
			try
			{
				// The context is cast to MileLioEntities to get access to its Connection for the
				// explicit transaction.
				using (var ctx = CreateNewContext() as MileLioEntities)
				{
                    // BeginTransaction needs an open connection, so the connection is opened only
                    // when it is not already open.
                    if (ctx.Connection.State != ConnectionState.Open) ctx.Connection.Open();
                    // Disposing a DbTransaction that never reached Commit rolls it back. An
                    // exception from SaveDeposito therefore leaves nothing committed.
                    using (System.Data.Common.DbTransaction transaction = ctx.Connection.BeginTransaction())
                    {
                        var mgr = new SucursalMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                        mgr.SaveDeposito(e);
                        
                        // Commit is reached only when SaveDeposito returns normally. No
                        // SaveChanges is issued in this method.
                        transaction.Commit();
                    }
				}
			}
			catch (Exception exc)
			{
				throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
			}
		} //SaveDeposito

        /// <summary>
        /// Obtiene los depositos por campos de filtrado.
        /// </summary>
        /// <param name="nombre">Nombre del deposito.</param>
        /// <param name="codigo">Codigo de la sectorizacion.</param>
        /// <returns>Los depositos que concuerdan con el filtro.</returns>
        public List<DepositoSelectionData> SearchDepositosByFields(string nombre, string codigo, EntityID<Sucursal> idSucursal)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new SucursalMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    // Name, code and branch are forwarded to SucursalMgr, which applies the filter
                    // and builds the selection rows.
                    return mgr.SearchDepositosByFields(nombre, codigo, idSucursal);                    
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Obtiene el depósito por nombre/código
        /// </summary>
        public Deposito GetDeposito(string codigo, string nombre, QueryHelper qHelper = null)
        {
            var ctx = GetContext(qHelper);
            try
            {
                var mgr = new SucursalMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                // The manager is called with nombre first and codigo second, the reverse of this
                // method's parameter order.
                return mgr.GetDeposito(nombre, codigo);
            }
            catch (Exception e)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }//GetDeposito

        /// <summary>
        /// Este método se utiliza para insertar nuevas Entidades Estanterias, Estantes y Pasillos
        /// </summary>
        public static void NewPasillo(Deposito deposito, string nombre, int orden, int cantEstanteriasDer, int cantEstanteriasIzq, int cantEstantes)
        {
            try
            {
                // Static, with no context or caller scope. It only forwards the warehouse, aisle
                // name, order and counts to SucursalMgr.NewPasillo and routes failures through
                // BLExceptionHandler.
                SucursalMgr.NewPasillo(deposito, nombre, orden, cantEstanteriasDer, cantEstanteriasIzq, cantEstantes);
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        } //NewPasillo

        /// <summary>
        /// Este método es utilizado en el ServerFacade para poder insertar Estantes
        /// </summary>
        public static DepositoEstante AddEstante(Deposito deposito, DepositoPasillo pasillo, DepositoEstanteria estanteria, int orden)
        {
            try
            {
                // Static pass-through that returns the shelf built by SucursalMgr for the given
                // aisle, shelving unit and order. Any failure is translated before it is rethrown.
                return SucursalMgr.AddEstante(deposito, pasillo, estanteria, orden);
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }

        } //AddEstante

        /// <summary>
        /// Este método es utilizado en el ServerFacade para poder insertar Estanterias
        /// </summary>
        public static DepositoEstanteria AddEstanteria(Deposito deposito, DepositoPasillo pasillo, Lado lado, int orden)
        {
            try
            {
                // Static pass-through that returns the shelving unit built by SucursalMgr on the
                // given side of the aisle at the given order.
                return SucursalMgr.AddEstanteria(deposito, pasillo, lado, orden);
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        } //AddEstanteria
        
        public void SaveTipoEmpleado(TipoEmpleado e)
        {
            try
            {
                // Self-tracking save of an employee type, same sequence as the other catalog
                // saves.
                using (var ctx = CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
            }
        }

        /// <summary>
        /// realiza el guardado de los parámetros de instalación
        /// </summary>
        /// <param name="insert">lista con los parámetros a insertar</param>
        /// <param name="delete">lista con los parámetros a borrar</param>
        public void SaveParametroInstList(List<ParametroInst> insert, List<ParametroInst> delete)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Deletions are applied before inserts, and both lists must be non-null. A
                    // null list makes its foreach throw, and the handler wraps that exception.
                    foreach (ParametroInst e in delete)
                    {
                        // Each entry is flagged deleted before ApplyChanges, so the context issues
                        // a delete for it regardless of its earlier state.
                        e.MarkAsDeleted();
                        ctx.ApplyChanges<ParametroInst>(e);
                    }

                    foreach (ParametroInst e in insert)
                    {
                        // Entries in insert whose tracker is Unchanged are skipped, so only new or
                        // modified parameters reach the context.
                        if (e.ChangeTracker.State != ObjectState.Unchanged)
                        {
                            ctx.ApplyChanges(e);
                        }
                    }
                    // One SaveChanges covers the deletions and inserts together.
                    ctx.SaveChanges();
                    // Only the insert list is accepted afterwards. Objects from the delete list
                    // keep their Deleted marking.
                    insert.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        } //SaveParametroInstList

        public void SaveMotivoReimpresionDocumento(MotivoReimpresionDocumento e)
        {
            try
            {
                // Self-tracking save of a reprint reason: ApplyChanges, SaveChanges,
                // AcceptChanges.
                using (var ctx = CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc, e);
            }
        }

        public FacturaCompraSelectionData GetDatosCabezalFacturaCompra(EntityID<FacturaCompra> entityID)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // The ID is copied into a local, so the LINQ to Entities expression captures a
                    // plain long instead of a member of EntityID.
                    long idDoc = entityID.ID; //To Entity expression
                    // The projection fetches only the invoice date, internal series and number,
                    // and the supplier's name and code. FirstOrDefault returns null when no
                    // purchase invoice has that ID.
                    return ctx.FacturaCompraSet.Where(x => x.IDDocumento == idDoc).Select(x => new FacturaCompraSelectionData() { FechaDocumento = x.FechaDocumento,
                                                                                                                                SerieInterna = x.SerieInterna,
                                                                                                                                NumeroInterno = x.NumeroInterno, 
                                                                                                                                ProveedorNombre = x.Proveedor.Nombre, 
                                                                                                                                ProveedorCodigo = x.Proveedor.Codigo
                                                                                                                             }).FirstOrDefault();
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Metodo para guardar la lista de Tarjetas de Credito
        /// </summary>
        /// <param name="tarjetas"></param>
        /// <param name="tarjetasRemoved"></param>
        public void SaveTarjetaCreditoList(List<TarjetaCredito> tarjetas, List<TarjetaCredito> tarjetasRemoved)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Removed cards must be passed separately: each is flagged deleted before
                    // being applied, so the context deletes it.
                    foreach (var e in tarjetasRemoved)
                    {
                        e.MarkAsDeleted();
                        ctx.ApplyChanges(e);
                    }

                    // Cards in the main list are applied in whatever state their trackers hold,
                    // including unchanged ones.
                    tarjetas.ForEach(x => ctx.ApplyChanges(x));
                    ctx.SaveChanges();

                    // Only the main list is accepted after saving. Removed cards keep their
                    // Deleted marking.
                    tarjetas.ForEach(x => x.AcceptChanges());
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        } //SaveTarjetaCreditoList

        public void SaveIdentificacionTarjetaBanco(IdentificacionTarjetaBanco e)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    ctx.ApplyChanges(e);
                    ctx.SaveChanges();
                    e.AcceptChanges();
                }
            }
            catch (Exception exc)
            {
                // Unlike most save methods here, the handler receives only the exception, not the
                // entity.
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        } //SaveIdentificacionTarjetaBanco 

        public List<IConcileableTC> GetDllsConciliacionTC()
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var mgr = new ConfiguracionMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);

                    // ConfiguracionMgr supplies the reconciliation implementations as
                    // IConcileableTC objects. The list is returned to the caller after the context
                    // is disposed.
                    return mgr.GetDllsConciliacionTC();
                }
            }
            catch (Exception exc)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(exc);
            }
        }

        public Tuple<List<CuponesConciliacion>, List<CuponesConciliacion>> GetCuponesConciliacion(List<TipoConciliacion> tiposConciliacion, DateTime? fechaDesde, DateTime? fechaHasta, Moneda moneda,
                                                                                                                                                    List<TarjetaCredito> tarjetas, Sucursal sucursal, POS pos, QueryHelper qHelper = null)
        {
            // The context comes from the caller's helper and is released through DisposeIfNeeded
            // in finally, as in the other helper-based queries.
            var ctx = GetContext(qHelper);
            try
            {
                var mgr = new FacturacionMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);

                // The sucursal and pos arguments are the method parameters, separate from the
                // branch that scopes the manager. How the coupons are split into the tuple's two
                // lists is decided by FacturacionMgr.
                return mgr.GetCuponesConciliacion(tiposConciliacion, fechaDesde, fechaHasta, moneda, tarjetas, sucursal, pos);
            }
            catch (Exception e)
            {
                throw Common.BL.Utils.BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }
    }
}
