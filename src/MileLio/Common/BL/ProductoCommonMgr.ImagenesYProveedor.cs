/*
 * Loads SKUEmpresa selection data from stored procedures, either for one SKUEmpresa optionally
 * narrowed by quality or for a set of suppliers. Both methods follow the same path. They build
 * name/value parameters, fetch a DataTable through the base GETDataTable, and project each row
 * into an anonymous record. They then group rows that agree on every column except the barcode
 * ones, so each group becomes one SKUEmpresaSelectionData carrying all its barcodes. Callers pass
 * the size lookup, read with the dictionary indexer, and the supplier lookup, read through
 * GetValue with a null default.
 */
using DevExpress.XtraReports;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using MileLio.Common;
using MileLio.Commons;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Windows;
using System.Xml.Serialization;

namespace MileLio.Common.BL
{
    public partial class ProductoCommonMgr : BLManager
    {
        /// <summary>
        /// Returns one entry per distinct group of rows for the given SKUEmpresa, each entry
        /// carrying every barcode found for it. allTalles must cover every size the query can
        /// return, and proveedores maps supplier IDs to their names.
        /// </summary>
        public List<SKUEmpresaSelectionData> GetProductoImagenesFiltro(EntityID<SKUEmpresa> idSkuEmpresa, EntityID<Calidad> idCalidad, Dictionary<long, Talle> allTalles, Dictionary<long, IdNombre<long, string>> proveedores)
        {
            var parameters = new List<KeyValuePair<string, string>>();

            // idSkuEmpresa is dereferenced without a check, so it must be non-null; its ID is
            // always sent.
            parameters.Add(new KeyValuePair<string, string>("ID_SKU_EMPRESA", idSkuEmpresa.ID.ToString()));
            // A null idCalidad, or one whose ID is 0, means no quality filter, so ID_Calidad is
            // left out entirely instead of being sent as 0.
            if (idCalidad != null && idCalidad.ID != 0)
            {
                parameters.Add(new KeyValuePair<string, string>("ID_Calidad", idCalidad.ID.ToString()));
            }

            var dt = base.GETDataTable(Consts.usp_SKU_SEL_IMAGEN_FILTRO_POR_ESMPRESA_AND_CALIDAD, parameters);

            // Field<T> with a non-nullable T throws on DBNull, so every column read as long, int,
            // bool or double must hold a value. Only the string columns and the temporada, imagen,
            // fecha and proveedor columns may be null. ToList reads the table once, before
            // grouping.
            var rows = dt.AsEnumerable().Select(x => new
            {
                ID_SKU_Empresa = x.Field<long>(SKUFields.ID_SKU_Empresa),
                ID_SKU = x.Field<long>(SKUFields.ID_SKU),
                ID_Producto_Empresa = x.Field<long>(SKUFields.ID_Producto_Empresa),
                ID_Producto = x.Field<long>(ProductoFields.ID_Producto),
                Nombre_Producto = x.Field<string>(ProductoFields.Nombre_Producto),
                Descripcion = x.Field<string>(ProductoFields.Descripcion),
                Codigo_Interno = x.Field<string>(ProductoFields.Codigo_Interno),
                ID_Codigo_Barra = x.Field<long>(SKUFields.ID_Codigo_Barra),
                Codigo_Barras = x.Field<string>(SKUFields.Codigo_Barras),
                CALIDAD_COD = x.Field<string>(SKUFields.CALIDAD_COD),
                Calidad_Nombre = x.Field<string>(SKUFields.Calidad_Nombre),
                ID_Talle = x.Field<long>(SKUFields.ID_Talle),
                TEMPORADA_NOMBRE = x.Field<string>(SKUEmpresaFields.TEMPORADA_NOMBRE),
                ID_Temporada = x.Field<long?>(SKUEmpresaFields.ID_Temporada),
                ID_Calidad = x.Field<long>(CalidadFields.ID_Calidad),
                ID_Imagen_Principal = x.Field<long?>(SKUEmpresaFields.ID_Imagen_Principal),
                Impuesto_Tasa = x.Field<double>(SKUEmpresaFields.Impuesto_Tasa),
                TAG_ON = x.Field<bool>(SKUEmpresaFields.TAG_ON),
                Fecha_Inicio_Venta = x.Field<DateTime?>(SKUFields.Fecha_Inicio_Venta),
                Es_Saldo = x.Field<bool>(SKUEmpresaFields.Es_Saldo),
                Estado = x.Field<int>("STATUS"),
                Importado = x.Field<bool>(SKUFields.Importado),
                ID_Unidad_Gestion = x.Field<long>(UnidadGestionFields.ID_Unidad_Gestion),
                Unidad_Gestion_Nombre = x.Field<string>(UnidadGestionFields.Nombre_UnidadGestion),
                A_Liquidar = x.Field<bool>(SKUEmpresaFields.A_Liquidar),
                Saldo_Nivel_Producto = x.Field<bool>(SKUFields.Saldo_Nivel_Producto),
                ID_PROVEEDOR = x.Field<long?>(ProveedorFields.ID_Proveedor),
                COD_BARRA_ES_INTERNO = x.Field<bool>(SKUFields.COD_BARRA_ES_INTERNO),
            }).ToList();

            

            // Anonymous-type keys compare by value across all listed properties, so rows merge
            // only when everything except ID_Codigo_Barra, Codigo_Barras and COD_BARRA_ES_INTERNO
            // matches. Example: three rows for SKUEmpresa 10 with barcodes A, B and C and
            // identical other columns give one entry with three barcodes. If one of those rows had
            // a different ID_PROVEEDOR, two entries with ID 10 would come out. Groups keep the
            // order in which their first row appears.
            var list = rows.GroupBy(x => new
            {
                x.ID_SKU_Empresa,
                x.ID_SKU,
                x.Unidad_Gestion_Nombre,
                x.ID_Unidad_Gestion,
                x.ID_Producto_Empresa,
                x.ID_Producto,
                x.Nombre_Producto,
                x.Descripcion,
                x.Codigo_Interno,
                x.CALIDAD_COD,
                x.Calidad_Nombre,
                x.ID_Talle,
                x.TEMPORADA_NOMBRE,
                x.ID_Temporada,
                x.ID_Calidad,
                x.Impuesto_Tasa,
                x.TAG_ON,
                x.Es_Saldo,
                x.Estado,
                x.Importado,
                x.ID_Imagen_Principal,
                x.Saldo_Nivel_Producto,
                x.A_Liquidar,
                x.ID_PROVEEDOR,
                x.Fecha_Inicio_Venta
            }).Select(Prod => 
            {
                // Every property except CodigosBarra is taken from the group key, which is the
                // same for all rows in the group; only the barcode list reads the individual rows.
                SKUEmpresaSelectionData data = new SKUEmpresaSelectionData();
                data.ID = Prod.Key.ID_SKU_Empresa;
                data.IDSKU = Prod.Key.ID_SKU;
                data.IDCalidad = Prod.Key.ID_Calidad;
                data.IDUnidadGestion = Prod.Key.ID_Unidad_Gestion;
                data.UnidadGestionNombre = Prod.Key.Unidad_Gestion_Nombre;
                data.IDProducto = Prod.Key.ID_Producto;
                data.IDProductoEmpresa = Prod.Key.ID_Producto_Empresa;
                data.Producto = Prod.Key.Nombre_Producto;
                data.Descripcion = Prod.Key.Descripcion;
                data.ProductoCodigo = Prod.Key.Codigo_Interno;
                data.CalidadCod = Prod.Key.CALIDAD_COD;
                data.Calidad = Prod.Key.Calidad_Nombre;
                // The dictionary indexer throws KeyNotFoundException when ID_Talle is not in
                // allTalles.
                data.Talle = allTalles[Prod.Key.ID_Talle];
                data.IDTalle = Prod.Key.ID_Talle;
                // A null season name falls back to the EntitiesFields.Producto_Basico label, while
                // IDTemporada stays null.
                data.TemporadaNombre = Prod.Key.TEMPORADA_NOMBRE ?? EntitiesFields.Producto_Basico;
                data.IDTemporada = Prod.Key.ID_Temporada;
                data.EsSaldo = Prod.Key.Es_Saldo;
                data.SaldoANivelProducto = Prod.Key.Saldo_Nivel_Producto;
                data.ProductoEmpresaALiquedar = Prod.Key.A_Liquidar;
                data.ImpuestoTasa = Prod.Key.Impuesto_Tasa;
                data.IDImagen = Prod.Key.ID_Imagen_Principal;
                data.TagOn = Prod.Key.TAG_ON;
                // Plain cast of the STATUS integer: a value with no matching EstadoSKU member is
                // kept as is, not rejected.
                data.EstadoSKU = (EstadoSKU)Prod.Key.Estado;
                data.Importado = Prod.Key.Importado;
                data.FechaInicioVenta = Prod.Key.Fecha_Inicio_Venta;
                data.IDProveedor = Prod.Key.ID_PROVEEDOR;
                // Rows without a supplier skip the lookup. Otherwise GetValue gets null as its
                // default, and ?. turns a null result into a null name, while IDProveedor still
                // keeps the ID.
                data.Proveedor = Prod.Key.ID_PROVEEDOR == null ? null : proveedores.GetValue(Prod.Key.ID_PROVEEDOR.Value, null)?.Nombre;
                // Each tuple is (barcode text, internal-barcode flag, barcode ID), listed in the
                // order the group's rows arrived from the procedure.
                data.CodigosBarra = Prod.Select(p => new Tuple<string,bool,long>(p.Codigo_Barras, p.COD_BARRA_ES_INTERNO, p.ID_Codigo_Barra)).ToList();
                return data;
            });
            // The Select above is deferred, so the mapping, including the allTalles lookups, runs
            // in this ToList; a missing size throws here. No rows gives an empty list, not null.
            return list.ToList();
        }

