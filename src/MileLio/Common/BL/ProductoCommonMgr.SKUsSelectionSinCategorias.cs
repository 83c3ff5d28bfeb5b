/*
 * Builds one selection record for a company SKU without category data. It reads the flattened SKU
 * rows for the given ID and merges the barcode rows of each SKU into a single group. It then
 * resolves the size and supplier name from lookups and returns the first resulting record, or null
 * when no rows match.
 */
using System;
using System.Linq;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        internal SKUEmpresaSelectionData GetSKUsEmpresaSelectionByIDSinCategorias(EntityID<SKUEmpresa> idSkuEmpresa)
        {
            if (idSkuEmpresa == null) throw new ArgumentNullException(nameof(idSkuEmpresa));

            // Sizes are keyed by IDTalle. The mapping below indexes this dictionary directly, so
            // each row's ID_Talle has to be one of its keys.
            var allTalles = Context._EmptyTalleSet.ToDictionary(x => x.IDTalle);

            var baseQuery = Context.ALL_SKU_INFO.Where(p => p.ID_SKU_Empresa == idSkuEmpresa.ID);

            // ToList runs the query before GroupBy, so grouping happens in memory. The key holds
            // every projected column except Codigo_Barras, ID_Codigo_Barra and
            // COD_BARRA_ES_INTERNO. As a result, a SKU stored with two barcodes comes back as two
            // rows but forms one group with two elements.
            var groupedOut = baseQuery.Select(p => new { p.ID_SKU, p.ID_Calidad, p.ID_Producto, p.ID_Producto_Empresa, p.ID_SKU_Empresa, p.Nombre_Producto, p.Descripcion, p.ID_Unidad_Gestion,
                p.Unidad_Gestion_Nombre, p.Codigo_Interno, p.CALIDAD_COD, p.Calidad_Nombre, p.ID_Talle, p.Es_Saldo, p.A_Liquidar, p.Saldo_Nivel_Producto,
                p.Codigo_Barras, p.ID_Codigo_Barra, p.COD_BARRA_ES_INTERNO, p.TEMPORADA_NOMBRE, p.ID_Temporada, p.Impuesto_Tasa, p.ID_Imagen_Principal, p.TAG_ON, p.Estado, p.Importado, p.Fecha_Inicio_Venta, p.ID_PROVEEDOR
            }).ToList().GroupBy(p => new { p.ID_SKU, p.ID_Calidad, p.ID_SKU_Empresa, p.ID_Producto, p.ID_Producto_Empresa, p.Nombre_Producto, p.Descripcion, p.ID_Unidad_Gestion,
                p.Unidad_Gestion_Nombre, p.Codigo_Interno, p.CALIDAD_COD, p.Calidad_Nombre, p.ID_Talle, p.Es_Saldo, p.A_Liquidar, p.Saldo_Nivel_Producto,
                p.TEMPORADA_NOMBRE, p.ID_Temporada, p.Impuesto_Tasa, p.ID_Imagen_Principal, p.TAG_ON, p.Estado, p.Importado, p.Fecha_Inicio_Venta, p.ID_PROVEEDOR
            }).ToList();

            // Only distinct supplier IDs that have a value are collected, so all needed supplier
            // names are fetched in one query.
            var idsProveedores = groupedOut.Select(x => x.Key.ID_PROVEEDOR).Distinct().Where(x => x.HasValue).ToList();

            var proveedores = Context.ProveedorSet.Where(x => idsProveedores.Contains(x.IDProveedor)).Select(x => new
            {
                x.IDProveedor,
                x.Nombre
            }).ToDictionary(x => x.IDProveedor);

            // Only the first group becomes the result. When the base query returns no rows,
            // FirstOrDefault yields null.
            return groupedOut.Select(Prod => new SKUEmpresaSelectionData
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
                Talle = allTalles[Prod.Key.ID_Talle],
                IDTalle = Prod.Key.ID_Talle,
                TemporadaNombre = Prod.Key.TEMPORADA_NOMBRE ?? EntitiesFields.Producto_Basico,
                IDTemporada = Prod.Key.ID_Temporada,
                EsSaldo = Prod.Key.Es_Saldo,
                SaldoANivelProducto = Prod.Key.Saldo_Nivel_Producto,
                ProductoEmpresaALiquedar = Prod.Key.A_Liquidar,
                ImpuestoTasa = Prod.Key.Impuesto_Tasa,
                IDImagen = Prod.Key.ID_Imagen_Principal,
                TagOn = Prod.Key.TAG_ON,
                EstadoSKU = (EstadoSKU)Prod.Key.Estado,
                Importado = Prod.Key.Importado,
                FechaInicioVenta = Prod.Key.Fecha_Inicio_Venta,
                IDProveedor =  Prod.Key.ID_PROVEEDOR,
                Proveedor = Prod.Key.ID_PROVEEDOR.HasValue ? proveedores.GetValue(Prod.Key.ID_PROVEEDOR.Value, null)?.Nombre : null,
                CodigosBarra = Prod.Select(p => new Tuple<string, bool, long>(p.Codigo_Barras, p.COD_BARRA_ES_INTERNO, p.ID_Codigo_Barra))

            }).FirstOrDefault();
        }
    }
}
