using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using MileLio.Entities.Utils;

namespace MileLio.Common.BL
{
    /// <summary>Queries run by name through <see cref="BLManager.GETDataTable"/>, over the ALL_SKU_INFO view.</summary>
    public static class Consts
    {
        private const string SkuInfo = "SELECT ALL_SKU_INFO.*, Estado AS STATUS FROM ALL_SKU_INFO ";

        /// <summary>The rows (one per barcode) of one company item, of one quality when @ID_Calidad is given.</summary>
        public const string usp_SKU_SEL_IMAGEN_FILTRO_POR_ESMPRESA_AND_CALIDAD = SkuInfo +
            "WHERE ID_SKU_Empresa = @ID_SKU_EMPRESA AND (@ID_Calidad IS NULL OR ID_Calidad = @ID_Calidad)";

        /// <summary>The rows of the items, not deleted, of the suppliers in the comma list @ID_Proveedor.</summary>
        public const string usp_SKU_SEL_Por_Proveedor = SkuInfo +
            "WHERE Borrado_SKU_EMPRESA = 0 AND ',' + @ID_Proveedor + ',' LIKE '%,' + CAST(ID_PROVEEDOR AS varchar(20)) + ',%'";
    }

    /// <summary>Column names of the ALL_SKU_INFO rows.</summary>
    public static class SKUFields
    {
        public const string ID_SKU_Empresa = "ID_SKU_Empresa", ID_SKU = "ID_SKU", ID_Producto_Empresa = "ID_Producto_Empresa",
            ID_Codigo_Barra = "ID_Codigo_Barra", Codigo_Barras = "Codigo_Barras", CALIDAD_COD = "CALIDAD_COD",
            Calidad_Nombre = "Calidad_Nombre", ID_Talle = "ID_Talle", Fecha_Inicio_Venta = "Fecha_Inicio_Venta",
            Importado = "Importado", Saldo_Nivel_Producto = "Saldo_Nivel_Producto", COD_BARRA_ES_INTERNO = "COD_BARRA_ES_INTERNO";
    }

    public static class SKUEmpresaFields
    {
        public const string TEMPORADA_NOMBRE = "TEMPORADA_NOMBRE", ID_Temporada = "ID_Temporada", ID_Imagen_Principal = "ID_Imagen_Principal",
            Impuesto_Tasa = "Impuesto_Tasa", TAG_ON = "TAG_ON", Es_Saldo = "Es_Saldo", A_Liquidar = "A_Liquidar";
    }

    public static class ProductoFields
    {
        public const string ID_Producto = "ID_Producto", Nombre_Producto = "Nombre_Producto", Descripcion = "Descripcion",
            Codigo_Interno = "Codigo_Interno";
    }

    public static class CalidadFields { public const string ID_Calidad = "ID_Calidad"; }

    public static class UnidadGestionFields
    {
        public const string ID_Unidad_Gestion = "ID_Unidad_Gestion", Nombre_UnidadGestion = "Unidad_Gestion_Nombre";
    }

    public static class ProveedorFields { public const string ID_Proveedor = "ID_PROVEEDOR"; }

    public abstract partial class BLManager
    {
        /// <summary>
        /// Runs a query of <see cref="Consts"/>. Values given under one name go in as one comma list;
        /// a name the query uses and the caller leaves out goes in as NULL.
        /// </summary>
        protected DataTable GETDataTable(string query, List<KeyValuePair<string, string>> parameters)
        {
            var given = parameters.GroupBy(p => p.Key.ToUpperInvariant()).ToDictionary(g => g.Key, g => string.Join(",", g.Select(p => p.Value)));
            var names = Regex.Matches(query, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct(System.StringComparer.OrdinalIgnoreCase);
            return Context.ExecuteQuery(query, names.Select(n => new StoredProcedureParameter("@" + n,
                given.TryGetValue(n.ToUpperInvariant(), out var v) ? v : null, DbType.String)).ToArray());
        }
    }
}
