/*
 * Imports order lines: each row yields a PedidoLineaSelectionData holding a quantity and the SKU
 * code read from the CodigoBarras column. Both fields are required, and any error is rethrown as a
 * BusinessException naming the 1-based row.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class PedidosDataImportFormatType : DataImportFormatType
    {
        public PedidosDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>() 
            {
               new DataImportFormatField("CodigoBarras", "CodigoSKU",true, "Código de barras del artículo completo"),
               new DataImportFormatField("Cantidad", "Cantidad",true),
           };
        }

        /// <summary>
        /// Returns an empty list when tokenList is empty; the list is presized to the row count
        /// since each row adds exactly one item.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int lineNumber = 0;
            try
            {
                var entityDataList = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    lineNumber++;
                    // The quantity is read as a decimal and cast to double; .Value throws when the
                    // helper returns null.
                    var ppld = new PedidoSelectionData.PedidoLineaSelectionData
                    {
                        Cantidad = (double)GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Cantidad").Value,
                        CodigoSKU = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoBarras"),
                    };

                    entityDataList.Add(ppld);
                }

                return entityDataList;
            }
            catch (Exception e)
            {
                throw new BusinessException("Error en línea " + lineNumber + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
