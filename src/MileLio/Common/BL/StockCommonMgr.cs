/*
 * Records stock movements against warehouse locations, checking each one before it is handed to
 * the entity context. Overloads that take IDs or entities build a MovimientoStock and fill its
 * branch from the location's warehouse. They all end in the overload that checks and applies the
 * movement: it needs a company, a location, a movement type, a document when the type demands one,
 * and a date not blocked by a stock closing or an open inventory. A movement for an SKU that does
 * not count stock is replaced by one movement per component. The batch overload checks dates once
 * for a single warehouse and then applies each movement without checking again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons;
using System.Data.Entity.Core.Objects;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {
        private const int CIFRAS_REDONDEO = 2;
		private const string TipoMovStockRecepcionEntregaParcialCode = "RECP_ORDEN";

        [DebuggerStepThrough]
        public StockCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }

        /// <summary>
        /// Returns the latest closing of the warehouse whose FechaCierre is strictly before fecha,
        /// or null when there is none; includeSKUs eager-loads the closing's SKUs. It requires a
        /// company context and throws otherwise.
        /// </summary>
        private StockCierre GetUltimoCierreStockAnteriorAFecha(long idDeposito, DateTime? fecha, bool includeSKUs)
        {
            if (Empresa == null)
            {
                throw new ErrorDeProgramacionException("Llamado a GetUltimoCierreStock logueado como Grupo Comercial");
            }

            // A missing date becomes now plus twenty years, so every closing up to that point
            // qualifies and the result is in effect the most recent closing.
            if (!fecha.HasValue) fecha = DateTime.Now.AddYears(20);

            IQueryable<StockCierre> query = Context.StockCierreSet;
            if (includeSKUs)
            {
                query = query.Include(x => x.SKUs);
            }
            // Sorting descending and taking the first row picks the newest closing that passes the
            // filter; a closing exactly at fecha is excluded.
            return query.Where(s => s.IDDeposito == idDeposito && s.FechaCierre < fecha.Value)
                                    .OrderByDescending(s => s.FechaCierre)
                                    .FirstOrDefault();            

        }

        /// <summary>
        /// Passes no date, so the result is the warehouse's most recent closing.
        /// CheckDateForCreateMovimientoStock relies on this.
        /// </summary>
        public StockCierre GetUltimoCierreStock(long idDeposito, bool includeSKUs)
        {
            return GetUltimoCierreStockAnteriorAFecha(idDeposito, null, includeSKUs);
        }
       
        /// <summary>
        /// Each of these lookups finds a system-internal movement type by a fixed code; First
        /// throws if that code is not present in the table.
        /// </summary>
        private TipoMovimientoStock GetTipoMovimientoAjusteDeStockDifRemito(bool positivo)
        {
            if (positivo)
            {
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("AJUSTE_DIF_REMITO_POS")).First();
            }
            else
            {
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("AJUSTE_DIF_REMITO_NEG")).First();
            }
        }

        private TipoMovimientoStock GetTipoMovimientoAperturaPack(bool apertura)
        {
            if (apertura)
            {
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("PACK_APERTURA")).First();
            }
            else
            {
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("PACK_CREAR")).First();
            }
        }
        public TipoMovimientoStock GetTipoMovimientoHold()
        {
            return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("HOLD")).First();
        }
        private TipoMovimientoStock GetTipoMovimientoPasajeDeCalidad(bool positivo)
        {
            if (positivo)
            {
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("PASAJE_CALIDAD_POS")).First();
            }
            else
            {
                return Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("PASAJE_CALIDAD_NEG")).First();
            }
        }

        //Utilizado en los flujos de de carton, remito y compromiso, y que generan movimiento de stock
        public void CreateMovimientosStock(EntityID<SKUEmpresa> idSkuEmpresa, EntityID<TipoMovimientoStock> idTipoMovimientoStock, EntityID<DepositoUbicacion> idUbicacion, decimal cantidad, 
            EntityID<Documento> idDocumento, DateTime fechaMovimiento, string observaciones)
        {
            if (idSkuEmpresa == null)
                throw new ArgumentNullException("idSkuEmpresa");

            // A missing SKU gives null here, and the next overload then throws
            // ArgumentNullException for skuEmpresa, not EntityNotFoundException as the
            // delivery-order overload does.
            var skuE = Context.SKUEmpresaSet.SingleOrDefault(x => x.IDSKUEmpresa == idSkuEmpresa.ID);
            CreateMovimientosStock(skuE, idTipoMovimientoStock, idUbicacion, cantidad, idDocumento, fechaMovimiento, observaciones);
        }

        public void CreateMovimientosStock(SKUEmpresa skuEmpresa, EntityID<TipoMovimientoStock> idTipoMovimientoStock, EntityID<DepositoUbicacion> idUbicacion, decimal cantidad,
            EntityID<Documento> idDocumento, DateTime fechaMovimiento, string observaciones)
        {
            if (idTipoMovimientoStock == null)
                throw new ArgumentNullException("idTipoMovimientoStock");

            if (idUbicacion == null)
                throw new ArgumentNullException("idUbicacion");

            if (skuEmpresa == null)
                throw new ArgumentNullException("skuEmpresa");


            // The branch is taken from the warehouse that owns the location; First throws if the
            // location ID does not exist.
            var idSucursalCalc = Context.EmptyDepositoUbicacionSet.Where(x => x.IDDepositoUbicacion == idUbicacion.ID).Select(x => x.Deposito.IDSucursal).First();

            // The movement type entity is loaded here, so the central overload reads
            // RequiereDocumento from it instead of querying again.
            var movimiento = new MovimientoStock
                        {
                            Cantidad = cantidad,
                            IDDocumento = idDocumento.GetIDOrNull(),
                            Fecha = fechaMovimiento,                            
                            IDUbicacion = idUbicacion.ID,
                            IDTipoMovimiento = idTipoMovimientoStock.ID,
                            TipoMovimiento = Context.TipoMovimientoStockSet.Where(x => x.IDTipoMovimientoStock == idTipoMovimientoStock.ID).First(),
                            SKUEmpresa = skuEmpresa,
                            IDSKUEmpresa = (skuEmpresa != null) ? skuEmpresa.ID : 0,
                            IDUsrResponsable = CallerUser.ID,
                            Observaciones = observaciones,
                            IDSucursal = idSucursalCalc
                        };

            // Closing-date checking is on, so a movement dated before the warehouse's last closing
            // or an open inventory is rejected.
            CreateMovimientosStock(movimiento, true);
        }

        //Utilizado en los flujos de entrega parcial, que generan movimiento de stock
        public void CreateMovimientosStock(EntityID<SKUEmpresa> idSkuEmpresa, EntityID<TipoMovimientoStock> idTipoMovimientoStock, EntityID<DepositoUbicacion> idUbicacion, decimal cantidad,
            OrdenEntregaParcial ordenEntregaParcial, DateTime fechaMovimiento, string observaciones, bool setEntregaReference = true)
        {
            if (idSkuEmpresa == null)
                throw new ArgumentNullException("idSkuEmpresa");

            var skuE = Context.SKUEmpresaSet.SingleOrDefault(x => x.IDSKUEmpresa == idSkuEmpresa.ID);
            if (skuE == null)
            {
                throw new EntityNotFoundException(typeof(SKUEmpresa), idSkuEmpresa.ID);
            }

            // insertProcessId is passed as false explicitly, so movements created through this
            // overload never get the Dato4 timestamp.
            CreateMovimientosStock(skuE, idTipoMovimientoStock, idUbicacion, cantidad, ordenEntregaParcial, fechaMovimiento, observaciones, setEntregaReference, false);
        }

        public void CreateMovimientosStock(SKUEmpresa skuEmpresa, EntityID<TipoMovimientoStock> idTipoMovimientoStock, EntityID<DepositoUbicacion> idUbicacion, decimal cantidad,
            OrdenEntregaParcial ordenEntregaParcial, DateTime fechaMovimiento, string observaciones, bool setEntregaReference = true, bool insertProcessId = false, bool esMovimientoDePickingREpl = false)
        {
            if (idTipoMovimientoStock == null)
                throw new ArgumentNullException("idTipoMovimientoStock");

            if (idUbicacion == null)
                throw new ArgumentNullException("idUbicacion");

            if (skuEmpresa == null)
                throw new ArgumentNullException("skuEmpresa");

            // Same branch lookup as the document overload; First throws for an unknown location.
            var idSucursalCalc = Context.EmptyDepositoUbicacionSet
				.Where(x => x.IDDepositoUbicacion == idUbicacion.ID)
				.Select(x => x.Deposito.IDSucursal).First();

			// No document is attached. IDDocumento keeps its default, so a movement type that
			// requires a document fails in the central overload. When insertProcessId is set,
			// Dato4 gets the current local time in yyyyMMddHHmmss format; otherwise it is an empty
			// string.
			var movimiento = new MovimientoStock
			{
				Cantidad = cantidad,
				Fecha = fechaMovimiento,
				IDUbicacion = idUbicacion.ID,
				IDTipoMovimiento = idTipoMovimientoStock.ID,
				TipoMovimiento = Context.TipoMovimientoStockSet.Where(x => x.IDTipoMovimientoStock == idTipoMovimientoStock.ID).First(),
				SKUEmpresa = skuEmpresa,
				IDSKUEmpresa = (skuEmpresa != null) ? skuEmpresa.ID : 0,
				IDUsrResponsable = CallerUser.ID,
				Observaciones = observaciones,
				Documento = null,
				IDSucursal = idSucursalCalc,
				Dato4 = (insertProcessId ? DateTime.Now.ToString("yyyyMMddHHmmss") : "")
            };


			// When setEntregaReference is false, the order passed in is ignored and the movement
			// is not linked to any delivery order.
			if (setEntregaReference)
			{
				movimiento.OrdenEntregaParcial = ordenEntregaParcial;
			}

			CreateMovimientosStock(movimiento, true);
        }

        /// <summary>
        /// All other overloads end here. The movement is validated, given a branch if it lacks one,
        /// and then applied to Context. For a non-stock SKU it is exploded into component movements
        /// instead. Nothing is saved to the database in this method.
        /// </summary>
        public void CreateMovimientosStock(MovimientoStock movimiento, bool checkFechaCierreStock = true, bool releaseStock = false)
        {
            // Both the location and the movement type must resolve to a positive reference ID
            // before any lookup that depends on them runs.
            if(movimiento.ReferenceID(x => x.Ubicacion) <= 0)
            {
                throw new ErrorDeProgramacionException("Llamada a CreateMovimientosStock con Ubicación en null");
            }

            if (Empresa == null)
            {
                throw new ErrorDeProgramacionException("No se puede hacer un movimiento de Stock estando logueado como Grupo Comercial");
            }

            if(movimiento.ReferenceID(x => x.TipoMovimiento) <= 0)
            {
                throw new ErrorDeProgramacionException("Llamada a CreateMovimientosStock con TipoMovimientoStock en null");
            }

            bool requiereDocumento = false;
            // The loaded type is used when available; otherwise only the RequiereDocumento flag is
            // queried by ID, to avoid loading the whole entity.
            if (movimiento.TipoMovimiento != null)
            {
                requiereDocumento = movimiento.TipoMovimiento.RequiereDocumento;
            }
            else
            {
                var idTipoMovimientoStock = (long)movimiento.IDTipoMovimiento;
                requiereDocumento = Context.EmptyTipoMovimientoStockSet.Where(x => x.IDTipoMovimientoStock == idTipoMovimientoStock)
                                                                   .Select(x => x.RequiereDocumento).First();
            }

            // A document counts as present if either the navigation property is set or IDDocumento
            // is positive.
            if (requiereDocumento && movimiento.Documento == null && (movimiento.IDDocumento == null || movimiento.IDDocumento <= 0))
            {
                throw new BusinessException(" El Tipo de Movimiento: " + movimiento.TipoMovimiento.Nombre + " requiere un Documento que respalde la transacción");
            }

            // Callers that have already validated the date for the warehouse pass false, as the
            // batch overload does, to avoid a second closing and inventory lookup.
            if (checkFechaCierreStock)
            {
                long idDeposito;
                // The warehouse comes from the loaded location if there is one; otherwise it is
                // queried through the location ID.
                if (movimiento.Ubicacion != null)
                {
                    idDeposito = movimiento.Ubicacion.IDDeposito;
                }
                else
                {
                    idDeposito = Context.EmptyDepositoUbicacionSet.Where(x => x.IDDepositoUbicacion == movimiento.IDUbicacion)
                                                                    .Select(x => x.IDDeposito).First();
                }

                CheckDateForCreateMovimientoStock(idDeposito, movimiento.Fecha);
            }


            bool contabilizaStock = false;
            // ContabilizaStock decides whether this SKU holds stock itself or stands for a set of
            // component SKUs. It is read from memory when loaded and queried otherwise.
            if (movimiento.SKUEmpresa != null && movimiento.SKUEmpresa.SKU != null)
            {
                contabilizaStock = movimiento.SKUEmpresa.SKU.ContabilizaStock;
            }
            else
            {
                var idSKU = movimiento.ReferenceID(s => s.SKUEmpresa);
                contabilizaStock = Context._EmptySKUEmpresaSet.Where(x => x.IDSKUEmpresa == idSKU).Select(x => x.SKU.ContabilizaStock).First();
            }

            // Zero means no branch was set. Movements built outside this class get it from the
            // location's warehouse, just as the builder overloads do.
            if (movimiento.IDSucursal == 0)
            {
                var idSucursalCalc = Context.EmptyDepositoUbicacionSet.Where(x => x.IDDepositoUbicacion == movimiento.IDUbicacion)
                                                                .Select(x => x.Deposito.IDSucursal).First();
                movimiento.IDSucursal = idSucursalCalc;
            }


            // Stock-counting SKUs are applied as they are.
            if (contabilizaStock)
            {
                Context.ApplyChanges(movimiento);
            }
            else
            {
                List<SKUComponente> componentes;
                // A new SKU entity is not yet in the database, so its components are read from the
                // in-memory collection; an existing SKU's components are queried.
                if (movimiento.SKUEmpresa != null && movimiento.SKUEmpresa.IsNewEntity())
                {
                    componentes = movimiento.SKUEmpresa.Componentes.ToList();
                }
                else
                {
                    componentes = Context.EmptySKUEmpresaSet.Where(x => x.IDSKUEmpresa == movimiento.IDSKUEmpresa)
                                                        .Select(x => x.Componentes).First().ToList();
                }
                
                foreach (var componente in componentes)
                {
                    // Each component movement copies every reference of the original. Its quantity
                    // is scaled by the component's per-unit quantity: a movement of 3 units of an
                    // SKU whose component has Cantidad 2 gives a component movement of 6.
                    // Component movements are applied directly, without another component
                    // expansion or date check.
                    var movComp = new MovimientoStock
                    {
                        Cantidad = movimiento.Cantidad * (decimal)componente.Cantidad,
                        SKUEmpresa = componente.Componente,
                        IDSKUEmpresa = componente.IDComponente,
                        Documento = movimiento.Documento,
                        IDDocumento = movimiento.IDDocumento,
                        Fecha = movimiento.Fecha,
                        Ubicacion = movimiento.Ubicacion,
                        IDUbicacion = movimiento.IDUbicacion,
                        TipoMovimiento = movimiento.TipoMovimiento,
                        IDTipoMovimiento = movimiento.IDTipoMovimiento,
                        Usuario = movimiento.Usuario,
                        IDUsrResponsable = movimiento.IDUsrResponsable,
                        Observaciones = movimiento.Observaciones,
                        RemitoLinea = movimiento.RemitoLinea,
                        IDRemitoLinea = movimiento.IDRemitoLinea,
                        Carton = movimiento.Carton,
                        IDCarton = movimiento.IDCarton,
                        IDSucursal = movimiento.IDSucursal,
                        OrdenEntregaParcial = movimiento.OrdenEntregaParcial,
                        Dato4 = movimiento.Dato4,
                    };
                    Context.ApplyChanges(movComp);
                }
                // The original movement is marked deleted, so only the component movements remain
                // in the context.
                movimiento.MarkAsDeleted();
            }
        }

        /// <summary>
        /// Crea varios movimientos de stock chequeando que los mismos respeten las fechas de cierres de stock y que sean todos para el mismo depósito
        /// </summary>
        /// <param name="movimientos"></param>
        public void CreateMovimientosStock(List<MovimientoStock> movimientos)
        {
            // A null or empty list does nothing.
            if (movimientos == null || movimientos.Count == 0)
            {
                return;
            }

            var depositos = new List<long>();
            // For movements without a loaded location, the warehouse IDs are fetched in one query
            // over their location IDs; loaded locations supply theirs directly.
            var ubicacionesACargarDepositos = movimientos.Where(x => x.Ubicacion == null).Select(x => x.IDUbicacion).ToList();
            if (ubicacionesACargarDepositos.Any())
            {
                depositos = Context.EmptyDepositoUbicacionSet.Where(x => ubicacionesACargarDepositos.Contains(x.IDDepositoUbicacion))
                                                        .Select(x => x.IDDeposito).ToList();
            }
            depositos.AddRange(movimientos.Where(x => x.Ubicacion != null).Select(x => x.Ubicacion.IDDeposito).ToList());
                                    
            // Duplicates are removed, so many movements in the same warehouse leave one ID. More
            // than one distinct warehouse is rejected before anything is applied.
            depositos = depositos.Distinct().ToList();
            if (depositos.Count > 1)
            {
                throw new ErrorDeProgramacionException("No se pueden crear Movimientos de Stock en forma masiva para depósitos distintos");
            }

            var idDeposito = depositos.First();
            // Checking only the earliest date covers the whole batch. If the closing is not after
            // the earliest date, it is not after any later one. If no open inventory started after
            // the earliest date, none started after a later date either.
            var fecha = movimientos.OrderBy(x => x.Fecha).First().Fecha;
            CheckDateForCreateMovimientoStock(idDeposito, fecha);

            //odio los foreach pero no podemos usar un ToDictionary en caso de que existan movimientos duplicados
           foreach (var mov in movimientos)
            {
                // false skips the per-movement date check, which the single check above already
                // covered.
                CreateMovimientosStock(mov, false);
            }
        }

        /// <summary>
        /// Moves a quality change as two undocumented movements at the same location, dated now.
        /// The origin SKU gets the negative quality-pass type and the destination SKU the positive
        /// one. The same quantity is passed unchanged to both.
        /// </summary>
        public void GenerarMovimientoDeStockPorPaseCalidad(SKUEmpresa skuOrigen, SKUEmpresa skuDestino,
            int cantidadAPasar, DepositoUbicacion ubicacionMovimiento, string observaciones)
        {
            var tipoMovimientoStock = GetTipoMovimientoPasajeDeCalidad(false);
            var tipoMovimientoStock2 = GetTipoMovimientoPasajeDeCalidad(true);            

            CreateMovimientosStock(skuOrigen,
                tipoMovimientoStock.GetEntityID(), 
                ubicacionMovimiento.GetEntityID(), 
                cantidadAPasar,
                (EntityID<Documento>)null,
                DateTime.Now,
                observaciones);

            CreateMovimientosStock(skuDestino,
                tipoMovimientoStock2.GetEntityID(),
                ubicacionMovimiento.GetEntityID(),
                cantidadAPasar,
                (EntityID<Documento>)null,
                DateTime.Now,
                observaciones);            
        }

        /// <summary>
        /// Throws BusinessException with the warehouse name when the movement date is before the
        /// warehouse's latest closing or before an open inventory started.
        /// </summary>
        private void CheckDateForCreateMovimientoStock(long idDeposito, DateTime fechaMovimiento)
        {
            // Zero is treated as a missing warehouse and reported as a null argument.
            if (idDeposito == 0)
            {
                throw new ArgumentNullException("idDeposito");
            }

            StockCierre ultimoCierreStock = GetUltimoCierreStock(idDeposito, false);

            // An inventory with no FechaFin is still open. It blocks only movements dated before
            // its FechaInicio.
            bool existeInventarioEnCurso = Context.EmptyInventarioSet.Any(x => x.IDDeposito == idDeposito &&
                                                                           x.FechaFin == null &&
                                                                           x.FechaInicio > fechaMovimiento);
            // A closing dated exactly at the movement date does not block it; only a later closing
            // does. When both conditions hold, the open-inventory message is the one thrown.
            if ((ultimoCierreStock != null && ultimoCierreStock.FechaCierre.CompareTo(fechaMovimiento) > 0) ||
                existeInventarioEnCurso)
            {
                var deposito = Context.EmptyDepositoSet.Where(x => x.IDDeposito == idDeposito).Select(x => x.Nombre).First();
                if (existeInventarioEnCurso)
                {
                    //Inventario en progreso
                    throw new BusinessException(String.Format(Messages.CanNotCreateMovimientoStockBeforeOpenInventario, deposito));
                }

                throw new BusinessException(String.Format(Messages.CanNotCreateMovimientoStockBeforeCierreStock, 
                                                        deposito,
                                                        ultimoCierreStock.FechaCierre));
            }
        }

        /// <summary>
		/// Recupera los movimientos de stock de un SKU
		/// </summary>
		/// <param name="idSKUEmpresa"></param>
		/// <param name="fechaDesde"></param>
		/// <param name="fechaHasta"></param>
		/// <returns></returns>
		public List<MovimientoStockSelectionData> GetAllMovimientosDeStock(EntityID<SKUEmpresa> idSKUEmpresa, EntityID<Deposito> idDeposito, DateTime fechaDesde, DateTime fechaHasta, List<UnidadGestion> allUnidadesGestionFiltradas, bool usarHoras = false)
        {
            // Wraps the single SKU ID in a product filter and hands it to the broader overload
            // together with the warehouse, the date range, the management units and the usarHoras
            // flag.
            var productos = new ParamObjects.ProductoFilterParam(new List<long>() { idSKUEmpresa.ID });

            return GetAllMovimientosDeStock(productos, true, null, idDeposito, fechaDesde, fechaHasta, allUnidadesGestionFiltradas, usarHoras, null);
        }
    }
}
