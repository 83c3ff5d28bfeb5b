/*
 * Assembles the SKU rows shown at the point of sale. One of several loaders builds the base list,
 * then category values, branch and company stock, and image thumbnails or URLs are attached to the
 * same SKUEmpresaSelectionData objects in place. Category values come from two raw SQL queries
 * over the product-level and SKU-level assignment tables, and each query is filtered by an IDs
 * table parameter only when that filter is expected to pay off. Images are resolved in three
 * passes (per-color variant image, plain image thumbnail, blob storage URL), and each later pass
 * depends on the IDImagen and Thumbnail values left by the earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Core.Objects;
using System.Linq.Expressions;
using System.Runtime.Serialization.Json;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MileLio.Entities.Utils;
using MileLio.Commons.Exceptions;
using System.Linq;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.ParamObjects;
using System.Collections.Concurrent;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        #region obtencion de skus para el punto de venta

        /// <summary>
        /// Entry point: conCategoriasDeProductos and conPrecio together pick one of four loaders,
        /// and further data is added only when its flag is set. With conCategoriasDeProductos
        /// false, the list still gets SKU-level category values but not product-level ones. The
        /// stock steps enumerate skusEmpresa directly, so the loaders must return a non-null list.
        /// </summary>
        public List<SKUEmpresaSelectionData> GetSKUsEmpresaByFilter(List<Calidad> calidadesFiltrar = null, List<UnidadGestion> allUnidadesGestionFiltradas = null, bool conCategoriasDeProductos = false, bool conPrecio = false, ProductoFilterParam filter = null, EntityID<ListaPrecio> listaPrecio = null, bool conStockPorSucursal = false, EntityID<Sucursal> sucursalStock = null, bool conStockPorEmpresa = false, bool onlyActives = false)
        {
            // onlyActives acts only by clearing IncluirInactivos on the filter, so it has no
            // effect when filter is null.
            if (onlyActives && filter != null)
                filter.IncluirInactivos = false;
            // The loaders always receive a list, which is empty when no quality filter was given.
            if (calidadesFiltrar == null)
                calidadesFiltrar = new List<Calidad>();
            List<SKUEmpresaSelectionData> skusEmpresa = null;

            if (conCategoriasDeProductos)
            {
                if (conPrecio)
                    skusEmpresa = GetSKUsEmpresaByFilterConCategoriasConPrecio(calidadesFiltrar, allUnidadesGestionFiltradas, listaPrecio, filter);
                else
                    skusEmpresa = GetSKUsEmpresaByFilterConCategoriasProductoYSKU(calidadesFiltrar, allUnidadesGestionFiltradas, filter);
            }
            else
            {
                if (conPrecio)
                    skusEmpresa = GetSKUsEmpresaByFilterSinCategoriasConPrecio(calidadesFiltrar, allUnidadesGestionFiltradas, listaPrecio, filter);
                else
                    skusEmpresa = GetSKUsEmpresaByFilterSinCategorias(calidadesFiltrar, allUnidadesGestionFiltradas, filter);

                // Passing true loads only the SKU-level values and skips the product-level query.
                LoadCategoriasIntoSKUs(skusEmpresa, true);
            }
            if (conStockPorSucursal)
            {
                // Falls back to the manager's own branch when no branch is given.
                if (sucursalStock == null)
                    sucursalStock = IDsHelper.GetEntityID<Sucursal>(this.Sucursal);

                var conStocks = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal)
                    .GetConsultaStockSKUsEmpresa(skusEmpresa, new List<long> { sucursalStock.ID }, false, false, null, null, false, false, false, null);

                // Add throws if the stock result holds the same SKU ID twice, so one row per SKU
                // is expected. A null CantDeposito is stored as 0.
                var conStocksD = new Dictionary<long, double>();
                foreach (var cs in conStocks)
                    conStocksD.Add(cs.SKUEmpresaData.ID, cs.CantDeposito.GetValueOrDefault());

                foreach (var sEmpresa in skusEmpresa)
                {
                    // The indexer requires a stock row for every SKU in the list; a SKU missing
                    // from the result raises KeyNotFoundException.
                    sEmpresa.StockSucursal = conStocksD[sEmpresa.ID];
                    sEmpresa.IncluirStockSucursal = true;
                }
            }
            if (conStockPorEmpresa)
            {
                if (sucursalStock == null)
                    sucursalStock = IDsHelper.GetEntityID<Sucursal>(this.Sucursal);

                // Stock is requested per product, and the Key of each returned entry is matched
                // against the SKU ID below.
                var conStocks = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal)
                .GetFotoStockOtrasSucursales(
                    skusEmpresa.Select(x => new EntityID<Producto>(x.IDProducto)).ToList(), null,
                    false, true
                );


                // Sums StockTotal over entries that share a key. For example, entries (SKU 7, 3.0)
                // and (SKU 7, 2.5) give 5.5 for SKU 7.
                var conStocksD = conStocks
                    .GroupBy(x => x.Key)
                    .Select(x => new { IDSKUEMpresa = x.Key, CantDeposito = x.Sum(y => y.Value.StockTotal) })
                    .ToDictionary(x => x.IDSKUEMpresa, y => y.CantDeposito);

                foreach (var sEmpresa in skusEmpresa)
                {
                    // A SKU with no entry keeps its default StockEmpresa, and IncluirStockEmpresa
                    // stays unset, unlike the branch path, which requires a row.
                    if (conStocksD.TryGetValue(sEmpresa.ID, out double stockEmpresa))
                    {
                        sEmpresa.StockEmpresa = stockEmpresa;
                        sEmpresa.IncluirStockEmpresa = true;
                    }
                }
            }

            // Images are attached only when the filter asks for them, and then always as
            // thumbnails.
            if (filter != null && filter.IncluirImagen)
                LoadImagesIntoSKUs(skusEmpresa, TipoIncluirImagen.ThumbnailByte);

            return skusEmpresa;
        }

        /// <summary>
        /// Fills Thumbnail, IDImagen and ImageURL in place. SKUs with a color and an image first
        /// get the product's first image for that color. Those that have an image but still no
        /// thumbnail then get the thumbnail of their own image and its blob storage URL.
        /// </summary>
        private void LoadImagesIntoSKUs(List<SKUEmpresaSelectionData> skusEmpresa, TipoIncluirImagen tipoIncluirImagen)
        {
            ///
            /// Carga imagenes de skus que tienen variente (color)
            /// 
            var skusConVariante = skusEmpresa.Where(x => x.IDColor != null && x.IDImagen != null)
                .Select(x => new { x.IDProducto, IDColor = x.IDColor.Value })
                .Distinct()
                .ToList();
            // Product IDs are split with Partition(1000) and queried one batch at a time, so each
            // Contains becomes a bounded IN list.
            var idsProdConVariante = skusConVariante.Select(x => x.IDProducto).Distinct().ToList();
            var partsProductos = idsProdConVariante.Partition(1000);
            var imagenesConVarianteTuplas = new List<ProductoImagenSelectionData>(idsProdConVariante.Count + 100);

            foreach (var ctx in partsProductos)
            {
                // Only images bound to a variant category with NroImagen 1 are read, which gives
                // the first image per product and color.
                var query = Context.ProductoImagenesSet.Where(pi => pi.IDCategoriaVariante != null && pi.NroImagen == 1 && ctx.Contains(pi.IDProducto));
                var partialResult = new List<ProductoImagenSelectionData>();
                if (tipoIncluirImagen == TipoIncluirImagen.ThumbnailByte)
                {
                    partialResult = query.Select(pi => new ProductoImagenSelectionData
                    {
                        IDProducto = pi.IDProducto,
                        IDCategoriaVariante = pi.IDCategoriaVariante,
                        Thumbnail = pi.Imagen.Thumbnail,
                        IDImagen = pi.IDImagen
                    }).ToList();
                }
                else
                {
                    // For any other image type, the full Img bytes go into the Thumbnail field, so
                    // callers read the full image through the same property.
                    partialResult = query.Select(pi => new ProductoImagenSelectionData
                    {
                        IDProducto = pi.IDProducto,
                        IDCategoriaVariante = pi.IDCategoriaVariante,
                        Thumbnail = pi.Imagen.Img,
                        IDImagen = pi.IDImagen
                    }).ToList();
                }

                imagenesConVarianteTuplas.AddRange(partialResult);
            }
            Dictionary<Tuple<long, long>, ProductoImagenSelectionData> imagenesConVarianteDictionary;
            try
            {
                // The key is (product, variant category). Two first images for the same product
                // and color make ToDictionary throw, and the catch turns that into an
                // informational BusinessException.
                imagenesConVarianteDictionary = imagenesConVarianteTuplas.ToDictionary(x => new Tuple<long, long>(x.IDProducto, x.IDCategoriaVariante.Value));
            }
            catch (Exception)
            {
                if (this.Sucursal == null)  // estoy en la consola de manager
                {
                    // The stored procedure runs before the throw, so retrying the same search can
                    // succeed.
                    Context.ExecuteStoreCommand("EXEC FIX_PRODUCTO_IMAGEN_NRO_IMAGEN_AND_IMG_PRINCIPAL");
                    throw new BusinessException("Habían varias imágenes con Orden 1 para el mismo producto / color. Fueron solucioandos. Por favor reintente.", ExceptionType.INFORMATION);
                }
                else   // estoy en la consola de POS
                    throw new BusinessException("Existen varias imágenes con Orden 1 para el mismo producto. Conéctese a mileLio Manager y ejecute esta misma búsqueda para que sea solucioando automáticamente.", ExceptionType.INFORMATION);
            }
            // Drops the list so it can be collected while the remaining passes run.
            imagenesConVarianteTuplas = null;
            // A SKU's IDColor is matched against the image's IDCategoriaVariante. When the lookup
            // yields null, both Thumbnail and IDImagen become null, so that SKU is skipped by the
            // later passes.
            skusEmpresa.Where(x => x.IDColor != null && x.IDImagen != null).ToList().ForEach(x =>
            {
                var img = imagenesConVarianteDictionary.GetValue(new Tuple<long, long>(x.IDProducto, x.IDColor.Value));
                x.Thumbnail = img?.Thumbnail;
                x.IDImagen = img?.IDImagen;
            });

            /// 
            /// Carga imagenes de skus que NO tienen variente (color)
            /// 
            var idsImg = skusEmpresa.Where(x => x.IDImagen != null && x.Thumbnail == null).Select(x => x.IDImagen).Distinct().ToList().Partition(1000);
            // Second pass: SKUs still without a thumbnail, including variant SKUs whose matched
            // image had no thumbnail, are looked up by their IDImagen, again in batches of 1000.
            var imagenes = new List<ImagenSelectionData>();
            foreach (var idsParte in idsImg)
                imagenes.AddRange(
                Context.EmptyImagenSet.Where(x => idsParte.Contains(x.IDImagen))
                    .Select(x => new ImagenSelectionData { ID = x.IDImagen, Thumbnail = x.Thumbnail }).ToList()
                );

            var imagenesSinVarianteDictionary = imagenes.ToDictionary(x => x.ID);
            imagenes = null;

            ///
            ///Saca imagenes del blob storage
            /// 
            var ids = skusEmpresa.Where(x => x.IDImagen != null).Select(x => x.IDImagen).Distinct().Select(x => new EntityID<Imagen>(x.Value)).ToList();
            // URLs are requested for every SKU that still has an image ID, but they are assigned
            // only to SKUs without a thumbnail, so SKUs filled from a variant image get no
            // ImageURL.
            var cm = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
            var imagenesDict = cm.GetURLImages(ids);

            foreach (var x in skusEmpresa.Where(x => x.IDImagen != null && x.Thumbnail == null).ToList())
            {
                x.Thumbnail = imagenesSinVarianteDictionary.GetValue(x.IDImagen.Value)?.Thumbnail;
                x.ImageURL = imagenesDict.GetValue(x.IDImagen.Value);
            }
        }

        /// <summary>
        /// Loads the plain SKU list, then attaches both product-level and SKU-level category
        /// values.
        /// </summary>
        private List<SKUEmpresaSelectionData> GetSKUsEmpresaByFilterConCategoriasProductoYSKU(List<Calidad> calidadesFiltrar, List<UnidadGestion> allUnidadesGestionFiltradas, ProductoFilterParam filter = null)
        {
            var skuEmpresa = GetSKUsEmpresaByFilterSinCategorias(calidadesFiltrar, allUnidadesGestionFiltradas, filter);
            LoadCategoriasIntoSKUs(skuEmpresa);
            return skuEmpresa;
        }

        /// <summary>
        /// Appends category value tuples to each SKU's ValoresProdcutoTupla (product level, unless
        /// onlyCategoriasSKUs is set) and ValoresSKUTupla (SKU level). Values are appended, so
        /// calling this twice on the same list adds them twice. Null or empty input returns without
        /// querying.
        /// </summary>
        public void LoadCategoriasIntoSKUs(List<SKUEmpresaSelectionData> skusSinCategorias, bool onlyCategoriasSKUs = false)
        {

            if (skusSinCategorias == null || skusSinCategorias.Any() == false)
                return;

            //Reemplaza lo que está dentro del IN por una Table (más óptimo)
            const double umbralDeDensidad = 2.5;
            // Maps from product ID and from SKU ID to their assigned category values; they are
            // filled from the query rows before being copied onto the SKUs.
            var valoresProducto = new Dictionary<long, List<TuplaCategoriaValor>>();
            var valoresSKU = new Dictionary<long, List<TuplaCategoriaValor>>();

            var productosIds = skusSinCategorias.Select(x => x.IDProducto).Distinct().ToList();

            if (!onlyCategoriasSKUs)
            {
                var sqlCount = @"SELECT COUNT(*) FROM  (Select distinct ID_PRODUCTO from Producto_Valores_Asignados) as t";
                // Density check: the number of distinct products that have any value, divided by
                // the number of products requested. With 10,000 valued products and 1,000
                // requested, the ratio is 10, above 2.5, so the query is filtered by a table
                // parameter of the IDs. With 2,000 valued products, the ratio is 2 and the whole
                // table is read; rows for other products are ignored when matching below.
                var prodUsaParam = (double)(int)Context.ExecuteQuery(sqlCount).Rows[0][0] / productosIds.Count > umbralDeDensidad;

                var query = @"select  Producto_Valores_Asignados.ID_PRODUCTO,val.ID_VALOR_CATEGORIA,val.CODIGO,val.VALOR,val.ID_CATEGORIA_PRODUCTO  from Producto_Valores_Asignados  inner join valor_categoria val on val.id_valor_categoria=Producto_Valores_Asignados.id_valor_categoria "
                + (prodUsaParam ? "where ID_PRODUCTO in (SELECT ID FROM @param_PROD) " : "");
                var paramsP = new[] {
                    prodUsaParam ? StoredProcedureParameter.CreateIDsTableParameter("param_PROD", productosIds) : null
                };
                var valuesToLookP = Context.ExecuteQuery(query, paramsP);
                foreach (DataRow row in valuesToLookP.Rows)
                {
                    var idProducto = (long)row["ID_PRODUCTO"];
                    // A NULL column comes back as DBNull and fails its cast; the catch rethrows
                    // with the product ID in the message.
                    try
                    {
                        var valor = new TuplaCategoriaValor()
                        {
                            IDValor = (long)row["ID_VALOR_CATEGORIA"],
                            IDCategoria = (long)row["ID_CATEGORIA_PRODUCTO"],
                            Codigo = (string)row["CODIGO"],
                            Valor = (string)row["VALOR"],
                            IdEntidad = idProducto
                        };
                        if (valoresProducto.TryGetValue(idProducto, out List<TuplaCategoriaValor> achivos))
                            achivos.Add(valor);
                        else
                            valoresProducto.Add(idProducto, new List<TuplaCategoriaValor> { valor });
                    }
                    catch (Exception ex)
                    {

                        throw new Exception($@"Error al Obtener las categorías del Producto ID: {idProducto}. Compruebe que no haya categorías con valores NULL. {ex.Message}.");
                    }

                }
            }
            var skusEmpresaIds = skusSinCategorias.Select(x => x.IDSKU).Distinct().ToList();
            var sqlCountSKU = @"SELECT COUNT(*) FROM  (Select distinct ID_SKU from SKU_Valores_Asignados) as t";
            // As with products, a ratio above umbralDeDensidad switches the query to filtering
            // ID_SKU by a table parameter of the requested SKU IDs.
            var SkuEmpresaUsaParam = (double)(int)Context.ExecuteQuery(sqlCountSKU).Rows[0][0] / productosIds.Count > umbralDeDensidad;
            var query2 = @"select  ID_SKU,val.ID_VALOR_CATEGORIA,val.CODIGO,val.VALOR,val.ID_CATEGORIA_PRODUCTO  from SKU_Valores_Asignados inner join valor_categoria val on val.id_valor_categoria=SKU_Valores_Asignados.id_valor_categoria "
                + (SkuEmpresaUsaParam ? "where ID_SKU in (SELECT ID FROM @param_SKU)" : "");
            var paramsSE = new[] { SkuEmpresaUsaParam ? StoredProcedureParameter.CreateIDsTableParameter("param_SKU", skusEmpresaIds) : null };

            var valuesToLookSKUE = Context.ExecuteQuery(query2, paramsSE);

            // Unlike the product loop, a NULL column here fails without a message naming the
            // entity ID.
            foreach (DataRow row in valuesToLookSKUE.Rows)
            {
                var idSKU = (long)row["ID_SKU"];
                var valor = new TuplaCategoriaValor()
                {
                    IDValor = (long)row["ID_VALOR_CATEGORIA"],
                    IDCategoria = (long)row["ID_CATEGORIA_PRODUCTO"],
                    Codigo = (string)row["CODIGO"],
                    Valor = (string)row["VALOR"],
                    IdEntidad = idSKU
                };
                if (valoresSKU.TryGetValue(idSKU, out List<TuplaCategoriaValor> achivos))
                    achivos.Add(valor);
                else
                    valoresSKU.Add(idSKU, new List<TuplaCategoriaValor>() { valor });
            }
            // SKUs that share a product receive the same product values; SKUs with no assigned
            // values keep their lists unchanged.
            foreach (var skuSinCat in skusSinCategorias)
            {
                if (!onlyCategoriasSKUs)
                    if (valoresProducto.TryGetValue(skuSinCat.IDProducto, out List<TuplaCategoriaValor> prodTuplasValor))
                        skuSinCat.ValoresProdcutoTupla.AddRange(prodTuplasValor);
                if (valoresSKU.TryGetValue(skuSinCat.IDSKU, out List<TuplaCategoriaValor> skuTuplasValor))
                    skuSinCat.ValoresSKUTupla.AddRange(skuTuplasValor);
            }

        }


        #endregion



    }
}
