/*
 * Turns the SKU filter into product lists. Each method runs GetSKUsEmpresaByFilter with no quality
 * list and both flags false, and keeps the distinct IDs of the matching products. It then loads
 * those rows with their management unit, product type and season, and maps them to selection data
 * ordered by internal code.
 */
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr
    {
        /// <summary>The products of the SKUs the filter finds (within the management units given), by internal code.</summary>
        public List<ProductoSelectionData> GetProductosByFilter(ProductoFilterParam filter, List<UnidadGestion> unidadesGestionFiltrar)
        {
            // Distinct makes a product with several matching SKUs appear once and keeps the
            // Contains list short. If the filter finds no SKUs, ids is empty and so is the result.
            var ids = GetSKUsEmpresaByFilter(null, unidadesGestionFiltrar, false, false, filter).Select(x => x.IDProducto).Distinct().ToList();
            // The first ToList ends the database query before Select, so the projection runs in
            // memory. A product with no type or season then gets a null name instead of failing.
            return Context.ProductoSet.Include(x => x.UnidadGestion).Include(x => x.TipoProducto).Include(x => x.Temporada)
                .Where(x => ids.Contains(x.IDProducto)).OrderBy(x => x.CodigoInterno).ToList()
                .Select(p => new ProductoSelectionData
                {
                    ID = p.IDProducto, UnidadGestion = p.UnidadGestion, CodigoInterno = p.CodigoInterno, Nombre = p.Nombre, Descripcion = p.Descripcion,
                    TipoProducto = p.TipoProducto?.Nombre, Temporada = p.Temporada?.Nombre, IDImagenPrincipal = p.IDImagenPrincipal
                }).ToList();
        }

        /// <summary>The company products of the SKUs the filter finds (within the management units given), by internal code.</summary>
        public List<ProductoEmpresaSelectionData> GetProductosEmpresaByFilter(ProductoFilterParam filter, List<UnidadGestion> unidadesGestionFiltrar)
        {
            // Same as GetProductosByFilter, but keyed by company product ID, so every matched
            // company product of one product is listed.
            var ids = GetSKUsEmpresaByFilter(null, unidadesGestionFiltrar, false, false, filter).Select(x => x.IDProductoEmpresa).Distinct().ToList();
            // Every field but the ID is read through the Producto navigation, which the Include
            // calls load. Unlike the product list, no main image ID is set here.
            return Context.ProductoEmpresaSet.Include(x => x.Producto.UnidadGestion).Include(x => x.Producto.TipoProducto).Include(x => x.Producto.Temporada)
                .Where(x => ids.Contains(x.IDProductoEmpresa)).OrderBy(x => x.Producto.CodigoInterno).ToList()
                .Select(pe => new ProductoEmpresaSelectionData
                {
                    ID = pe.IDProductoEmpresa, UnidadGestion = pe.Producto.UnidadGestion, CodigoInterno = pe.Producto.CodigoInterno, Nombre = pe.Producto.Nombre,
                    Descripcion = pe.Producto.Descripcion, TipoProducto = pe.Producto.TipoProducto?.Nombre, Temporada = pe.Producto.Temporada?.Nombre
                }).ToList();
        }
    }
}
