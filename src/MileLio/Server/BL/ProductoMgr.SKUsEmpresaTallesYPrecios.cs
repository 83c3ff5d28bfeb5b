/*
 * Server-side maintenance of company-level SKUs, per-branch stock levels, sizes, size sets and SKU
 * prices, all done through the shared Context of this partial manager. Deletions first check for
 * records that still reference the target and throw a BusinessException to block removal. Saves
 * either create new entities or change loaded ones, then hand each to Context.ApplyChanges to
 * persist it. Stock levels and prices are upserted: an existing row is updated in place, otherwise
 * a new one is created.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Server.BL.ParamObjects;

namespace MileLio.Server.BL
{

    internal partial class ProductoMgr : ServerBLManager
    {
   

        #region SKUs EMPRESA


        /// <summary>
        /// Deletes a company SKU only when no related collection holds any entry. Each collection
        /// is loaded only if not yet loaded and checked in turn, so loading stops at the first one
        /// in use. Every blocking case throws the same DeleteSKU_SKUUsado message, so the caller
        /// cannot tell which relation prevented the delete.
        /// </summary>
        internal void DeleteSKUEmpresa(EntityID<SKUEmpresa> skuEmpresaID)
        {
            if (skuEmpresaID == null)
                throw new ArgumentNullException("skuID");            

            // FirstOrDefault yields null for an unknown ID instead of throwing.
            var sku = (from x in Context.EmptySKUEmpresaSet where x.IDSKUEmpresa == skuEmpresaID.ID select x).FirstOrDefault();
            // An ID with no matching SKU counts as already deleted and returns without error.
            if (sku == null)
                return;

            // Verificar que el SKU no esté en ninguna tabla que me impida borrarlo (movimientos, etc)
            Context.LoadPropertiesIfNull(sku,
                (x) => x.MovimientosStock);
            if (sku.MovimientosStock.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);            
            
            Context.LoadPropertiesIfNull(sku,
                (x) => x.SurtidosLineas);
            if (sku.SurtidosLineas.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.Sucursales);
            if (sku.Sucursales.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.StockCierres);
            if (sku.StockCierres.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.SKUsOrden);
            if (sku.SKUsOrden.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.ResumenesStockActual);
            if (sku.ResumenesStockActual.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.ReservasMercaderia);
            if (sku.ReservasMercaderia.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.RemitosLineas);
            if (sku.RemitosLineas.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.PrestamosMercaderia);
            if (sku.PrestamosMercaderia.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.Liquidaciones);
            if (sku.Liquidaciones.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.Inventarios);
            if (sku.Inventarios.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.InsumosOrden);
            if (sku.InsumosOrden.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.Fallas);
            if (sku.Fallas.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);
            
            Context.LoadPropertiesIfNull(sku,
                (x) => x.FacturasLineas);
            if (sku.FacturasLineas.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);
                       
            Context.LoadPropertiesIfNull(sku,
                (x) => x.EntregasParciales);

            if (sku.EntregasParciales.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            Context.LoadPropertiesIfNull(sku,
                (x) => x.CartonsSKUs);
            if (sku.CartonsSKUs.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);
            
            Context.LoadPropertiesIfNull(sku,
                (x) => x.AsuntosCliente);
            if (sku.AsuntosCliente.Any())
                throw new BusinessException(ExceptionsMsgs.DeleteSKU_SKUUsado, ExceptionType.ERROR);

            // Reached only after all sixteen collections proved empty.
            Context.DeleteObject(sku);
            Context.ApplyChanges(sku);
        }

      

   

        #endregion

        /// <summary>
        /// Writes the reorder point, minimum stock and maximum stock for every SKU matching the
        /// filter, at every branch listed in the data. For example, 3 matching SKUs and 2 branches
        /// give 6 SKUSucursal rows created or updated.
        /// </summary>
        internal void SaveConfiguracionNivelStock(ProductoFilterParam filter, List<SKUNivelStock> data, List<Calidad> allCalidades, List<UnidadGestion> allUnidadesGestion)
        {
            var skus = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).GetSKUsEmpresaByFilter(allCalidades, allUnidadesGestion, false, false, filter, null, false, null, false);

            var ids = skus.Select(x => x.ID).ToList();

            // Loads all existing branch rows for the matched SKUs in one query, so the inner loop
            // can match them in memory.
            var skusSucursal = Context.EmptySKUSucursalSet.Where(x => ids.Contains(x.IDSKUEmpresa)).ToList();

            // data must hold one entry of each of the three types; First throws
            // InvalidOperationException if any is missing.
            var ppSuc = data.Where(x => x.Type == SKUNivelStockType.PUNTO_PEDIDO).First();
            var stockMinSuc = data.Where(x => x.Type == SKUNivelStockType.MIN_STOCK).First();
            var stockMaxSuc = data.Where(x => x.Type == SKUNivelStockType.MAX_STOCK).First();


            foreach (var sku in skus)
            {
                // Branch keys come from the first entry only, so the other two entries must
                // contain the same keys or their indexers throw KeyNotFoundException.
                foreach (var suc in data[0].Data.Keys)
                {
                    var pp = ppSuc.Data[suc];
                    var stockMin = stockMinSuc.Data[suc];
                    var stockMax = stockMaxSuc.Data[suc];

                    var skuSuc = skusSucursal.Where(x => x.IDSKUEmpresa == sku.ID && x.IDSucursal == suc.IDSucursal).FirstOrDefault();
                    // No row yet for this SKU and branch, so a new one is created with its two
                    // keys set.
                    if(skuSuc == null)
                        skuSuc = new SKUSucursal() { IDSKUEmpresa = sku.ID, IDSucursal = suc.IDSucursal };

                    // Tracking starts before the three assignments so they are recorded as changes
                    // when ApplyChanges runs.
                    skuSuc.StartTracking();
                    skuSuc.PuntoPedido = pp;
                    skuSuc.StockMaximo = stockMax;
                    skuSuc.StockMinimo = stockMin;

                    Context.ApplyChanges<SKUSucursal>(skuSuc);
                }
            }
        }

        #region Talles

        /// <summary>
        /// The entity's own tracked state decides whether ApplyChanges inserts, updates or deletes
        /// it.
        /// </summary>
        internal void SaveTalle(Talle e)
        {
            Context.ApplyChanges<Talle>(e);
        }

        internal void DeleteTalle(Talle e)
        {
            // A size still used by any SKU cannot be deleted.
            if (Context.EmptySKUSet.Where(x => x.IDTalle == e.ID).Any())
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteTalleWithSKUs"), ExceptionType.ERROR);
            }
            // Marking the entity deleted is what makes ApplyChanges remove it.
            e.MarkAsDeleted();
            Context.ApplyChanges(e);
        }

        #endregion

        #region Talleria

        internal void DeleteTalleriaProducto(TalleriaProducto e)
        {
            // A size set still assigned to any product cannot be deleted.
            if (Context.EmptyProductoSet.Where(x => x.IDTalleria == e.ID).Any())
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteTalleriaWithProducto"), ExceptionType.ERROR);
            }
            e.MarkAsDeleted();
            Context.ApplyChanges(e);
        }


        #endregion

        #region ListasPrecio

        /// <summary>
        /// Applies edited prices in three cases: a change without an ID becomes a new price, an
        /// inherited price becomes a new price for the given list and SKU, and any other change
        /// updates its existing row. For example, changes with IDs 0, 12 (inherited) and 15 give
        /// two inserts and one update of row 15; only row 15 is fetched.
        /// </summary>
        internal void SaveEdicionPrecios(List<SKUPrecioEdit> changes)
        {
            // Only rows that will be modified in place are fetched; new and inherited entries need
            // no existing row.
            var preciosEditedIDs = changes.Where(x => x.IDPrecioSKU > 0 && !x.EsHeredado).Select(x => x.IDPrecioSKU).ToList();
            var preciosEdited = Context.EmptyPrecioSKUSet.Where(x => preciosEditedIDs.Contains(x.IDPrecioSKU)).ToList();

            foreach (var precio in changes)
            {
                if (precio.IDPrecioSKU <= 0)
                {
                    var precioSKU = new PrecioSKU() { IDListaPrecio = precio.IDListaPrecio, IDSKUEmpresa = precio.IDSKUEmpresa, Precio = precio.Precio };
                    Context.ApplyChanges(precioSKU);
                }
                else
                {
                    // Se genera un nuevo precio para no modificar el precio especial de un cliente
                    if (precio.EsHeredado)
                    {
                        var precioSKU = new PrecioSKU() { IDListaPrecio = precio.IDListaPrecio, IDSKUEmpresa = precio.IDSKUEmpresa, Precio = precio.Precio };
                        Context.ApplyChanges(precioSKU);
                    }
                    else
                    {
                        // An ID not found among the fetched rows is skipped without error.
                        var precioSKU = preciosEdited.Where(x => x.IDPrecioSKU == precio.IDPrecioSKU).FirstOrDefault();
                        if (precioSKU != null)
                        {
                            precioSKU.Precio = precio.Precio;
                            Context.ApplyChanges(precioSKU);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns active price lists of the common type for product editing. With a current
        /// company set, only that company's lists are returned; without one, lists of every company
        /// are returned.
        /// </summary>
        internal List<ListaPrecio> GetListasPreciosForProductoEdit()
        {
            if (Empresa != null)
            {
                return Context.ListaPrecioSet.Where(x => x.IDEmpresa == Empresa.ID && x.tTipoPrecios == (int)TipoPreciosLista.COMUN && x.Activa).ToList();
            }
            else
            {
                return Context.ListaPrecioSet.Where(x => x.tTipoPrecios == (int)TipoPreciosLista.COMUN && x.Activa).ToList();
            }
        }

        #endregion
    }
}