        /// <summary>
        /// Same projection, grouping and mapping as GetProductoImagenesFiltro, but the procedure is
        /// filtered by supplier instead of by SKUEmpresa and quality.
        /// </summary>
        public List<SKUEmpresaSelectionData> GetProductosPorProveedor(long[] idsProveedores, Dictionary<long, Talle> allTalles, Dictionary<long, IdNombre<long, string>> proveedores)
        {
            var parameters = new List<KeyValuePair<string, string>>();

            // Each supplier adds its own pair under the same name, ID_Proveedor, so the list
            // repeats that key once per supplier. An empty idsProveedores sends no parameters at
            // all.
            foreach (var idProveedor in idsProveedores)
            {
                parameters.Add(new KeyValuePair<string, string>("ID_Proveedor", idProveedor.ToString()));
            }

            var dt = base.GETDataTable(Consts.usp_SKU_SEL_Por_Proveedor, parameters);

            // Same column reads as the other method, so the same non-null rule applies: long, int,
            // bool and double columns must never be DBNull.
            var rows = dt.AsEnumerable().Select(x => new
            {
                ID_SKU_Empresa = x.Field<long>(SKUFields.ID_SKU_Empresa),
                ID_SKU = x.Field<long>(SKUFields.ID_SKU),
                ID_Producto_Empresa = x.Field<long>(SKUFields.ID_Producto_Empresa),
                ID_Producto = x.Field<long>(ProductoFields.ID_Producto),
                Nombre_Producto = x.Field<string>(ProductoFields.Nombre_Producto),
                Descripcion = x.Field<string>(ProductoFields.Descripcion),
                Codigo_Interno = x.Field<string>(ProductoFields.Codigo_Interno),
                ID_Codigo_Barra = x.Field<long>(SKUFields.ID_Codigo_Barra),
                Codigo_Barras = x.Field<string>(SKUFields.Codigo_Barras),
                CALIDAD_COD = x.Field<string>(SKUFields.CALIDAD_COD),
                Calidad_Nombre = x.Field<string>(SKUFields.Calidad_Nombre),
                ID_Talle = x.Field<long>(SKUFields.ID_Talle),
                TEMPORADA_NOMBRE = x.Field<string>(SKUEmpresaFields.TEMPORADA_NOMBRE),
                ID_Temporada = x.Field<long?>(SKUEmpresaFields.ID_Temporada),
                ID_Calidad = x.Field<long>(CalidadFields.ID_Calidad),
                ID_Imagen_Principal = x.Field<long?>(SKUEmpresaFields.ID_Imagen_Principal),
                Impuesto_Tasa = x.Field<double>(SKUEmpresaFields.Impuesto_Tasa),
                TAG_ON = x.Field<bool>(SKUEmpresaFields.TAG_ON),
                Fecha_Inicio_Venta = x.Field<DateTime?>(SKUFields.Fecha_Inicio_Venta),
                Es_Saldo = x.Field<bool>(SKUEmpresaFields.Es_Saldo),
                Estado = x.Field<int>("STATUS"),
                Importado = x.Field<bool>(SKUFields.Importado),
                ID_Unidad_Gestion = x.Field<long>(UnidadGestionFields.ID_Unidad_Gestion),
                Unidad_Gestion_Nombre = x.Field<string>(UnidadGestionFields.Nombre_UnidadGestion),
                A_Liquidar = x.Field<bool>(SKUEmpresaFields.A_Liquidar),
                Saldo_Nivel_Producto = x.Field<bool>(SKUFields.Saldo_Nivel_Producto),
                ID_PROVEEDOR = x.Field<long?>(ProveedorFields.ID_Proveedor),
                COD_BARRA_ES_INTERNO = x.Field<bool>(SKUFields.COD_BARRA_ES_INTERNO),
            }).ToList();



            // The key matches the one in GetProductoImagenesFiltro field for field, so both
            // methods merge rows into entries the same way. A column added to one key or mapping
            // and not the other would make the two lists split rows differently.
            var list = rows.GroupBy(x => new
            {
                x.ID_SKU_Empresa,
                x.ID_SKU,
                x.Unidad_Gestion_Nombre,
                x.ID_Unidad_Gestion,
                x.ID_Producto_Empresa,
                x.ID_Producto,
                x.Nombre_Producto,
                x.Descripcion,
                x.Codigo_Interno,
                x.CALIDAD_COD,
                x.Calidad_Nombre,
                x.ID_Talle,
                x.TEMPORADA_NOMBRE,
                x.ID_Temporada,
                x.ID_Calidad,
                x.Impuesto_Tasa,
                x.TAG_ON,
                x.Es_Saldo,
                x.Estado,
                x.Importado,
                x.ID_Imagen_Principal,
                x.Saldo_Nivel_Producto,
                x.A_Liquidar,
                x.ID_PROVEEDOR,
                x.Fecha_Inicio_Venta
            }).Select(Prod =>
            {
                SKUEmpresaSelectionData data = new SKUEmpresaSelectionData();
                data.ID = Prod.Key.ID_SKU_Empresa;
                data.IDSKU = Prod.Key.ID_SKU;
                data.IDCalidad = Prod.Key.ID_Calidad;
                data.IDUnidadGestion = Prod.Key.ID_Unidad_Gestion;
                data.UnidadGestionNombre = Prod.Key.Unidad_Gestion_Nombre;
                data.IDProducto = Prod.Key.ID_Producto;
                data.IDProductoEmpresa = Prod.Key.ID_Producto_Empresa;
                data.Producto = Prod.Key.Nombre_Producto;
                data.Descripcion = Prod.Key.Descripcion;
                data.ProductoCodigo = Prod.Key.Codigo_Interno;
                data.CalidadCod = Prod.Key.CALIDAD_COD;
                data.Calidad = Prod.Key.Calidad_Nombre;
                data.IDTalle = Prod.Key.ID_Talle;
                // Set after IDTalle here, unlike the other method. The order does not matter,
                // since both read the same key, and a size missing from allTalles throws
                // KeyNotFoundException.
                data.Talle = allTalles[Prod.Key.ID_Talle];
                data.TemporadaNombre = Prod.Key.TEMPORADA_NOMBRE ?? EntitiesFields.Producto_Basico;
                data.IDTemporada = Prod.Key.ID_Temporada;
                data.EsSaldo = Prod.Key.Es_Saldo;
                data.SaldoANivelProducto = Prod.Key.Saldo_Nivel_Producto;
                data.ProductoEmpresaALiquedar = Prod.Key.A_Liquidar;
                data.ImpuestoTasa = Prod.Key.Impuesto_Tasa;
                data.IDImagen = Prod.Key.ID_Imagen_Principal;
                data.TagOn = Prod.Key.TAG_ON;
                data.EstadoSKU = (EstadoSKU)Prod.Key.Estado;
                data.Importado = Prod.Key.Importado;
                data.FechaInicioVenta = Prod.Key.Fecha_Inicio_Venta;
                data.IDProveedor = Prod.Key.ID_PROVEEDOR;
                // Same supplier-name rule as above: the lookup runs only for a non-null ID, with a
                // null default and a null-safe Nombre read.
                data.Proveedor = Prod.Key.ID_PROVEEDOR == null ? null : proveedores.GetValue(Prod.Key.ID_PROVEEDOR.Value, null)?.Nombre;
                // Barcode tuples keep the (text, internal flag, ID) order used by
                // GetProductoImagenesFiltro, so callers can read both results the same way.
                data.CodigosBarra = Prod.Select(p => new Tuple<string, bool, long>(p.Codigo_Barras, p.COD_BARRA_ES_INTERNO, p.ID_Codigo_Barra)).ToList();
                return data;
            });
            // Runs the deferred mapping; when no supplier matches, the procedure's empty table
            // yields an empty list.
            return list.ToList();
        }
    }
}
