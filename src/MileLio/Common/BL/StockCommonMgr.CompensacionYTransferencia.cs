/*
 * Builds and reprices dispatch-note lines, totals a SKU's stock across locations, records
 * compensation and transfer stock movements, marks ordered quantities as not to be supplied, and
 * deletes dispatch notes. Pricing and cost conversion go through a ProductoCommonMgr built from
 * this manager's Context, CallerUser and Empresa. The two movement methods look up system-internal
 * movement types by code and pass each entry to CreateMovimientosStock with one shared timestamp.
 * The order update saves its changes before running the order-state procedure, so the procedure
 * sees the new quantities.
 */
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr : BLManager
    {

        /// <summary>
        /// Returns a new line for remitoActual and sets its quantity, prices, tax rate and SKU
        /// cost; when no cost is found, CostoSKU is left unset.
        /// </summary>
        internal RemitoLinea CreateRemitoLinea(EntityID<Sucursal> iDSucursal, SKUEmpresa skuEmp, Remito remitoActual, double cantidad, decimal precioUnitario, decimal precioUnitarioLista, decimal? tasa = null)
        {
            RemitoLinea rm = new RemitoLinea();
            rm.SKUEmpresa = skuEmp;
            rm.Remito = remitoActual;

            // A note already received without differences stores the quantity as received; any
            // other state stores it as the quantity to send.
            if (remitoActual.EstadoRemito == EstadoRemito.RECEPCIONADO_SIN_DIF)
            {
                rm.CantidadRecibida = cantidad;
            }
            else
            {
                rm.CantidadEnviar = cantidad;
            }
            rm.EsSaldo = skuEmp.EsSaldo;
            rm.PrecioUnitario = precioUnitario;
            rm.PrecioUnitarioLista = precioUnitarioLista;
            // An explicit tasa overrides the product's tax rate, so a caller can pass 0 to create
            // an untaxed line.
            if (tasa == null)
            {
                rm.Impuestos = (decimal)skuEmp.ProductoEmpresa.Impuesto.Tasa;
            }

            else
            {
                rm.Impuestos = (decimal)tasa;
            }


            Costo skuCosto = null;

            // A product flagged CostoNivelProducto shares one cost across its SKUs; otherwise each
            // SKU carries its own cost.
            if (skuEmp.ProductoEmpresa != null && skuEmp.ProductoEmpresa.CostoNivelProducto)
            {
                skuCosto = skuEmp.ProductoEmpresa.Costo;
            }
            else
            {
                skuCosto = skuEmp.Costo;
            }

            if (skuCosto != null)
            {
                // The cost is converted from its own currency into the company currency at the
                // interbank rate.
                rm.CostoSKU = new ProductoCommonMgr(this.Context, CallerUser, Empresa, Sucursal)
                    .ConvertPrecioCotizInterbancaria(skuCosto.CostoValor,
                    IDsHelper.GetReferenceEntityID<Costo, Moneda>(skuCosto, (x) => x.Moneda),
                    IDsHelper.GetEntityID<Moneda>(Empresa.Moneda));
            }

            return rm;
        }

        /// <summary>
        /// Reprices only lines without PrecioManual, so manually set prices survive; when sucursal
        /// is null, no line is changed.
        /// </summary>
        internal void ActualizarPreciosRemitoLinea(TrackableCollection<RemitoLinea> remitoLineas, Sucursal sucursal)
        {
            var prodMgr = new ProductoCommonMgr(this.Context, CallerUser, Empresa, sucursal);

            foreach (var rml in remitoLineas)
            {
                if (!rml.PrecioManual)
                {
                    decimal precioSKUconImpuestos = 0;

                    if (sucursal != null)
                    {
                        Moneda monedaPriceList;

                        // Falls back to this manager's company currency when the branch has no
                        // company or currency loaded.
                        if (sucursal.Empresa == null || sucursal.Empresa.Moneda == null)
                        {
                            System.Windows.WindowExtensions.BreakIntoDebugger();
                            monedaPriceList = this.Empresa.Moneda;
                        }
                        else
                        {
                            monedaPriceList = sucursal.Empresa.Moneda;
                        }

                        // With no currency available, the price stays 0 and both prices are
                        // written as 0.
                        if (monedaPriceList != null)
                        {
                            precioSKUconImpuestos = prodMgr.GetPrecioSKUEmpresaForFacturacion(rml.SKUEmpresa.ID, null, monedaPriceList, null, sucursal);
                        }

                        // Math.Round defaults to banker's rounding, so 2.345 becomes 2.34 and
                        // 2.355 becomes 2.36; unit and list price receive the same value.
                        rml.PrecioUnitario = Math.Round(precioSKUconImpuestos, 2);
                        rml.PrecioUnitarioLista = Math.Round(precioSKUconImpuestos, 2);
                    }

                }
            }

        }

        /// <summary>
        /// Adds up Cantidad over every location row of the SKU; a null id throws before any query
        /// runs.
        /// </summary>
        public double GetStockTotalSKUEmpresa(EntityID<SKUEmpresa> idSKUEmpresa)
        {
            if (idSKUEmpresa == null)
            {
                throw new ArgumentNullException("idSKUEmpresa");
            }

            var ids = idSKUEmpresa.ID;

            return this.Context.SKUEmpresaUbicacionSet.Where(x => x.IDSKUEmpresa == ids).SumIfAny(x => x.Cantidad);
        }

        /// <summary>
        /// For each SKU id and signed quantity, records one compensation movement at idUubicacion;
        /// a null or empty dictionary does nothing.
        /// </summary>
        internal void RealizarCompensacionStock(Dictionary<long, double> movimientosARealizar, EntityID<DepositoUbicacion> idUubicacion, string observaciones)
        {
            if (movimientosARealizar == null || movimientosARealizar.Count == 0)
            {
                return;
            }

            var fechaOperacion = DateTime.Now;

            // First throws InvalidOperationException if the internal movement type with that code
            // does not exist.
            TipoMovimientoStock tipoMovimientoPositivo = this.Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("COMPENSACION_STOCK_POSITIVO")).First();
            TipoMovimientoStock tipoMovimientoNegtivo = this.Context.TipoMovimientoStockSet.Where(x =>x.InternoSistema && x.Codigo.Equals("COMPENSACION_STOCK_NEGATIVO")).First();

            foreach (var mov in movimientosARealizar)
            {
                var skuEmpresa = this.Context.SKUEmpresaSet.SingleOrDefault(x => x.IDSKUEmpresa == mov.Key);

                // Only strictly positive values use the positive type, so 0 and negatives are
                // booked as negative movements; with -3, a negative movement of 3 is created.
                var tipoMovimientoId = mov.Value > 0 ? IDsHelper.GetEntityID(tipoMovimientoPositivo) : IDsHelper.GetEntityID(tipoMovimientoNegtivo);

                CreateMovimientosStock(skuEmpresa, tipoMovimientoId, idUubicacion, (decimal)Math.Abs(mov.Value), null, fechaOperacion, observaciones);
            }
        }

        /// <summary>
        /// Each entry becomes an outgoing movement at the origin followed by an incoming movement
        /// at the destination.
        /// </summary>
        internal void RealizarTransferenciaEntreDepositos(Dictionary<long, double> movimientosARealizar, EntityID<DepositoUbicacion> idUbicacionOrigen, EntityID<DepositoUbicacion> idUbicacionDestino, string observaciones)
        {
            if (movimientosARealizar == null || movimientosARealizar.Count == 0)
            {
                return;
            }

            var fechaOperacion = DateTime.Now;

            TipoMovimientoStock tipoMovimientoPositivo = this.Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("TRANSFERENCIA_STOCK_POSITIVO")).First();
            TipoMovimientoStock tipoMovimientoNegtivo = this.Context.TipoMovimientoStockSet.Where(x => x.InternoSistema && x.Codigo.Equals("TRANSFERENCIA_STOCK_NEGATIVO")).First();

            foreach (var mov in movimientosARealizar)
            {
                var skuEmpresa = this.Context.SKUEmpresaSet.SingleOrDefault(x => x.IDSKUEmpresa == mov.Key);

                // The sign is dropped, so 5 and -5 both move 5 units from origin to destination.
                CreateMovimientosStock(skuEmpresa, IDsHelper.GetEntityID(tipoMovimientoNegtivo), idUbicacionOrigen, (decimal)Math.Abs(mov.Value), null, fechaOperacion, observaciones, esMovimientoDePickingREpl: true);
                CreateMovimientosStock(skuEmpresa, IDsHelper.GetEntityID(tipoMovimientoPositivo), idUbicacionDestino, (decimal)Math.Abs(mov.Value), null, fechaOperacion, observaciones, esMovimientoDePickingREpl: true);

            }
        }

		/// <summary>
		/// Keys are order-line ids and values are quantities whose absolute value is added to
		/// CantidadNoAbastecer.
		/// </summary>
		internal void ActualizarCantidadesANoEnviarEnPedidos(Dictionary<long, double> pedidoSKuCantidades)
		{
            var idsPedidosSKU = pedidoSKuCantidades.Keys;

            List<PedidoSKU> skus = 
                Context.EmptyPedidoSKUSet.Where(x => idsPedidosSKU.Contains(x.IDPedidoProducto)).ToList();
            
            // Order ids are collected before the loop and made distinct, so each affected order's
            // state is recomputed once.
            var idsPedidos = skus.Select(x => x.IDPedido).Distinct().ToList();

            foreach (var skupedido in skus)
            {
                skupedido.CantidadNoAbastecer += Math.Abs(pedidoSKuCantidades[skupedido.ID]);

                this.Context.ApplyChanges(skupedido);
            }

            // Saving first lets SP_UPDATE_ESTADO_PEDIDO read the updated quantities when it
            // recalculates each order.
            this.Context.SaveChanges();
            
            foreach (var pedidoId in idsPedidos)
            {
                Context.ExecuteStoreProcedure(
                    "SP_UPDATE_ESTADO_PEDIDO",
                    30,
                    new StoredProcedureParameter(
                        "ID_PEDIDO",
                        pedidoId,
                        System.Data.DbType.Int64));
            }
		}

        /// <summary>
        /// Throws ArgumentNullException for a null id and EntityNotFoundException when no note has
        /// that document id.
        /// </summary>
        internal void DeleteRemito(EntityID<Remito> idRemito)
        {
            if (idRemito == null)
            {
                throw new ArgumentNullException("idRemito");
            }

            Remito rem = Context.EmptyRemitoSet.Where(x => x.IDDocumento == idRemito.ID).FirstOrDefault();

            if (rem == null)
            {
                throw new EntityNotFoundException(typeof(Remito), idRemito.ID);
            }

            // This method does not call SaveChanges; persisting the deletion is left to the
            // caller.
            Context.DeleteObject(rem);
        }
    }
}
