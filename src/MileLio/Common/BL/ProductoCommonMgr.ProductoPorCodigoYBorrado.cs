/*
 * Finds a company's SKU by ID or barcode, or a product or company product by internal code,
 * loading related entities afterward as the caller needs them. Removing a company product first
 * rejects missing records and any with stock, then picks physical or soft deletion. All queries
 * and changes go through the shared Context, and company scoping uses the manager's Empresa.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        public SKUEmpresa? GetSKUEmpresaForFacturacion(EntityID<SKUEmpresa>? id, string codigoBarras,
            List<Calidad> calidadesFiltrar, List<UnidadGestion> unidadesFiltrar, bool includeSustitutoYRelacionados = false) {

            var sKUEmpresa = default(SKUEmpresa?);

            // A non-null ID wins over the barcode; with no ID, the single barcode is wrapped in a
            // list and the first match under the quality and unit filters is used.
            if (id is not null)
            {
                sKUEmpresa = this.GetSKUEmpresaByID(id, true, false, false);
            }
            else {
                sKUEmpresa = GetSKUsEmpresaByCodigoBarras(new List<string> { codigoBarras }, calidadesFiltrar, unidadesFiltrar).FirstOrDefault();
            }
            
            if (sKUEmpresa is not null)
            {
                // The company product's tax, cost, product, properties and supplier are loaded
                // next, so it must be loaded here first.
                Context.LoadPropertiesIfNull(sKUEmpresa, x => x.Costo, x => x.ProductoEmpresa,
                    x => x.Propiedades);
                Context.LoadPropertiesIfNull(sKUEmpresa!.ProductoEmpresa, x => x.Impuesto, x => x.Costo, x => x.Producto,
                    x => x.Propiedades, x => x.Proveedor);
                // The substitute product, related products and their main images are loaded only
                // when the caller asks for them.
                if (includeSustitutoYRelacionados)
                {
                    Context.LoadPropertiesIfNull(sKUEmpresa.ProductoEmpresa.Producto, x => x.ProductoSustituto, x => x.ProductosRelacionadosOrigen, 
                        x => x.ProductoSustituto!.ImagenPrincipal, x => x.ProductosRelacionadosOrigen[0].ProductoDestino,
                        x => x.ProductosRelacionadosOrigen[0].ProductoDestino.ImagenPrincipal);
                }
            }
            
            return sKUEmpresa;
        }
        public Producto? GetProductoByCodigo(string cod)
        {
            return Context.ProductoSet.Include(x => x.ProductosEmpresa).Where(p => p.CodigoInterno == cod).FirstOrDefault();
        }

        public ProductoEmpresa? GetProductoEmpresaByCodigo(string cod, bool includeCategorias = false)
        {
            // Results are limited to the manager's own company; the first match or null is
            // returned.
            var productoEmpresa = Context.EmptyProductoEmpresaSet.Include(x => x.Producto).Where(p => p.Producto.CodigoInterno == cod && p.Empresa.IDEmpresa == this.Empresa.IDEmpresa).FirstOrDefault();

            if(productoEmpresa is not null && includeCategorias) {
                Context.LoadPropertiesIfNull(productoEmpresa.Producto, x => x.ValoresCategoria);
            }

            return productoEmpresa;
        }

        internal void DeleteProductoEmpresa(EntityID<ProductoEmpresa> idProducto)
        {
            if (idProducto == null)
            {
                throw new ArgumentNullException("idProducto");
            }

            var productoEmpresa = Context.ProductoEmpresaSet.Where(x => x.IDProductoEmpresa == idProducto.ID).FirstOrDefault();
            if (productoEmpresa == null)
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("ProductoNotFound", idProducto.ID), ExceptionType.ERROR);
            }

            var stockMgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // Deletion is refused if any stock row for the product is not all zero.
            if (stockMgr.GetConsultaStockProducto(productoEmpresa.IDProductoEmpresa).Any(x => false == x.AreAllZero()))
            {
                throw new BusinessException(ResourceHelper.GetExceptionMsg("CannotDeleteProductoWithStock"), ExceptionType.ERROR);
            }

            Context.LoadPropertiesIfNull(productoEmpresa, x => x.SKUsEmpresa);
            // This is true only when exactly one company product exists for the underlying
            // product.
            bool firstProductoEmpresa = Context._ProductoEmpresaSet.Where(x => x.IDProducto == productoEmpresa.IDProducto).Count() == 1;
            var idsSKUEmpresa = productoEmpresa.SKUsEmpresa.Select(x => x.IDSKUEmpresa).ToList();
            // Any stock movement on any of this company product's SKUs counts as a transaction.
            bool transactionsOnProduct = Context.EmptyMovimientoStockSet.Where(x => idsSKUEmpresa.Contains(x.IDSKUEmpresa)).Any();
            // Physical deletion needs both conditions. For example, with one company product and
            // no movements, its SKUs and the product are deleted; a second company product or a
            // single movement leads to the soft-delete branch.
            if (firstProductoEmpresa && false == transactionsOnProduct)
            {
                var skus = productoEmpresa.SKUsEmpresa.ToList();
                foreach (var sku in skus)
                {
                    Context.DeleteObject(sku);
                }
                Context.DeleteObject(productoEmpresa.Producto);
            }
            else
            {
                // In a soft delete, only SKU rows belonging to this company product's company are
                // flagged Borrado, so other companies' rows stay active.
                productoEmpresa.MarkAsUnchanged();
                productoEmpresa.Borrado = true;
                foreach (var sku in productoEmpresa.Producto.SKUs)
                {
                    Context.ApplyChanges(sku);
                    foreach (var skuEmp in sku.SKUsEmpresa)
                    {
                        if (skuEmp.Empresa.Equals(productoEmpresa.Empresa))
                        {
                            skuEmp.Borrado = true;
                            Context.ApplyChanges(skuEmp);
                        }
                    }
                }
                Context.ApplyChanges(productoEmpresa);
            }
        }
    }
}
