/*
 * Changes products and their company variants through the shared Context: renaming a product's
 * internal code and rebuilding its SKUs' internal barcodes, moving a product to another management
 * unit, and setting balance and liquidation flags. Each method loads entities with eager Include
 * paths, calls StartTracking before changing them, and hands them to Context.ApplyChanges. No
 * method here saves, so changes stay in the Context until it is saved elsewhere. CambiarUGProducto
 * ends by calling CambiarCodigoInternoProducto, so barcodes are rebuilt with the new unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using System.Data.Entity;

namespace MileLio.Server.BL
{
    internal partial class ProductoMgr : ServerBLManager 
    {
        internal void CambiarCodigoInternoProducto(EntityID<Producto> productoID, string nuevoCodigo)
        {
            if (productoID == null)
                throw new ArgumentNullException("productoID");

            // A blank or whitespace code returns without any change, so internal barcodes are not
            // rebuilt either, including when CambiarUGProducto passes a product whose code is
            // blank.
            if (nuevoCodigo.IsNullOrWhiteSpace())
                return;

            // The code is stored and used in barcodes in upper case, e.g. "ab12" becomes "AB12".
            nuevoCodigo = nuevoCodigo.ToUpper();

            // The Include paths load the SKU values, sizes and season that the barcode loop below
            // reads.
            Producto prod = Context.EmptyProductoSet
                        .Include(x => x.SKUs[0].SKUsEmpresa[0].CodigosBarras)
                        .Include(x => x.SKUs[0].SKUsEmpresa[0].SKU.Talle)
                        .Include(x => x.SKUs[0].Valores)
                        .Include(x => x.Temporada)
                        .Where(x => x.IDProducto == productoID.ID)
                        .FirstOrDefault();

            if (prod == null)
                throw new EntityNotFoundException(typeof(Producto), productoID.ID);

            // Tracking must start before the change so that ApplyChanges records the product as
            // modified.
            prod.StartTracking();
            prod.CodigoInterno = nuevoCodigo;

            Context.ApplyChanges(prod);

            // The product's SKU ids limit the barcode query below to this product.
            List<long> idsSku = prod.SKUs.Select(x => x.IDSKU).ToList();
            // Product-level category values are read with a separate query; it yields null when no
            // product matches, which the ternary below passes on as a null list.
            TrackableCollection<ValorCategoria> valoresCategoriaProducto = Context.EmptyProductoSet.Where(x => x.IDProducto == prod.IDProducto).Select(x => x.ValoresCategoria).FirstOrDefault();

            // Only barcodes marked internal are rebuilt. ToList materializes the query before the
            // loop modifies the entities.
            foreach (CodigoBarra codigo in Context.EmptyCodigoBarraSet.Where(x => idsSku.Contains(x.SKUEmpresa.IDSKU) && x.EsInterno == true).ToList())
            {
                // Category values of the barcode's own SKU; null when no loaded SKU has that id.
                TrackableCollection<ValorCategoria> valoresCategoriaSku = prod.SKUs.Where(x => x.IDSKU == codigo.SKUEmpresa.IDSKU).Select(x => x.Valores).FirstOrDefault();

                // The new barcode combines company, size, quality, management unit, season, the
                // new internal code and both lists of category values.
                String nuevoCodigoBarraInterno = GenerateCodigoInternoSKU(
                                                                            codigo.SKUEmpresa.GetReferenceEntityID(e => e.Empresa),
                                                                            codigo.SKUEmpresa.SKU.Talle.GetEntityID(),
                                                                            codigo.SKUEmpresa.GetReferenceEntityID(c =>c.Calidad),
                                                                            prod.GetReferenceEntityID(x => x.UnidadGestion),
                                                                            prod.GetReferenceEntityID(t => t.Temporada),
                                                                            prod.CodigoInterno,
                                                                            valoresCategoriaProducto != null ?valoresCategoriaProducto.ToList() : null,
                                                                            valoresCategoriaSku != null ? valoresCategoriaSku.ToList(): null
                                                                          );
                // Each barcode is tracked and applied one at a time, like the product above.
                codigo.StartTracking();
                codigo.CodigoBarras = nuevoCodigoBarraInterno;
                Context.ApplyChanges(codigo);
            } 
        }

        internal void CambiarUGProducto(EntityID<Producto> productoID, EntityID<UnidadGestion> unidadGestionID)
        {
            if (productoID == null)
                throw new ArgumentNullException("productoID");

            if (unidadGestionID == null)
                throw new ArgumentNullException("unidadGestionID");

            Producto prod =Context.EmptyProductoSet
                        .Include(x => x.ValoresCategoria)
                       .Where(x => x.IDProducto == productoID.ID)
                       .FirstOrDefault();

            if (prod == null)
                throw new EntityNotFoundException(typeof(Producto), productoID.ID);

            // The units must define exactly the same SKU-defining categories, otherwise a
            // BusinessException names both units and nothing is changed.
            if (! EsUnidadGestionCompatible(new EntityID<UnidadGestion>(prod.IDUnidadGestion), unidadGestionID))
            {
                UnidadGestion ugOrigen = Context.EmptyUnidadGestionSet.Where(x => x.IDUnidadGestion == prod.IDUnidadGestion).FirstOrDefault();
                UnidadGestion ugDestino = Context.EmptyUnidadGestionSet.Where(x => x.IDUnidadGestion == unidadGestionID.ID).FirstOrDefault();

                throw new BusinessException(ResourceHelper.GetExceptionMsg("NotCompatibleUnidadesGestion", ugOrigen, ugDestino),
                                            ExceptionType.ERROR);
            }

            // The old unit's categories that the target unit lacks are computed while
            // prod.IDUnidadGestion still holds the old unit. For example, old {1,2,3} and target
            // {2,3,4} give {1}.
            List <long> idsCategoriaProducto = Context.EmptyEstructuraUnidadGestionSet.Where(x => x.IDUnidadGestion == prod.IDUnidadGestion).Select(x => x.IDCategoria).ToList();
            List <long> idsCategoriaUnidadGestion = Context.EmptyEstructuraUnidadGestionSet.Where(x => x.IDUnidadGestion ==unidadGestionID.ID).Select(x => x.IDCategoria).ToList();
            List<long> idCategoriasInexistentes = idsCategoriaProducto.Except(idsCategoriaUnidadGestion).ToList();

            // Iterating over a copy lets values be removed from the product's collection without
            // breaking the enumeration.
            foreach (ValorCategoria valorCategoria in prod.ValoresCategoria.ToList())
            {

                // Product values in categories the new unit lacks are dropped; values in shared
                // categories are kept.
                if (idCategoriasInexistentes.Contains(valorCategoria.IDCategoria))
                {

                    prod.ValoresCategoria.Remove(valorCategoria);
                }
            }

            // The unit is reassigned only after the category queries above, which depend on the
            // old id.
            prod.IDUnidadGestion = unidadGestionID.ID;

            Context.ApplyChanges(prod);

            // The management unit is part of each internal barcode, so barcodes are rebuilt with
            // the product's current code, which also gets uppercased.
            CambiarCodigoInternoProducto(productoID, prod.CodigoInterno);


        }

        /// <summary>
        /// Compares the two units' SKU-defining categories as sets, so order and duplicates do not
        /// matter. {1,2} and {2,1} are compatible, while {1,2} and {1} are not, because 2 remains
        /// in the first difference.
        /// </summary>
        private bool EsUnidadGestionCompatible(EntityID<UnidadGestion> idUG1, EntityID<UnidadGestion> idUG2)
        {

            List<long> idCategorias1 =  Context.EmptyEstructuraUnidadGestionSet.Where(x => x.IDUnidadGestion == idUG1.ID && x.DefineSKU == true).Select(x => x.IDCategoria).ToList();
            List<long> idCategorias2 =  Context.EmptyEstructuraUnidadGestionSet.Where(x => x.IDUnidadGestion == idUG2.ID && x.DefineSKU == true).Select(x => x.IDCategoria).ToList();

             // Any category left over in either direction makes the units incompatible.
             if (idCategorias1.Except(idCategorias2).Any()|| idCategorias2.Except(idCategorias1).Any())

                return false;

               return true;
        }

        /// <summary>
        /// Sets whether the balance applies at product level and returns the loaded entity. A
        /// missing id throws.
        /// </summary>
        internal ProductoEmpresa UpdateProductoEmpresaSaldoNivelProducto(EntityID<ProductoEmpresa> producto, bool saldoNiveProducto)
        {
            if (producto == null)
                throw new ArgumentNullException("producto");

             ProductoEmpresa productoBase = Context.EmptyProductoEmpresaSet.Include(x => x.SKUsEmpresa[0].Calidad)
                                                    .Include(x => x.SKUsEmpresa[0].CodigosBarras)
                                                    .Include(x => x.SKUsEmpresa[0].SKU.Talle)
                                                    .Include(x => x.Producto.TipoProducto)
                                                    .Include(x => x.Producto.Temporada)
                                                    .Include(x => x.Empresa)
                                                    .Include(x => x.Impuesto)       
                                                    .Where(x => x.IDProductoEmpresa == producto.ID).FirstOrDefault();

            if (productoBase == null)
                throw new EntityNotFoundException(typeof(ProductoEmpresa), producto.ID);

            // When the flag already has the requested value, the entity is returned with nothing
            // applied.
            if (productoBase.SaldoNivelProducto == saldoNiveProducto)
                return productoBase;

            productoBase.StartTracking();
            productoBase.SaldoNivelProducto = saldoNiveProducto;

            Context.ApplyChanges(productoBase);

            // Enabling the product-level balance clears EsSaldo on every company SKU. Disabling it
            // leaves SKU flags as they are.
            if (saldoNiveProducto)
            {

                foreach (SKUEmpresa sku in productoBase.SKUsEmpresa)
                {
                    sku.StartTracking();

                    sku.EsSaldo = false;
                    Context.ApplyChanges(sku);
                }
            }

            return productoBase;
        }

        /// <summary>
        /// Copies each selection's ALiquidar onto the company product and its EsSaldo onto every
        /// one of its SKUs. A null list does nothing.
        /// </summary>
        internal void PasajeLiquidacionSaldo(List<ProductoEmpresaSelectionData> productos)
        {

            if (productos == null)
                return;

            foreach (ProductoEmpresaSelectionData producto in productos)
            {
                ProductoEmpresa productoBase = Context.EmptyProductoEmpresaSet.Include(x => x.SKUsEmpresa)
                                                                               .Where(x => x.IDProductoEmpresa == producto.ID).FirstOrDefault();

                // A missing id throws partway through the list, after the earlier items have
                // already been applied to the Context.
                if (productoBase == null)
                    throw new EntityNotFoundException(typeof(ProductoEmpresa), producto.ID);

                // Only values that differ are tracked and applied, so unchanged entities are not
                // marked as modified.
                if (productoBase.ALiquidar != producto.ALiquidar)
                {
                    productoBase.StartTracking();
                    productoBase.ALiquidar = producto.ALiquidar;
                    Context.ApplyChanges(productoBase);
                }

                foreach (SKUEmpresa sku in productoBase.SKUsEmpresa)
                {
                    // All SKUs take the selection's single EsSaldo value, whatever their current
                    // values are.
                    if (sku.EsSaldo != producto.EsSaldo)
                    {
                        sku.StartTracking();
                        sku.EsSaldo = producto.EsSaldo;
                        Context.ApplyChanges(sku);
                    }
                }
            }
        }

    }
}
