/*
 * Imports price and cost updates: each row yields an ImportProductoSelectionData whose SkuEmpresa
 * identifies the product by code and quality, with up to six list prices, a cost and a cost
 * currency id. Only ProductoCodigo is required. Every other value is kept nullable, so an absent
 * column reaches the item as null rather than zero. Failures are reported per row through
 * BusinessException.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class PreciosProductosDataImportFormatType : DataImportFormatType
    {
        public PreciosProductosDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        /// <summary>
        /// Mapeo values with a SkuEmpresa. prefix point at the nested SKU object; GetData fills
        /// those through sku, and the rest directly on importProducto.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>() 
            {
               new DataImportFormatField("ProductoCodigo", "SkuEmpresa.ProductoCodigo",true, ""),
               new DataImportFormatField("CodigoCalidad", "SkuEmpresa.CalidadCod", false, ""),
               new DataImportFormatField("Costo", "Costo",		false, ""),
               new DataImportFormatField("IDMonedaCosto", "IDMonedaCosto", false),
               new DataImportFormatField("PrecioLista1", "PrecioLista1", false, ""),
               new DataImportFormatField("PrecioLista2", "PrecioLista2", false, ""),
               new DataImportFormatField("PrecioLista3", "PrecioLista3", false, ""),
               new DataImportFormatField("PrecioLista4", "PrecioLista4", false, ""),
               new DataImportFormatField("PrecioLista5", "PrecioLista5", false, ""),
               new DataImportFormatField("PrecioLista6", "PrecioLista6", false, ""),
           };
        }

        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int lineNumber = 0;
            try
            {
                var entityDataList = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    lineNumber++;

                    // A fresh SKU object is built per row and attached only after all values are
                    // read, so a row that throws never adds a partial item.
                    var importProducto = new ImportProductoSelectionData();
                    var sku = new SKUEmpresaSelectionData();
                    sku.ProductoCodigo = GetStringTokenFromOrderedFields(tokens, orderedFields, "ProductoCodigo");
                    sku.CalidadCod = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoCalidad");
                    importProducto.PrecioLista1 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista1");
                    importProducto.PrecioLista2 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista2");
                    importProducto.PrecioLista3 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista3");
                    importProducto.PrecioLista4 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista4");
                    importProducto.PrecioLista5 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista5");
                    importProducto.PrecioLista6 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista6");
                    importProducto.Costo = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Costo");
                    // IDMonedaCosto is parsed as a long id and left null when absent.
                    importProducto.IDMonedaCosto = GetLongTokenFromOrderedFields(tokens, orderedFields, "IDMonedaCosto");

                    importProducto.SkuEmpresa = sku;
                    entityDataList.Add(importProducto);
                }

                return entityDataList;
            }
            catch (Exception e)
            {
                // Only the inner exception's message is kept after the row number; its type and
                // stack trace are not passed to the BusinessException.
                throw new BusinessException("Error en línea " + lineNumber + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
