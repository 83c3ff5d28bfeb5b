/*
 * Answers the product manager's read queries: single SKUs, filtered and paged SKU lists, products
 * built by grouping SKUs, branch stock levels, variant categories and values, promotions, price
 * lists, currency rates and product groups. SKU reads go through the manager in Mgr, and every
 * product query starts from GetSKUEmpresaCriteria's output grouped by product ID. Other data comes
 * straight from the context's entity sets. Mgr must be assigned before any SKU, promotion or
 * company price-list method runs, since those dereference it. Paging is applied in memory to rows
 * or groups that are already loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Data.DAL
{
    /// <summary>
    /// Read queries of the product manager over its context. SKU rows come from the manager's own
    /// SKU loaders, everything else from the context's entity sets.
    /// </summary>
    public class CommonDAL
    {
        /// <summary>The manager making the call (its company, branch and SKU loaders).</summary>
        internal ProductoCommonMgr Mgr { get; set; }

        #region SKUs

        public SKUEmpresaSelectionData GetSKUEmpresa(MileLioEntities ctx, EntityID<SKUEmpresa> sku)
        {
            // Disabled SKUs become null here, so a caller gets the same result for a missing SKU
            // and for a disabled one.
            var s = GetSKUEmpresaIncluirInhabilitados(ctx, sku);
            return s != null && s.EstadoSKU == EstadoSKU.HABILITADO ? s : null;
        }

        public SKUEmpresaSelectionData GetSKUEmpresaIncluirInhabilitados(MileLioEntities ctx, EntityID<SKUEmpresa> sku)
        {
            // The manager loads the SKU without categories. The categories are then filled in for
            // this single row by wrapping it in a list. A missing SKU skips that step and null is
            // returned.
            var s = Mgr.GetSKUsEmpresaSelectionByIDSinCategorias(sku);
            if (s != null) Mgr.LoadCategoriasIntoSKUs(new List<SKUEmpresaSelectionData> { s });
            return s;
        }

        /// <summary>The SKU loader reads every SKU of the company, whatever its state or season.</summary>
        public SKUEmpresaSelectionData GetSKUEmpresaIncluirInhabilitadosYAnteriores(MileLioEntities ctx, EntityID<SKUEmpresa> sku)
        {
            return GetSKUEmpresaIncluirInhabilitados(ctx, sku);
        }

        /// <summary>The colour (first SKU value) of a SKU of the given product; 0 if none.</summary>
        public long GetIDProductoIDColorBySKUEmpresa(MileLioEntities ctx, long idSKUEmpresa, long idProducto)
        {
            var s = GetSKUEmpresaIncluirInhabilitados(ctx, new EntityID<SKUEmpresa>(idSKUEmpresa));
            // The colour is returned only when the SKU belongs to the given product. A SKU of
            // product 7 asked for with product 8 gives 0, and so does a SKU whose IDColor is null.
            return s != null && s.IDProducto == idProducto ? s.IDColor ?? 0 : 0;
        }

        public List<SKUEmpresaSelectionData> GetSKUEmpresas(MileLioEntities ctx)
        {
            // Passes no paging, filter, branch or price list, so the loader is asked for neither
            // prices nor branch stock.
            return GetSKUEmpresaCriteria(ctx, null, null, null, null);
        }

        /// <summary>
        /// SKUs matching the filter, priced on the first list given and with the branch stock when
        /// a branch is given, one page of them when paging is asked for.
        /// </summary>
        public List<SKUEmpresaSelectionData> GetSKUEmpresaCriteria(MileLioEntities ctx, QueryParams queryParams,
            SkuEmpresaQueryParams skuQueryParams, EntityID<Sucursal> idSucursal, List<EntityID<ListaPrecio>> includePreciosLista)
        {
            // Only the first price list is used. A null or empty list leaves lista null, which
            // turns price loading off in the call below.
            var lista = includePreciosLista?.FirstOrDefault();
            // A management-unit filter is expanded over all the units.
            var unidades = skuQueryParams?.UnidadGestion != null ? ctx.EmptyUnidadGestionSet.ToList() : null;
            // The boolean arguments follow the inputs. The fourth is true only when a price list
            // was found, and the seventh only for a branch with a non-zero ID, so a branch with ID
            // 0 counts as no branch.
            var skus = Mgr.GetSKUsEmpresaByFilter(null, unidades, true, lista != null, skuQueryParams, lista,
                idSucursal != null && idSucursal.ID != 0, idSucursal);
            // Paging runs in memory on the full result. Page 3 with PageSize 20 returns rows 41 to
            // 60, Page 0 is treated as page 1, and PageSize 0 returns everything.
            return queryParams == null ? skus : queryParams.Apply(skus).ToList();
        }

        public List<SKUEmpresaStockSucursalSelectionData> GetSKUEmpresaStockSucursalBases(MileLioEntities ctx)
        {
            return StockBases(ctx.EmptySKUSucursalSet);
        }

        public List<SKUEmpresaStockSucursalSelectionData> GetSKUEmpresaStockSucursalBases(MileLioEntities ctx, int idSucursal)
        {
            return StockBases(ctx.EmptySKUSucursalSet.Where(x => x.IDSucursal == idSucursal));
        }

        public List<SKUEmpresaStockSucursalSelectionData> GetSKUEmpresaStockSucursalBases(MileLioEntities ctx,
            EntityID<SKUEmpresa> idSKU, EntityID<Sucursal> idSucursal)
        {
            // Both EntityIDs are dereferenced, so neither may be null. An empty list means no
            // stock settings are stored for that SKU at that branch.
            return StockBases(ctx.EmptySKUSucursalSet.Where(x => x.IDSKUEmpresa == idSKU.ID && x.IDSucursal == idSucursal.ID));
        }

        private static List<SKUEmpresaStockSucursalSelectionData> StockBases(IQueryable<SKUSucursal> q)
        {
            // The projection is part of the query, so only these six columns are read, and the
            // list is built when ToList runs the query.
            return q.Select(x => new SKUEmpresaStockSucursalSelectionData
            {
                ID = x.IDSKUSucursal,
                IDSKUEmpresa = x.IDSKUEmpresa,
                IDSucursal = x.IDSucursal,
                StockMinimo = x.StockMinimo,
                StockMaximo = x.StockMaximo,
                PuntoPedido = x.PuntoPedido
            }).ToList();
        }

        #endregion

        #region Atributos

        public List<CategoriaVarianteSelectionData> GetCategoriasVariantes(MileLioEntities ctx)
        {
            // Soft-deleted categories, marked by Borrado, are left out.
            return ctx.EmptyCategoriaProductoSet.Where(x => !x.Borrado)
                .Select(x => new CategoriaVarianteSelectionData { ID = x.IDCategoriaProducto, Codigo = x.Codigo, Nombre = x.Nombre })
                .ToList();
        }

        public List<ValorCategoriaSelectionData> GetValoresCategoria(MileLioEntities ctx)
        {
            return Valores(ctx.EmptyValorCategoriaSet);
        }

        public List<ValorCategoriaSelectionData> GetValoresCategoria(MileLioEntities ctx, EntityID<CategoriaProducto> categoria)
        {
            return Valores(ctx.EmptyValorCategoriaSet.Where(x => x.IDCategoria == categoria.ID));
        }

        public List<ValorCategoriaSelectionData> GetValoresCategoria(MileLioEntities ctx, string nombre)
        {
            // The name is compared through the Categoria navigation inside the query. If several
            // categories share the name, the values of all of them are returned.
            return Valores(ctx.EmptyValorCategoriaSet.Where(x => x.Categoria.Nombre == nombre));
        }

        private static List<ValorCategoriaSelectionData> Valores(IQueryable<ValorCategoria> q)
        {
            // Every GetValoresCategoria overload funnels through here, so the deleted-value filter
            // applies to all of them.
            return q.Where(x => !x.Borrado)
                .Select(x => new ValorCategoriaSelectionData { ID = x.IDValorCategoria, IDCategoria = x.IDCategoria, Codigo = x.Codigo, Valor = x.Valor })
                .ToList();
        }

        public List<CalidadSelectionData> GetCalidades(MileLioEntities ctx)
        {
            return ctx.CalidadSet.Select(x => new CalidadSelectionData { ID = x.IDCalidad, Codigo = x.Codigo, Nombre = x.Nombre }).ToList();
        }

        public List<TalleSelectionData> GetTalles(MileLioEntities ctx)
        {
            return ctx.TalleSet.Select(x => new TalleSelectionData { ID = x.IDTalle, Codigo = x.Codigo, Nombre = x.Nombre }).ToList();
        }

        #endregion

        #region Productos

        public List<Product2SelectionData> GetSkuEmpresaCompleto(MileLioEntities ctx, List<EntityID<ListaPrecio>> includePreciosLista)
        {
            return GetSKUEmpresaCompleto(ctx, null, null, includePreciosLista);
        }

        /// <summary>Products with their SKUs; paging counts products.</summary>
        public List<Product2SelectionData> GetSKUEmpresaCompleto(MileLioEntities ctx, QueryParams queryParams,
            SkuEmpresaQueryParams skuEmpresaFiltro, List<EntityID<ListaPrecio>> includePreciosLista)
        {
            // SKUs are loaded with no paging and no branch, grouped by product, and each group
            // becomes one Product2SelectionData.
            var productos = GetSKUEmpresaCriteria(ctx, null, skuEmpresaFiltro, null, includePreciosLista)
                .GroupBy(x => x.IDProducto)
                .Select(g => new Product2SelectionData(g.ToList()));
            // Paging counts products, not SKUs. Page 2 with PageSize 10 gives products 11 to 20,
            // each with all of its SKUs.
            return (queryParams == null ? productos : queryParams.Apply(productos)).ToList();
        }

        public List<Product2Selection> GetProductos(MileLioEntities ctx, EntityID<Sucursal> idSucursal, List<EntityID<ListaPrecio>> listaPreciosFiltro)
        {
            return GetProductos(ctx, idSucursal, listaPreciosFiltro, null);
        }

        /// <summary>The products of the company with their SKUs, one page of products when paging is asked for.</summary>
        public List<Product2Selection> GetProductos(MileLioEntities ctx, EntityID<Sucursal> idSucursal,
            List<EntityID<ListaPrecio>> listaPreciosFiltro, PaginationBE pagination)
        {
            var grupos = GetSKUEmpresaCriteria(ctx, null, null, idSucursal, listaPreciosFiltro).GroupBy(x => x.IDProducto);
            // Here too the page is taken over product groups, so one product's SKUs are never
            // split across pages.
            return Productos(ctx, pagination == null ? grupos : pagination.Apply(grupos));
        }

        public List<Product2Selection> GetProductos(MileLioEntities ctx, List<EntityID<Producto>> idsProductos)
        {
            // A hash set keeps each ID lookup constant-time while the full SKU list is filtered in
            // memory. A requested product with no SKUs yields no entry.
            var ids = new HashSet<long>(idsProductos.Select(x => x.ID));
            return Productos(ctx, GetSKUEmpresas(ctx).Where(x => ids.Contains(x.IDProducto)).GroupBy(x => x.IDProducto));
        }

        /// <summary>Products that have variants: more than one SKU.</summary>
        public List<Product2Selection> GetParentProducts(MileLioEntities ctx, EntityID<Sucursal> idSucursal, List<EntityID<ListaPrecio>> listaPreciosFiltro)
        {
            var grupos = GetSKUEmpresaCriteria(ctx, null, null, idSucursal, listaPreciosFiltro).GroupBy(x => x.IDProducto);
            // Only groups with more than one SKU are kept. A product with three SKUs is returned,
            // and one with a single SKU is dropped.
            return Productos(ctx, grupos.Where(g => g.Count() > 1));
        }

        /// <summary>A branch with no ID (not saved) means no branch stock.</summary>
        public List<Product2Selection> GetParentProducts(MileLioEntities ctx, Sucursal sucursal)
        {
            // The empty price list makes lista null in GetSKUEmpresaCriteria, so no prices are
            // loaded for these products.
            var idSucursal = sucursal == null || sucursal.ID == 0 ? null : new EntityID<Sucursal>(sucursal.ID);
            return GetParentProducts(ctx, idSucursal, new List<EntityID<ListaPrecio>>());
        }

        private static List<Product2Selection> Productos(MileLioEntities ctx, IEnumerable<IGrouping<long, SKUEmpresaSelectionData>> grupos)
        {
            // The groups are materialized once because they are enumerated twice, once for the IDs
            // and once for the result.
            var lista = grupos.ToList();
            var ids = lista.Select(g => g.Key).ToList();
            // A single query fetches every grouped product by ID, rather than one query per group.
            var productos = ctx.EmptyProductoSet.Where(x => ids.Contains(x.IDProducto)).ToDictionary(x => x.IDProducto);
            // Result order follows the groups, and each product keeps its group's SKU list as
            // Stocks.
            return lista.Select(g => new Product2Selection { Producto = productos.GetValue(g.Key, null), Stocks = g.ToList() }).ToList();
        }

        public Dictionary<Producto, List<ProductoImagen>> GetProductosConImagenes(MileLioEntities ctx, EntityID<Producto> idProducto)
        {
            var producto = ctx.EmptyProductoSet.FirstOrDefault(x => x.IDProducto == idProducto.ID);
            var retorno = new Dictionary<Producto, List<ProductoImagen>>();
            // An unknown product gives an empty dictionary, not null, so callers can iterate
            // without a null check.
            if (producto != null)
                retorno.Add(producto, ctx.ProductoImagenesSet.Where(x => x.IDProducto == idProducto.ID).ToList());
            return retorno;
        }

        public List<ProductoImagenSelectionData> GetProductoImagenes2(MileLioEntities ctx, EntityID<Producto> idProducto)
        {
            // Thumbnail is reached through the Imagen navigation inside the projection, so it is
            // read in the same query.
            return ctx.ProductoImagenesSet.Where(x => x.IDProducto == idProducto.ID)
                .Select(x => new ProductoImagenSelectionData
                {
                    IDProducto = x.IDProducto,
                    IDCategoriaVariante = x.IDCategoriaVariante,
                    IDImagen = x.IDImagen,
                    Thumbnail = x.Imagen.Thumbnail
                }).ToList();
        }

        /// <summary>The products at the caller's branch that have images, with their images.</summary>
        public object GetReceivedProductsWithImages(MileLioEntities ctx)
        {
            // The context's own branch selects the stock. With no branch, products come without
            // branch stock, and they never carry prices because the price list passed is empty.
            var idSucursal = ctx.Sucursal == null ? null : new EntityID<Sucursal>(ctx.Sucursal.ID);
            // Images are queried once per product, and the Count check drops products with no
            // image.
            return GetProductos(ctx, idSucursal, new List<EntityID<ListaPrecio>>())
                .Select(p => new Product2SelectionDataVariance(p.StockList) { ImagenVariantes = GetProductoImagenes2(ctx, new EntityID<Producto>(p.Producto.IDProducto)) })
                .Where(p => p.ImagenVariantes.Count > 0)
                .ToList();
        }

        public Sucursal GetSucursal(MileLioEntities ctx, string codigo)
        {
            return ctx.SucursalSet.FirstOrDefault(x => x.Codigo == codigo);
        }

        #endregion

        #region Promociones

        public List<PromocionSelectionData> GetPromocionesConsulta(MileLioEntities ctx, DateTime fechaConsulta)
        {
            // Both bounds are the same date, so this returns the promotions valid on that one
            // date.
            return GetPromocionesConsulta(ctx, fechaConsulta, fechaConsulta);
        }

        /// <summary>Enabled promotions of the company in a group valid at some time between the dates.</summary>
        public List<PromocionSelectionData> GetPromocionesConsulta(MileLioEntities ctx, DateTime desde, DateTime hasta)
        {
            long idEmpresa = Mgr.EmpresaID;
            // A group matches when its validity overlaps the range: it starts on or before hasta
            // and ends on or after desde or has no end. For example, a group valid from day 10 to
            // day 20 matches a query from day 15 to day 30. Distinct on the promotion keeps one
            // that sits in several matching groups from appearing twice.
            return ctx.EmptyPromocionEnGrupoSet
                .Where(x => x.Promocion.Habilitada && x.Promocion.IDEmpresa == idEmpresa && x.PromocionesGrupo.VigenciaDesde <= hasta
                            && (x.PromocionesGrupo.VigenciaHasta == null || x.PromocionesGrupo.VigenciaHasta >= desde))
                .Select(x => x.Promocion).Distinct()
                .Select(x => new PromocionSelectionData
                {
                    ID = x.IDPromocion,
                    Nombre = x.Nombre,
                    Habilitada = x.Habilitada,
                    IDEmpresa = x.IDEmpresa,
                    Tipo = (TipoPromocionComision)x.tTipoPromocionComision
                }).ToList();
        }

        #endregion

        #region Listas de precios

        public ListaPrecioSelectionData GetListaPrecio(MileLioEntities ctx, EntityID<ListaPrecio> idListaPrecio)
        {
            var lista = ctx.ListaPrecioSet.FirstOrDefault(x => x.IDListaPrecio == idListaPrecio.ID);
            // A missing list gives null. Otherwise CreateSelectionDataFromEntity copies the entity
            // into selection data, which is cast back to the concrete type.
            return lista == null ? null : (ListaPrecioSelectionData)new ListaPrecioSelectionData().CreateSelectionDataFromEntity(lista);
        }

        public List<ListaPrecioSelectionData> GetListaPrecios(MileLioEntities ctx)
        {
            return GetPreciosListas(ctx).Select(x => (ListaPrecioSelectionData)new ListaPrecioSelectionData().CreateSelectionDataFromEntity(x)).ToList();
        }

        public List<ListaPrecio> GetPreciosListas(MileLioEntities ctx)
        {
            return GetPreciosListas(ctx, null);
        }

        /// <summary>The company's lists; given a list ID, only the lists derived from it.</summary>
        public List<ListaPrecio> GetPreciosListas(MileLioEntities ctx, int? listaBase)
        {
            long idEmpresa = Mgr.EmpresaID;
            var q = ctx.ListaPrecioSet.Where(x => x.IDEmpresa == idEmpresa);
            // With a base list ID, only lists whose ListaBase is that list are kept, and lists
            // with no base never match. A null argument returns all of the company's lists.
            if (listaBase.HasValue)
                q = q.Where(x => x.ListaBase != null && x.ListaBase.IDListaPrecio == listaBase.Value);
            return q.ToList();
        }

        public List<ListaPrecioSucursal> GetListaPrecioSucursales(MileLioEntities ctx)
        {
            // Include loads each row's price list and branch in the same query as the row.
            return ctx.EmptyListaPrecioSucursalSet.Include("ListaPrecio").Include("Sucursal").ToList();
        }

        public List<ListaPrecioSucursal> GetListaPrecioSucNoVigentes(MileLioEntities ctx)
        {
            // All rows are loaded with their list and branch first, then filtered on Vigente in
            // memory.
            return GetListaPrecioSucursales(ctx).Where(x => !x.Vigente).ToList();
        }

        #endregion

        #region Cotizaciones

        /// <summary>The latest rate of each currency.</summary>
        public List<MonedaCotizacion> GetCotizacionesDivisasMercado(MileLioEntities ctx)
        {
            // Each currency's rates are ordered newest first and the first one is taken. A
            // currency with rates on several dates yields only its latest rate.
            return ctx.MonedaCotizacionSet.GroupBy(x => x.IDMoneda)
                .Select(g => g.OrderByDescending(x => x.Fecha).FirstOrDefault()).ToList();
        }

        /// <summary>The latest rate of the currency with that code dated on or before the date; null if none.</summary>
        public MonedaCotizacion GetCotizacionesByCodigoDivisa(MileLioEntities ctx, string codigo, DateTime fecha)
        {
            // Rates after the date are excluded before ordering. Asking for day 15 when rates
            // exist for days 10 and 20 returns the rate of day 10.
            return ctx.MonedaCotizacionSet.Where(x => x.Moneda.Codigo == codigo && x.Fecha <= fecha)
                .OrderByDescending(x => x.Fecha).FirstOrDefault();
        }

        #endregion

        #region Grupos de productos

        public List<GrupoProductoSelectionData> GetGruposProductos(MileLioEntities ctx, EntityID<GrupoProductoBase> idGrupoProductoBase)
        {
            // MinValue and MaxValue make the date condition true for every group, so only the base
            // filter remains.
            return GetGruposProductos(ctx, DateTime.MinValue, DateTime.MaxValue, idGrupoProductoBase);
        }

        /// <summary>Groups of the base (of any base when null) valid at some time between the dates (open-ended when FechaHasta is null).</summary>
        public List<GrupoProductoSelectionData> GetGruposProductos(MileLioEntities ctx, DateTime desde, DateTime hasta, EntityID<GrupoProductoBase> idGrupoProductoBase)
        {
            // Same overlap rule as the promotions: the group starts on or before hasta and ends on
            // or after desde, or has no FechaHasta.
            var q = ctx.CreateObjectSet<GrupoProducto>().Where(x => x.FechaDesde <= hasta && (x.FechaHasta == null || x.FechaHasta >= desde));
            // The ID is copied into a plain long so the query captures a scalar rather than the
            // EntityID object. A null base leaves the query unfiltered.
            if (idGrupoProductoBase != null) { long id = idGrupoProductoBase.ID; q = q.Where(x => x.IDGrupoProductoBase == id); }
            // Groups come back ordered by start date.
            return q.OrderBy(x => x.FechaDesde).Select(x => new GrupoProductoSelectionData
            {
                ID = x.IDGrupoProducto,
                IDGrupoProductoBase = x.IDGrupoProductoBase,
                Nombre = x.Nombre,
                FechaDesde = x.FechaDesde,
                FechaHasta = x.FechaHasta
            }).ToList();
        }

        /// <summary>Groups holding the SKU, with their base; every group when no SKU is given.</summary>
        public List<GrupoProducto> GetGroupProductsByIDSKUEmpresa(MileLioEntities ctx, long? idSKUEmpresa)
        {
            // AsQueryable types q as IQueryable, so the Where below, which returns IQueryable, can
            // be assigned back to it. The Include loads each group's base in the same query.
            var q = ctx.CreateObjectSet<GrupoProducto>().Include("GrupoProductoBase").AsQueryable();
            // A group matches when any of its SKUs has that ID.
            if (idSKUEmpresa.HasValue) { long id = idSKUEmpresa.Value; q = q.Where(x => x.SKUsEmpresa.Any(s => s.IDSKUEmpresa == id)); }
            return q.ToList();
        }

        #endregion
    }
}
