/*
 * Builds one selection record for a company SKU. It reads every matching row from the SKU info
 * view and groups rows that differ only in barcode columns. It then fills in the size and supplier
 * name from lookups. Steps run in order: query and materialize the rows, group them in memory,
 * collect supplier IDs, load those suppliers in one query, then project the first group.
 */
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Linq;
using System.Linq.Expressions;


namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        /// <summary>
        /// Returns null when no view row matches the given ID, since FirstOrDefault then runs over
        /// an empty group list.
        /// </summary>
        internal SKUEmpresaSelectionData GetSKUsEmpresaSelectionByIDConCategorias(EntityID<SKUEmpresa> idSkuEmpresa)
        {
            // Fails before any database work if no ID is supplied.
            if (idSkuEmpresa == null)
                throw new ArgumentNullException(nameof(idSkuEmpresa));

            var ctx = Context;

            // Deferred query: nothing runs until the projection below is materialized.
            var q = ctx.ALL_SKU_INFO.Where(p => p.ID_SKU_Empresa == idSkuEmpresa.ID);

            // Loads the whole size set keyed by IDTalle, so each row's size is found in memory
            // without a per-row query. ToDictionary throws on a duplicate IDTalle, and the indexer
            // used below throws if a row's ID_Talle is not in this set.
            var allTalles = ctx._EmptyTalleSet.ToDictionary(x => x.IDTalle);

            // ToList runs the query before GroupBy, so grouping happens in memory. The group key
            // leaves out Codigo_Barras, ID_Codigo_Barra and COD_BARRA_ES_INTERNO, so a SKU with
            // two barcodes comes back as two rows but forms one group holding both.
            var cat = q.Select(p => new
            {
                p.ID_SKU,
                p.ID_Calidad,
                p.ID_SKU_Empresa,
                p.ID_Producto,
                p.ID_Producto_Empresa,
                p.Nombre_Producto,
                p.Descripcion,
                p.ID_Unidad_Gestion,
                p.Unidad_Gestion_Nombre,
                p.Codigo_Interno,
                p.CALIDAD_COD,
                p.Calidad_Nombre,
                p.ID_Talle,
                p.Es_Saldo,
                p.A_Liquidar,
                p.Saldo_Nivel_Producto,
                p.Codigo_Barras,
                p.ID_Codigo_Barra,
                p.COD_BARRA_ES_INTERNO,
                p.TEMPORADA_NOMBRE,
                p.ID_Temporada,
                p.Impuesto_Tasa,
                p.ID_Imagen_Principal,
                p.TAG_ON,
                p.Estado,
                p.Importado,
                p.Fecha_Inicio_Venta,
                p.ID_PROVEEDOR
            }).ToList().GroupBy(p => new
            {
                p.ID_SKU,
                p.ID_Calidad,
                p.ID_SKU_Empresa,
                p.ID_Producto,
                p.ID_Producto_Empresa,
                p.Nombre_Producto,
                p.Descripcion,
                p.ID_Unidad_Gestion,
                p.Unidad_Gestion_Nombre,
                p.Codigo_Interno,
                p.CALIDAD_COD,
                p.Calidad_Nombre,
                p.ID_Talle,
                p.Es_Saldo,
                p.A_Liquidar,
                p.Saldo_Nivel_Producto,
                p.TEMPORADA_NOMBRE,
                p.ID_Temporada,
                p.Impuesto_Tasa,
                p.ID_Imagen_Principal,
                p.TAG_ON,
                p.Estado,
                p.Importado,
                p.Fecha_Inicio_Venta,
                p.ID_PROVEEDOR
            }).Select(Prod => Prod).ToList();

            // Rows without a supplier are skipped, and Distinct keeps each supplier ID once for
            // the Contains filter.
            var idsProveedores = cat.Select(x => x.Key.ID_PROVEEDOR).Distinct().Where(x => x.HasValue).ToList();

            // Only ID and name are selected, and all needed suppliers come back in one query.
            var proveedoresQ = ctx.ProveedorSet.Where(x => idsProveedores.Contains(x.IDProveedor)).Select(x => new
            {
                x.IDProveedor,
                x.Nombre
            });

            // Keyed by supplier ID for lookup while building the result.
            var proveedores = proveedoresQ.ToDictionary(x => x.IDProveedor);

            // Only the first group becomes the result. A missing season name falls back to
            // EntitiesFields.Producto_Basico, and Estado is cast straight to EstadoSKU.
            // CodigosBarra is a lazy Select over the group, giving one (barcode, internal flag,
            // barcode ID) tuple per row.
            return cat.Select(Prod => new SKUEmpresaSelectionData
                {
                    ID = Prod.Key.ID_SKU_Empresa,

                    IDSKU = Prod.Key.ID_SKU,

                    IDCalidad = Prod.Key.ID_Calidad,
                    IDUnidadGestion = Prod.Key.ID_Unidad_Gestion,
                    UnidadGestionNombre = Prod.Key.Unidad_Gestion_Nombre,

                    IDProducto = Prod.Key.ID_Producto,
                    IDProductoEmpresa = Prod.Key.ID_Producto_Empresa,

                    Producto = Prod.Key.Nombre_Producto,
                    Descripcion = Prod.Key.Descripcion,
                    ProductoCodigo = Prod.Key.Codigo_Interno,

                    CalidadCod = Prod.Key.CALIDAD_COD,
                    Calidad = Prod.Key.Calidad_Nombre,

                    IDTalle = Prod.Key.ID_Talle,
                    Talle = allTalles[Prod.Key.ID_Talle],

                    TemporadaNombre = Prod.Key.TEMPORADA_NOMBRE ?? EntitiesFields.Producto_Basico,
                    IDTemporada = Prod.Key.ID_Temporada,

                    EsSaldo = Prod.Key.Es_Saldo,
                    SaldoANivelProducto = Prod.Key.Saldo_Nivel_Producto,
                    ProductoEmpresaALiquedar = Prod.Key.A_Liquidar,
                    ImpuestoTasa = Prod.Key.Impuesto_Tasa,

                    IDImagen = Prod.Key.ID_Imagen_Principal,
                    TagOn = Prod.Key.TAG_ON,

                    EstadoSKU = (EstadoSKU) Prod.Key.Estado,
                    Importado = Prod.Key.Importado,
                    FechaInicioVenta = Prod.Key.Fecha_Inicio_Venta,

                    IDProveedor = Prod.Key.ID_PROVEEDOR,
                    Proveedor = Prod.Key.ID_PROVEEDOR.HasValue ? proveedores.GetValue(Prod.Key.ID_PROVEEDOR.Value)?.Nombre : null,

                    CodigosBarra = Prod.Select(p => new Tuple<string, bool, long>(p.Codigo_Barras, p.COD_BARRA_ES_INTERNO, p.ID_Codigo_Barra))
                }).FirstOrDefault();
        }
    }
}
