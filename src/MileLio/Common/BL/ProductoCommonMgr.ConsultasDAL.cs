/*
 * Product-manager queries. Most methods pass the manager's Context to a CommonDAL call through the
 * DAL helper and return the result, sometimes copied with ToList or replaced by a fresh empty list
 * when nothing is found. The real logic is local. GetPrecios and GetPreciosPorLista resolve each
 * SKU's price by moving from a starting price list to related or parent lists. SetProductThumbnail
 * fills thumbnails in place on each product's first stock. The product listings wrap each
 * product's StockList into a Product2SelectionDataVariance, and some of them load images per
 * product and filter by name in memory. Both price methods read the list-to-branch assignments
 * through GetListaPrecioSucursales.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Data.DAL;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        #region SECCION SKUEMPRESAS

        #region SKUEmpresa

        /// <summary>
        /// The three GetSKUEmpresa variants each call a different CommonDAL query for the same SKU
        /// ID; which rows each one includes is decided in that query.
        /// </summary>
        public SKUEmpresaSelectionData GetSKUEmpresa(EntityID<SKUEmpresa> sku)
        {
            return DAL((CommonDAL dal) => dal.GetSKUEmpresa(Context, sku));
        }

        public virtual SKUEmpresaSelectionData GetSKUEmpresaIncluirInhabilitados(EntityID<SKUEmpresa> sku)
        {
            return DAL((CommonDAL dal) => dal.GetSKUEmpresaIncluirInhabilitados(Context, sku));
        }

        public virtual SKUEmpresaSelectionData GetSKUEmpresaIncluirInhabilitadosYAnteriores(EntityID<SKUEmpresa> sku)
        {
            return DAL((CommonDAL dal) => dal.GetSKUEmpresaIncluirInhabilitadosYAnteriores(Context, sku));
        }

        public long GetIDProductoIDColorBySKUEmpresa(long idSKUEmpresa, long idProducto)
        {
            return DAL((CommonDAL dal) => dal.GetIDProductoIDColorBySKUEmpresa(Context, idSKUEmpresa, idProducto));
        }

        #endregion

        #region SKUEmpresaStockSucursal

        public List<SKUEmpresaStockSucursalSelectionData> GetSKUEmpresaStockSucursalBases()
        {
            // ToList copies the DAL result, so the caller gets a list of its own.
            return DAL((CommonDAL dal) => dal.GetSKUEmpresaStockSucursalBases(Context)).ToList();
        }

        public List<SKUEmpresaStockSucursalSelectionData> GetSKUEmpresaStockSucursalBases(int idSucursal)
        {
            return DAL((CommonDAL dal) => dal.GetSKUEmpresaStockSucursalBases(Context, idSucursal));
        }

        public List<SKUEmpresaStockSucursalSelectionData> GetSKUEmpresaStockSucursalBases(EntityID<SKUEmpresa> idSKU,
            EntityID<Sucursal> idSucursal)
        {
            return DAL((CommonDAL dal) => dal.GetSKUEmpresaStockSucursalBases(Context, idSKU, idSucursal)).ToList();
        }

        public ListaPrecioSelectionData GetListaPrecio(EntityID<ListaPrecio> idListaPrecio)
        {
            return DAL((CommonDAL dal) => dal.GetListaPrecio(Context, idListaPrecio));
        }

        public List<ListaPrecioSelectionData> GetListaPrecios()
        {
            return DAL((CommonDAL dal) => dal.GetListaPrecios(Context));
        }

        /// <summary>
        /// Builds one dictionary from SKU ID to price for each price list. The lists are the
        /// requested one (or the list it is swapped to below) plus each list related to its
        /// ListaPrecioBase. A SKU missing from a list takes a price from an ancestor list; a SKU
        /// with none keeps a null value.
        /// </summary>
        public List<Dictionary<long, PrecioSKUSelectionData>> GetPrecios(EntityID<ListaPrecio> idListaPrecios)
        {
            List<SKUEmpresaSelectionData> lLista = DAL((CommonDAL dal) => dal.GetSKUEmpresas(Context));

            List<Dictionary<long, PrecioSKUSelectionData>> lRetorno =
                new List<Dictionary<long, PrecioSKUSelectionData>>();
            // The early returns give a list holding a single null entry, not an empty list. The
            // full path below returns lReturn instead, which has no such placeholder.
            lRetorno.Add(null);
            if (lLista.Count == 0)
            {
                return lRetorno;
            }

            long idListaPrecios2 = idListaPrecios.ID;
            // If the requested list appears among the non-current list assignments, the first
            // matching assignment's ListaPrecioFutura is used instead. Otherwise the requested ID
            // stands.
            var lResult = GetListaPrecioSucursalesNoVigentes();
            if (lResult != null)
            {
                ListaPrecio lPrecio = lResult.Select(x => x.ListaPrecio).FirstOrDefault(x => x.ID == idListaPrecios2);
                if (lPrecio != null) idListaPrecios2 = lPrecio.ListaPrecioFutura.ID;
            }

            // Without a ListaPrecioBase for the resolved list there are no related lists to scan,
            // so the placeholder result is returned.
            ListaPrecioBase lBase = SelectOne<ListaPrecioBase>(lb => SqlDsl.Where(lb.ListaPrecio.ID == idListaPrecios2));

            if (lBase == null) return lRetorno;

            List<long> idsListasRelacionadas = lBase.ListasRelacionadas.Select(x => x.ListaPrecio.ID).ToList();

            // Loads the raw prices of the resolved list and its related lists and attaches the
            // matching SKU; the inner join drops rows whose SKU is not in lLista. The rows are
            // then grouped per list and keyed by SKU ID, so ToDictionary throws if one list has
            // two prices for the same SKU.
            var dataByLista = SelectRaw<PrecioSKUSelectionData>()
                .Where(x => SqlDsl.Where(x.IDListaPrecio == idListaPrecios2 ||
                                         idsListasRelacionadas.Contains(x.IDListaPrecio)))
                .ToList()
                .Join(lLista, x => x.IDSKUEmpresa, sku => sku.ID, (x, sku) => new PrecioSKUSelectionData()
                {
                    ID = x.ID,
                    IDListaPrecio = x.IDListaPrecio,
                    Precio = x.Precio,
                    OriginalPrecio = x.OriginalPrecio,
                    Porcentaje = x.Porcentaje,
                    OriginalPorcentaje = x.OriginalPorcentaje,
                    IDSKUEmpresa = x.IDSKUEmpresa,
                    SKUEmpresa = sku
                })
                .GroupBy(x => x.IDListaPrecio)
                .Select(x => new ListaPrecioSelectionData
                {
                    ID = x.Key,
                    Precios = x.ToDictionary(y => y.IDSKUEmpresa)
                })
                .ToList();

            // Lists with no price rows still get an entry with null Precios, so their SKUs can
            // take a parent's price below. The resolved list is appended first, then any missing
            // related lists in their own order.
            if (!dataByLista.Select(x => x.ID).Contains(idListaPrecios2))
                dataByLista.Add(new ListaPrecioSelectionData {ID = idListaPrecios2});

            foreach (var idLista in idsListasRelacionadas)
            {
                if (!dataByLista.Select(x => x.ID).Contains(idLista))
                    dataByLista.Add(new ListaPrecioSelectionData {ID = idLista});
            }

            List<Dictionary<long, PrecioSKUSelectionData>> lReturn =
                new List<Dictionary<long, PrecioSKUSelectionData>>();

            // Output order follows dataByLista: lists in the order of their first price row, then
            // the empty entries appended above.
            foreach (var lista in dataByLista)
            {
                Dictionary<long, PrecioSKUSelectionData> diccByLista = new Dictionary<long, PrecioSKUSelectionData>();

                foreach (var sku in lLista)
                {
                    long idSKU = sku.ID;
                    // GetValue returns the given default, null here, when the SKU is missing. The
                    // ?. covers lists that were added with no Precios.
                    PrecioSKUSelectionData precio = lista.Precios?.GetValue(idSKU, null);

                    if (precio == null)
                    {
                        // Walks up the parent chain. The current list's assignment gives a Parent
                        // ID, which is matched against a related ListaPrecioBase's own ID (not its
                        // list ID), and that base's list is tried next. Example: SKU 7 is missing
                        // from list 20. List 20's assignment has Parent 10, related base 10 points
                        // to list 5, and list 5 prices SKU 7, so list 20 gets that price.
                        long idListaBuscada = lista.ID;
                        int saltos = 0;
                        // Hops are capped at the number of lists, so a chain that loops back on
                        // itself still ends. The walk also stops as soon as an assignment, its
                        // parent or the related base is missing.
                        do
                        {
                            // Each hop calls GetListaPrecioSucursales again and takes the first
                            // assignment for the list being searched.
                            ListaPrecioSucursal idsLista = (from p in GetListaPrecioSucursales()
                                where p.ListaPrecio.ID == idListaBuscada
                                select p).FirstOrDefault();

                            if (idsLista == null || idsLista.Parent == null) break;

                            ListaPrecioBase ListaPrecio2 = (from p in lBase.ListasRelacionadas
                                where p.ID == idsLista.Parent.ID
                                select p).FirstOrDefault();

                            if (ListaPrecio2 == null) break;

                            idListaBuscada = ListaPrecio2.ListaPrecio.ID;
                            // A parent list outside dataByLista, or one with no prices, leaves
                            // precio null, and the walk goes on from that parent's ID.
                            ListaPrecioSelectionData listaPadre = dataByLista.FirstOrDefault(x => x.ID == idListaBuscada);
                            if (listaPadre?.Precios != null) precio = listaPadre.Precios.GetValue(idSKU, null);
                        } while (precio == null && ++saltos < dataByLista.Count);
                    }

                    // A SKU still without a price is stored with a null value, so every dictionary
                    // has a key for every SKU in lLista.
                    diccByLista.Add(sku.ID, precio);
                }

                // Any counts null values too, so with the non-empty lLista on this path every
                // list's dictionary is kept.
                if (diccByLista.Values.Any())
                    lReturn.Add(diccByLista);
            }
            return lReturn;

        }
        #endregion

        #region SKUEmpresaAtributos

        public List<CategoriaVarianteSelectionData> GetCategoriasVariantes()
        {
            return DAL((CommonDAL dal) => dal.GetCategoriasVariantes(Context));
        }

        /// <summary>
        /// Counts by loading the whole value list for the category and taking its Count.
        /// </summary>
        public int GetCountValoresCategoria(EntityID<CategoriaProducto> categoriaVariante)
        {
            return DAL((CommonDAL dal) => dal.GetValoresCategoria(Context, categoriaVariante)).Count;
        }

        public List<ValorCategoriaSelectionData> GetValoresCategorias()
        {
            return DAL((CommonDAL dal) => dal.GetValoresCategoria(Context));
        }

        public List<ValorCategoriaSelectionData> GetValoresCategoria(string nombre)
        {
            return DAL((CommonDAL dal) => dal.GetValoresCategoria(Context, nombre));
        }

        public List<CalidadSelectionData> GetCalidades()
        {
            return DAL((CommonDAL dal) => dal.GetCalidades(Context));
        }

        public List<TalleSelectionData> GetTalles()
        {
            return DAL((CommonDAL dal) => dal.GetTalles(Context));
        }

        #endregion

        #region SKUEmpresaQuery

        /// <summary>
        /// Searches SKUs using only the SKU filter, with no QueryParams and no branch.
        /// includePreciosLista is copied with ToList, so a null argument throws here.
        /// </summary>
        public List<SKUEmpresaSelectionData> GetProdSKUEmpresaCriteria(SkuEmpresaQueryParams skuEmpresaFiltro,
            List<EntityID<ListaPrecio>> includePreciosLista)
        {
            List<SKUEmpresaSelectionData> prodSku =
                GetSKUEmpresaCriteria(null, skuEmpresaFiltro, null, includePreciosLista.ToList());

            if (prodSku.Count == 0) prodSku = new List<SKUEmpresaSelectionData>();

            return prodSku;
        }

        public List<SKUEmpresaSelectionData> GetSKUEmpresaCriteria(QueryParams queryParams,
            SkuEmpresaQueryParams skuQueryParams, EntityID<Sucursal> idSucursal,
            List<EntityID<ListaPrecio>> includePreciosLista)
        {
            // The DAL result is copied with ToList, and an empty result comes back as a new empty
            // list.
            List<SKUEmpresaSelectionData> skus = DAL((CommonDAL dal) =>
                dal.GetSKUEmpresaCriteria(Context, queryParams, skuQueryParams, idSucursal, includePreciosLista)
            ).ToList();

            if (skus == null || skus.Count == 0) skus = new List<SKUEmpresaSelectionData>();

            return skus;
        }

        #endregion

        #region SKU

        public List<Product2SelectionData> GetSkuEmpresaCompletos(List<EntityID<ListaPrecio>> includePreciosLista)
        {
            return DAL((CommonDAL dal) => dal.GetSkuEmpresaCompleto(Context, includePreciosLista));
        }

        public List<Product2SelectionData> GetSkuEmpresaCompletos2(QueryParams queryParams,
            SkuEmpresaQueryParams skuEmpresaFiltro,
            List<EntityID<ListaPrecio>> includePreciosLista)
        {
            return DAL((CommonDAL dal) =>
                dal.GetSKUEmpresaCompleto(Context, queryParams, skuEmpresaFiltro, includePreciosLista));
        }

        /// <summary>
        /// Delegates to SelectOneRawProd with the SKU's numeric ID and the price lists to include.
        /// </summary>
        public Product2SelectionDataVariance GetSkuEmpresaCompleto(EntityID<SKUEmpresa> sku,
            List<EntityID<ListaPrecio>> includePreciosLista)
        {
            return SelectOneRawProd(sku.ID, includePreciosLista);
        }

        #endregion

        #endregion SECCION SKUEMPRESAS

        #region SECCION PRODUCTO

        public Dictionary<Producto, List<ProductoImagen>> GetProductosConImagenes(EntityID<Producto> idProducto)
        {
            return DAL((CommonDAL dal) => dal.GetProductosConImagenes(Context, idProducto));
        }

        /// <summary>
        /// En caso de que el producto no tenga un Thumbnail seteado por EAV, ya sea por un cero o por null, obtengo uno de fefault y lo cargo en el STOCK.
        /// </summary>
        /// <param name="productSelection">Parámetro de entrada para la consulta a la base de datos</param>
        public void SetProductThumbnail(IEnumerable<Product2Selection> productSelection)
        {
            // Only each product's first stock is examined. The first pass takes stocks that have
            // both a color and an image ID and looks for the product's first image (NroImagen 1)
            // tied to a variant category.
            IEnumerable<SKUEmpresaSelectionData> nullProductImages = productSelection.Select(x => x.Stocks[0])
                .Where(x => x.IDColor.HasValue && x.IDImagen.HasValue);
            var ids = nullProductImages.Select(x =>
                new { x.IDProducto, IDColor = x.IDColor.Value }
            ).ToList();

            var idsProdConVariante = ids.Select(x => x.IDProducto).ToList();

            // ids is used only for its product IDs, which narrow this image query.
            var imagenesConVariante = SelectRaw<ProductoImagenSelectionData>()
                .Where(x => SqlDsl.Where(idsProdConVariante.Contains(x.IDProducto) &&
                                         x.IDCategoriaVariante != null && x.NroImagen == 1))
                .ToList();

            // Keyed by product and color, as the stocks look them up; ToDictionary throws if two
            // first images share the same product and color.
            var imagenesConVarianteDictionary =
                imagenesConVariante.ToDictionary(x => new Tuple<long, long>(x.IDProducto, x.IDCategoriaVariante.Value));

            // The variant image overwrites both Thumbnail and IDImagen. Without a match for the
            // stock's product and color, both become null, which also keeps that stock out of the
            // second pass.
            foreach (var x in nullProductImages)
            {
                ProductoImagenSelectionData imagen =
                    imagenesConVarianteDictionary.GetValue(new Tuple<long, long>(x.IDProducto, x.IDColor.Value), null);
                x.Thumbnail = imagen?.Thumbnail;
                x.IDImagen = imagen?.IDImagen;
            }

            // The second pass takes stocks that still have an image ID but no thumbnail, including
            // those without a color that the first pass skipped. They get the thumbnail stored on
            // that image record.
            IEnumerable<SKUEmpresaSelectionData> aux =
                productSelection.Select(x => x.Stocks[0]).Where(x => x.IDImagen.HasValue && x.Thumbnail == null);
            var ids2 = aux.Select(x => x.IDImagen).ToList();


            var imagenesSinVariante = SelectRaw<ImagenSelectionData>()
                .Where(x => SqlDsl.Where(ids2.Contains(x.ID)))
                .ToList();

            var imagenesSinVarianteDictionary = imagenesSinVariante.ToDictionary(x => x.ID);

            // An image ID not found falls back to a new ImagenSelectionData. Only a non-null
            // thumbnail is written, and never over one already set.
            foreach (var x in productSelection.Select(x => x.Stocks[0]).Where(x => x.IDImagen.HasValue))
            {
                var val = imagenesSinVarianteDictionary.GetValue(
                    x.IDImagen.Value, new ImagenSelectionData()).Thumbnail;
                if (val != null && (x.Thumbnail == null))
                {
                    x.Thumbnail = val;
                }
            }
        }


        /// <summary>
        /// Each product's StockList is wrapped into a Product2SelectionDataVariance. An empty DAL
        /// result returns a new empty list.
        /// </summary>
        public List<Product2SelectionDataVariance> GetProductos(EntityID<Sucursal> idSucursal,
            List<EntityID<ListaPrecio>> listaPreciosFiltro)
        {
            List<Product2Selection> products = DAL((CommonDAL dal) => dal.GetProductos(Context, idSucursal, listaPreciosFiltro));

            if (products.Count == 0) return new List<Product2SelectionDataVariance>();

            var prods = products.Select(x => new Product2SelectionDataVariance(x.StockList))
                .ToList();
            return prods;
        }


        /// <summary>
        /// Same as the overload above, with the pagination passed on to the DAL query.
        /// </summary>
        public List<Product2SelectionDataVariance> GetProductos(EntityID<Sucursal> idSucursal,
            List<EntityID<ListaPrecio>> listaPreciosFiltro, PaginationBE pagination)
        {
            var products = DAL((CommonDAL dal) => dal.GetProductos(Context, idSucursal, listaPreciosFiltro, pagination)).ToList();

            if (products.Count == 0) return new List<Product2SelectionDataVariance>();

            var prods = products.Select(x => new Product2SelectionDataVariance(x.StockList))
                .ToList();
            return prods;
        }

        /// <summary>
        /// Same wrapping, applied to the parent products the DAL returns for the branch and price
        /// lists.
        /// </summary>
        public List<Product2SelectionDataVariance> GetParentProducts(EntityID<Sucursal> idSucursal,
            List<EntityID<ListaPrecio>> listaPreciosFiltro)
        {
            List<Product2Selection> products =
                DAL((CommonDAL dal) => dal.GetParentProducts(Context, idSucursal, listaPreciosFiltro));

            if (products.Count == 0) return new List<Product2SelectionDataVariance>();

            var prods = products.Select(x => new Product2SelectionDataVariance(x.StockList))
                .ToList();
            return prods;
        }

        /// <summary>
        /// Returns prodSku unchanged, except that an empty list is replaced by a new empty one. A
        /// null argument throws on Count.
        /// </summary>
        public List<SKUEmpresaSelectionData> GetProductoPrecios(List<SKUEmpresaSelectionData> prodSku)
        {
            if (prodSku.Count == 0)
            {
                prodSku = new List<SKUEmpresaSelectionData>();
                return prodSku;
            }

            return prodSku;
        }

        /// <summary>
        /// Loads the branch's parent products, then runs one image query per product. The name
        /// filter runs afterwards in memory and ignores case through ToUpper; a null or empty name
        /// skips it.
        /// </summary>
        public List<Product2SelectionDataVariance> GetProductosconHijosyFotos(Sucursal sucursal,
            string nombreProducto)
        {
            List<Product2SelectionDataVariance> lResult = new List<Product2SelectionDataVariance>();
            var products = DAL((CommonDAL dal) => dal.GetParentProducts(Context, sucursal)).ToList();
            if (products == null || !products.Any()) return lResult;

            foreach (var product in products)
            {
                var PS = new Product2SelectionDataVariance(product.StockList);

                List<ProductoImagenSelectionData> lProdImages = DAL((CommonDAL dal) =>
                    dal.GetProductoImagenes2(Context, new EntityID<Producto>(PS.ID))).ToList();
                PS.ImagenVariantes = lProdImages;

                lResult.Add(PS);
            }

            ;

            if (nombreProducto != null && !String.IsNullOrEmpty(nombreProducto))
                lResult = (from p in lResult
                    where p.Nombre.ToUpper().Contains(nombreProducto.ToUpper())
                    select p).ToList();

            return lResult;
        }

        public List<Product2SelectionDataVariance> GetProductosconHijosyFotosSinSucursal(string nombreProducto)
        {
            List<Product2SelectionDataVariance> lResult = new List<Product2SelectionDataVariance>();
            // The candidates are up to 100 VarianteProducto rows, selected by a count grouped on
            // ProductoFinal.ID and compared with 1. The Hijo of each row is then loaded as a
            // product.
            var idProductoPadre = SelectRaw<VarianteProducto>().
                Where(x => SqlDsl.Select(x.ProductoFinal.ID)
                .GroupBy(y => y.ProductoFinal.ID)
                .Count()
                .GT(1)).Take(100);
            List<Product2Selection> products = DAL((CommonDAL dal) => dal.GetProductos(Context, idProductoPadre.Select(x => new EntityID<Producto>(x.Hijo.ID)).ToList())).ToList();

            if (products == null || !products.Any()) return lResult;

            // From here on the flow matches GetProductosconHijosyFotos: one image query per
            // product, then the optional name filter.
            foreach (var product in products)
            {
                var PS = new Product2SelectionDataVariance(product.StockList);

                List<ProductoImagenSelectionData> lProdImages = DAL((CommonDAL dal) =>
                    dal.GetProductoImagenes2(Context, new EntityID<Producto>(PS.ID))).ToList();
                PS.ImagenVariantes = lProdImages;

                lResult.Add(PS);
            }

            ;

            if (nombreProducto != null && !String.IsNullOrEmpty(nombreProducto))
                lResult = (from p in lResult
                           where p.Nombre.ToUpper().Contains(nombreProducto.ToUpper())
                           select p).ToList();

            return lResult;
        }

        public List<Product2SelectionDataVariance> GetProductosconFotos(EntityID<Sucursal> idSucursal,
            string busqueda, PaginationBE pagination)
        {
            List<Product2SelectionDataVariance> lResult = new List<Product2SelectionDataVariance>();
            // An empty price-list filter is passed along with the pagination.
            List<EntityID<ListaPrecio>> listaPrecios = new List<EntityID<ListaPrecio>>();
            var products = DAL((CommonDAL dal) => dal.GetProductos(Context, idSucursal, listaPrecios, pagination)).ToList();
            if (products == null || !products.Any()) return lResult;

            foreach (var product in products)
            {
                var PS = new Product2SelectionDataVariance(product.StockList);

                List<ProductoImagenSelectionData> lProdImages = DAL((CommonDAL dal) =>
                    dal.GetProductoImagenes2(Context, new EntityID<Producto>(PS.ID))).ToList();
                PS.ImagenVariantes = lProdImages;

                lResult.Add(PS);
            }

            ;

            // The search text only filters the page already fetched, so a page can return fewer
            // products than were requested.
            if (busqueda != null && !String.IsNullOrEmpty(busqueda))
                lResult = (from p in lResult
                           where p.Nombre.ToUpper().Contains(busqueda.ToUpper())
                           select p).ToList();

            return lResult;
        }

        public List<Product2SelectionDataVariance> GetReceivedProductsWithImages()
        {
            // The as cast yields null when the DAL result is not a
            // List<Product2SelectionDataVariance>.
            return DAL((CommonDAL dal) => dal.GetReceivedProductsWithImages(Context)) as
                List<Product2SelectionDataVariance>;
        }

        public List<string> GetNombreProductos()
        {
            // The branch code comes from the SucursalCodeDefault application property. When no
            // branch has that code, a new Sucursal is passed to the query instead.
            string codeSucursal = PropertiesManager.GetApplicationProperty("SucursalCodeDefault") as string;
            var lsucursalDefault = DAL((CommonDAL dal) => dal.GetSucursal(Context, codeSucursal));
            Sucursal sucursalDefault = lsucursalDefault ?? new Sucursal();
            var products = DAL((CommonDAL dal) => dal.GetParentProducts(Context, sucursalDefault)).ToList();
            if (products == null || !products.Any())
            {
                // Returns null, not an empty list, when there are no parent products.
                return null;
            }
            ;

            return products.Select(x => x.Producto.Nombre).ToList();

        }

        public List<SKUEmpresaSelectionData> GetProductosConSaldo()
        {
            // Loads every SKU and keeps those with AplicaSaldo set, filtering in memory.
            return DAL((CommonDAL dal) => dal.GetSKUEmpresas(Context))
                .Where(x => x.AplicaSaldo == true)
                .ToList();
        }

        #endregion SECCION PRODUCTO

        #region grupo producto

        public List<GrupoProductoSelectionData> GetGruposProductos(EntityID<GrupoProductoBase> idGrupoProductoBase)
        {
            return DAL((CommonDAL dal) => dal.GetGruposProductos(Context, idGrupoProductoBase));
        }

        public List<GrupoProducto> GetGroupProductsByIDSKUEmpresa(long? IDSKUEmpresa)
        {
            return DAL((CommonDAL dal) => dal.GetGroupProductsByIDSKUEmpresa(Context, IDSKUEmpresa));
        }

        public List<GrupoProductoSelectionData> GetGruposProductos(DateTime fechaConsultaDesde,
            DateTime fechaConsultaHasta,
            EntityID<GrupoProductoBase> idGrupoProductoBase)
        {
            return DAL((CommonDAL dal) =>
                dal.GetGruposProductos(Context, fechaConsultaDesde, fechaConsultaHasta, idGrupoProductoBase));
        }

        #endregion

        #region SECCION PROMOCION DE PRODUCTO

        public List<PromocionSelectionData> GetPromocionesConsulta(DateTime fechaConsulta)
        {
            return DAL((CommonDAL dal) => dal.GetPromocionesConsulta(Context, fechaConsulta));
        }

        public List<PromocionSelectionData> GetPromocionesConsulta(DateTime fechaConsultaDesde,
            DateTime fechaConsultaHasta)
        {
            return DAL((CommonDAL dal) => dal.GetPromocionesConsulta(Context, fechaConsultaDesde, fechaConsultaHasta));
        }

        #endregion PROMOCION DE PRODUCTO

        #region SECCION LISTA DE PRECIOS

        public List<ListaPrecio> GetPreciosListas()
        {
            return DAL((CommonDAL dal) => dal.GetPreciosListas(Context));
        }

        public List<ListaPrecio> GetPreciosListas(int? listaBaseRevision)
        {
            return DAL((CommonDAL dal) => dal.GetPreciosListas(Context, listaBaseRevision));
        }

        public List<ListaPrecioSucursal> GetListaPrecioSucursales()
        {
            return DAL((CommonDAL dal) => dal.GetListaPrecioSucursales(Context));
        }

        /// <summary>
        /// Takes the first current assignment with the given search order. It is returned when it
        /// has no branch or belongs to sucursalConsultar; otherwise the result is null, and later
        /// matches are not checked.
        /// </summary>
        public ListaPrecioSucursal GetListaPrecioSucursales(int ordenLista, EntityID<Sucursal> sucursalConsultar)
        {
            List<ListaPrecioSucursal> listaSucs = GetListaPrecioSucursales();
            ListaPrecioSucursal listaSuc = listaSucs.Where(
                x => x.Ordenbusqueda == ordenLista && x.Vigente).FirstOrDefault();

            if (listaSuc != null)
            {
                if (listaSuc.Sucursal == null) return listaSuc;
                if (sucursalConsultar.ID == listaSuc.Sucursal.ID) return listaSuc;
            }

            return null;
        }

        public List<ListaPrecioSucursal> GetListaPrecioSucursalesNoVigentes()
        {
            return DAL((CommonDAL dal) => dal.GetListaPrecioSucNoVigentes(Context));
        }

        #endregion SECCION LISTA DE PRECIOS

        #region SECCION CONSULTA DE PRECIOS

        /// <summary>
        /// For each SKU, chooses a price-list entry starting from lBase's list and fills s.Precios
        /// with that list's current prices for the branch. Returns one dictionary per SKU, in
        /// skusList order, built from its first price. The SKUs are changed in place: Listas loses
        /// the entries it consumes, the raw price lists are cleared and Precios is replaced.
        /// </summary>
        public List<Dictionary<long, PrecioSKUSelectionData>> GetPreciosPorLista(List<SKUEmpresaSelectionData> skusList,
            ListaPrecioBase lBase, EntityID<Sucursal> idSucursal)
        {
            var listasSucursales = GetListaPrecioSucursales();
            foreach (var s in skusList)
            {
                var listaprbase = lBase.ListaPrecio.ID;

                IList<PrecioSKUSelectionData> listasRetorno = new List<PrecioSKUSelectionData>();
                PrecioSKUSelectionData PrecioSkuSel;

                do
                {
                    // The lookup does not depend on foo. It looks for a current, priced row for
                    // this SKU and list; branch ID 0 accepts any row, and a row without a branch
                    // matches any branch. If such a row exists, the first remaining entry of
                    // s.Listas is taken and the loop stops, since aux.Precio is never null there.
                    // Otherwise nothing is taken.
                    foreach (var foo in s.Listas.ToList())
                    {
                        PrecioSKUSelectionData aux = listasSucursales.SelectMany(x => x.ListaPrecio.Precios)
                            .LastOrDefault(y => y.IDSKUEmpresa == s.ID && y.IDListaPrecio == listaprbase
                                                                       && y.Precio != null &&
                                                                       y.Estado == ConfiguracionEstadoPrecio.Vigente &&
                                                                       (idSucursal.ID == 0 || y.IDSucursal == null ||
                                                                        y.IDSucursal == idSucursal.ID));
                        if (aux != null)
                        {
                            listasRetorno.Add(foo);

                            if (aux.Precio != null)
                            {
                                break;
                            }
                        }
                    }

                    // The taken entry's list becomes the next list to search, and the entry is
                    // removed from s.Listas. Each pass therefore consumes at most one entry, and
                    // the loop ends once nothing is taken or the taken entry is priced and
                    // current.
                    PrecioSkuSel = listasRetorno.FirstOrDefault();
                    if (PrecioSkuSel != null)
                        listaprbase = PrecioSkuSel.IDListaPrecio;

                    foreach (var z in listasRetorno)
                        s.Listas.Remove(z);

                    listasRetorno = new List<PrecioSKUSelectionData>();
                } while (PrecioSkuSel != null && (PrecioSkuSel.Precio == null || PrecioSkuSel.Estado != ConfiguracionEstadoPrecio.Vigente));

                s.RawPreciosList1 = null;
                s.RawPreciosList2 = null;

                PrecioSKUSelectionData precioseleccionado = PrecioSkuSel;
                // When no entry is found, the SKU is left with an empty Precios list.
                if (precioseleccionado == null)
                {
                    s.Precios = new List<PrecioSKUSelectionData>();
                    continue;
                }

                // Precios holds every current, priced row of the chosen list for this SKU and
                // branch, sorted by ID, so the first one has the lowest ID.
                s.Precios = listasSucursales.SelectMany(x => x.ListaPrecio.Precios)
                    .Where(y => y.IDSKUEmpresa == s.ID
                                && y.IDListaPrecio == precioseleccionado.IDListaPrecio
                                && y.Precio != null &&
                                y.Estado == ConfiguracionEstadoPrecio.Vigente
                                && (idSucursal.ID == 0 || y.IDSucursal == null || y.IDSucursal == idSucursal.ID))
                    .OrderBy(x => x.ID)
                    .ToList();
            }

            return skusList.Select(x => x.Precios.FirstOrDefault().GetDictionaryPreciosList()).ToList();
        }

        /// <summary>
        /// Loads every non-null price of each SKU across all assignments into s.Precios and clears
        /// the raw lists, with no branch or state filter. The dictionary for each SKU comes from
        /// its first price whose list ID equals 468.
        /// </summary>
        public List<Dictionary<long, PrecioSKUSelectionData>> GetCachedPrecios(
            List<SKUEmpresaSelectionData> skusList)
        {
            var listasSucursales = GetListaPrecioSucursales().Cast<ListaPrecioSucursal>();

            foreach (var s in skusList)
            {
                var precios = listasSucursales.SelectMany(x => x.ListaPrecio.Precios)
                    .Where(y => y.IDSKUEmpresa == s.ID && y.Precio != null);

                s.RawPreciosList1 = null;
                s.RawPreciosList2 = null;
                s.Precios = precios.ToList();
            }

            return skusList
                .Select(x => x.Precios.Where(y => y.IDListaPrecio == 468).FirstOrDefault().GetDictionaryPreciosList())
                .ToList();
        }

        #endregion SECCION CONSULTA DE PRECIOS

        #region SECCION DIVISA

        /// <summary>
        /// Returns the market currency quotes straight from the DAL.
        /// </summary>
        public List<MonedaCotizacion> GetCotizacionesDivisasMercado()
        {
            return DAL((CommonDAL dal) => dal.GetCotizacionesDivisasMercado(Context));
        }

        public MonedaCotizacion
            GetCotizacionesByCodigoDivisa(string textCodigo, DateTime dtmCotizacionesDivisa)
        {
            // Looks up the quote for the given currency code and date directly in the DAL.
            return DAL((CommonDAL dal) =>
                dal.GetCotizacionesByCodigoDivisa(Context, textCodigo, dtmCotizacionesDivisa));
        }

        #endregion SECCION DIVISAS
    }
}
