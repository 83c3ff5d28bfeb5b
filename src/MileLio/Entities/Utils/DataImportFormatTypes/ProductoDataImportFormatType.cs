/*
 * Imports full product definitions: each row becomes an ImportProductoSelectionData with a nested
 * SKUEmpresaSelectionData holding codes, name, size code, barcodes and category values.
 * GetFieldList combines a fixed set of columns with two per product category, named Codigo_ and
 * Valor_ plus the category's NombreWithoutSpaces. This means the columns a file may contain depend
 * on the category list passed to the constructor. GetData must receive that same list, because it
 * rebuilds those field names to read the values back. Optional flags get explicit defaults, and
 * any row failure aborts the import with the row number.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class ProductoDataImportFormatType : DataImportFormatType
    {
        public ProductoDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        /// <summary>
        /// Fixed columns come first; the category pairs are appended after them in the order of
        /// allCategoriasProducto.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            var list = new List<DataImportFormatField>() 
           {
              new DataImportFormatField("ProductoCodigo", "SkuEmpresa.ProductoCodigo",true, ""),
              new DataImportFormatField("NombrePorducto", "SkuEmpresa.Producto",true, ""),
              new DataImportFormatField("CodigoUnidadGestion", "CodigoUnidadGestion", false, ""),
              new DataImportFormatField("CodigoCalidad", "SkuEmpresa.CalidadCod", false, ""),
              new DataImportFormatField("CodigoInternoSKU", "SkuEmpresa.CodigoInterno",		true, ""),
              new DataImportFormatField("CodigoOrigen", "SkuEmpresa.Codigo_Origen",		false, ""),
              new DataImportFormatField("ComentarioSKU", "SkuEmpresa.ComentarioSKU",		false, ""),
              new DataImportFormatField("IndicadorSaldo", "EsSaldo",		false, ""),
              new DataImportFormatField("CodigoTalle", "SkuEmpresa.TalleCodeAux", true, ""),
              new DataImportFormatField("Temporalidad", "Temporalidad", false, "{ MODA_CONTINUO = 0, BASICO = 1, MODA = 2 }"),
              new DataImportFormatField("IndicadorBloqueado", "Bloqueado", 	false, ""),
              new DataImportFormatField("DescripcionProducto", "DescripcionProducto",false, ""),
              new DataImportFormatField("DescripcionAbreviada", "DescripcionAbreviada",false, ""),
              new DataImportFormatField("CodigoTemporada",  "CodigoTemporada",false, ""),
              new DataImportFormatField("CodigoProveedor",  "CodigoProveedor",false, ""),
              new DataImportFormatField("CodigoImpuestoIVA", "CodigoImpuestoIva",false, ""),
              new DataImportFormatField("CodigoBarrasAdicional", "SkuEmpresa.FirstCodigoBarrasAdicional",false, ""),
              new DataImportFormatField("RazonBloqueo", "RazonBloqueo",false, ""),
              new DataImportFormatField("PrecioLista1", "PrecioLista1",false, ""),
              new DataImportFormatField("PrecioLista2", "PrecioLista2",false, ""),
              new DataImportFormatField("PrecioLista3", "PrecioLista3",false, ""),
              new DataImportFormatField("PrecioLista4", "PrecioLista4",false, ""),
              new DataImportFormatField("PrecioLista5", "PrecioLista5",false, ""),
              new DataImportFormatField("PrecioLista6", "PrecioLista6",false, ""),
              new DataImportFormatField("Costo", "Costo",		false, ""),
              new DataImportFormatField("Importado", "Importado",false,"S/N (N)"),
              new DataImportFormatField("TagOn","TagOn",false, "S/N (N)"),
              new DataImportFormatField("SaldoANivelProducto","SaldoANivelProducto",false, "S/N (S)"),
              new DataImportFormatField("CostoANivelPorducto","CostoANivelPorducto",false, "S/N (S)"),
              new DataImportFormatField("FechaInicioVenta","FechaInicioVenta", false),
              new DataImportFormatField("IDMonedaCosto","IDMonedaCosto", false, "{ UYU = 1, ARS= 2, USD = 3, EUR =6 }"),
           };

            // For a category whose NombreWithoutSpaces is Color, this adds fields named
            // Codigo_Color and Valor_Color, with Mapeo built from the UNBOUND_CAT templates and
            // the category id. A repeated category name, or one that produces a name already in
            // the fixed list, makes the base constructor's Dictionary.Add throw.
            foreach (var item in allCategoriasProducto)
            {
                list.Add(new DataImportFormatField("Codigo_" + item.NombreWithoutSpaces, StringUtils.FormatString("UNBOUND_CAT_COD_{0}", item.IDCategoriaProducto), false, ""));
                list.Add(new DataImportFormatField("Valor_" + item.NombreWithoutSpaces, StringUtils.FormatString("UNBOUND_CAT_VAL_{0}", item.IDCategoriaProducto), false, ""));
            }
            return list;
        }

        /// <summary>
        /// Each row maps to one item. SKU-level values go on sku and product-level values on
        /// importProducto, which receives sku at the end of the row.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int lineNumber = 0;
            try
            {
                var entityDataList = new List<EntitySelectionData>(tokenList.Count);
                foreach(var tokens in tokenList)
                {
                    lineNumber++;
                    var importProducto = new ImportProductoSelectionData();
                    var sku = new SKUEmpresaSelectionData();
                    sku.ProductoCodigo = GetStringTokenFromOrderedFields(tokens, orderedFields, "ProductoCodigo");
                    sku.Producto = GetStringTokenFromOrderedFields(tokens, orderedFields, "NombrePorducto");
                    sku.CodigoOrigen = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoOrigen");
                    sku.ComentarioSKU = GetStringTokenFromOrderedFields(tokens, orderedFields, "ComentarioSKU");
                    importProducto.DescripcionProducto = GetStringTokenFromOrderedFields(tokens, orderedFields, "DescripcionProducto");
                    importProducto.CodigoUnidadGestion = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoUnidadGestion");
                    sku.CalidadCod = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoCalidad");
                    importProducto.CodigoTemporada = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoTemporada");
                    importProducto.CodigoProveedor = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoProveedor");
                    importProducto.Temporalidad = GetStringTokenFromOrderedFields(tokens, orderedFields, "Temporalidad");
                    // FechaInicioVenta is optional, so the nullable parse result is stored as is.
                    sku.FechaInicioVenta = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(tokens, orderedFields, "FechaInicioVenta"));
                    // The required internal SKU code always becomes the first barcode entry,
                    // flagged true with a zero third element.
                    var codSku = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoInternoSKU");
                    List<Tuple<string, bool, long>> codigosBarras = new List<Tuple<string, bool, long>>();
                    codigosBarras.Add(new Tuple<string, bool, long>(codSku, true, 0));
                    // An additional barcode is appended, flagged false, only when the column holds
                    // non-blank text, so the list ends up with one or two entries.
                    var codBarras = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoBarrasAdicional");
                    if(!StringUtils.IsNullOrWhiteSpace(codBarras))
                    {
                        codigosBarras.Add(new Tuple<string, bool, long>(codBarras, false, 0));
                    }
                    sku.CodigosBarra = codigosBarras;
                    sku.TalleCodeAux = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoTalle");
                    importProducto.CodigoImpuestoIva = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoImpuestoIVA");
                    // EsSaldo stays nullable, whereas the flags below collapse a missing value to
                    // a fixed default.
                    importProducto.EsSaldo = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "IndicadorSaldo");
                    // Bloqueado, Importado and TagOn fall back to false, and the two ANivel flags
                    // fall back to true, when the helper returns null; this matches the (N) and
                    // (S) hints in the field descriptions.
                    importProducto.Bloqueado = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "IndicadorBloqueado") ?? false;
                    importProducto.RazonBloqueo = GetStringTokenFromOrderedFields(tokens, orderedFields, "RazonBloqueo");
                    importProducto.DescripcionAbreviada = GetStringTokenFromOrderedFields(tokens, orderedFields, "DescripcionAbreviada");
                    importProducto.Importado = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "Importado") ?? false;
                    importProducto.TagOn = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "TagOn") ?? false;
                    importProducto.SaldoANivelProducto = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "SaldoANivelProducto") ?? true;
                    importProducto.CostoANivelPorducto = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "CostoANivelPorducto") ?? true;
                    // Prices, cost and the currency id are kept nullable, so a missing column
                    // stays null rather than becoming zero.
                    importProducto.PrecioLista1 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista1");
                    importProducto.PrecioLista2 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista2");
                    importProducto.PrecioLista3 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista3");
                    importProducto.PrecioLista4 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista4");
                    importProducto.PrecioLista5 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista5");
                    importProducto.PrecioLista6 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista6");
                    importProducto.Costo = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Costo");
                    importProducto.IDMonedaCosto = GetLongTokenFromOrderedFields(tokens, orderedFields, "IDMonedaCosto");
                    // The cast relies on the new SKU exposing ValoresProdcutoTupla as a
                    // List<TuplaCategoriaValor>; any other runtime type turns it into null, and
                    // the Add below then throws for this row.
                    var valoresCategoria = sku.ValoresProdcutoTupla as List<TuplaCategoriaValor>;
                    // Iterates the categories passed to GetData. A category missing from the list
                    // given to the constructor has no declared field, so GetField returns null and
                    // the read fails for the row.
                    foreach (var item in allCategoriasProducto)
                    {
                        var valor = GetStringTokenFromOrderedFields(tokens, orderedFields, "Valor_" + item.NombreWithoutSpaces);
                        var codigo = GetStringTokenFromOrderedFields(tokens, orderedFields, "Codigo_" + item.NombreWithoutSpaces);
                        // An entry is added when either the code or the value is non-blank. A
                        // category with both empty adds nothing, and one with only a value is
                        // still recorded with whatever the code lookup returned.
                        if (!StringUtils.IsNullOrWhiteSpace(valor) || !StringUtils.IsNullOrWhiteSpace(codigo))
                        {
                            valoresCategoria.Add(new TuplaCategoriaValor() 
                            {
                                Codigo =  codigo,
                                Valor =  valor,
                                IDCategoria =  item.IDCategoriaProducto
                            });
                        }
                    }

                    importProducto.SkuEmpresa = sku;
                    entityDataList.Add(importProducto);
                }

                return entityDataList;
            }
            catch(Exception e)
            {
                // Every failure in the row, from a missing required column to the category cast,
                // is reported as Error en línea N followed by the inner message; items built from
                // earlier rows are discarded with the list.
                throw new BusinessException("Error en línea " + lineNumber + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
