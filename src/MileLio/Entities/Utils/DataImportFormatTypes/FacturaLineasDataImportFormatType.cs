/*
 * Imports invoice lines: each row becomes a FacturaLineaSelectionData with a quantity and a SKU
 * code, plus an optional line text and unit price. Fields are declared in GetFieldList and read
 * back by Nombre in GetData, which wraps any failure with the 1-based row number.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class FacturaLineasDataImportFormatType : DataImportFormatType
    {
        public FacturaLineasDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        /// <summary>
        /// The value read under CodigoBarras is stored in CodigoSKU, matching its Mapeo, and
        /// Descripcion and Precio likewise land in TextoLinea and PrecioUnitario.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>() 
            {
               new DataImportFormatField("CodigoBarras", "CodigoSKU",true, "Código de barras del artículo completo"),
               new DataImportFormatField("Cantidad", "Cantidad",true),
               new DataImportFormatField("Descripcion", "TextoLinea",false),
               new DataImportFormatField("Precio", "PrecioUnitario",false),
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
                    // Cantidad is required: a missing value makes .Value throw, and the parsed
                    // decimal is narrowed to double for the line.
                    var fsld = new FacturaSelectionData.FacturaLineaSelectionData
                    {
                        Cantidad = (double)GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Cantidad").Value,
                        CodigoSKU = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoBarras"),
                    };
                    // A blank description leaves TextoLinea at the new line object's default
                    // instead of overwriting it with whitespace.
                    var desc = GetStringTokenFromOrderedFields(tokens, orderedFields, "Descripcion");
                    if (!string.IsNullOrWhiteSpace(desc))
                    {
                        fsld.TextoLinea = desc;
                    }
                    // An absent price likewise leaves PrecioUnitario untouched.
                    var precio = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Precio");
                    if (precio.HasValue)
                    {
                        fsld.PrecioUnitario = precio.Value;
                    }

                    entityDataList.Add(fsld);
                }

                return entityDataList;
            }
            catch (Exception e)
            {
                // Because lineNumber is bumped before parsing, a failure on the third row produces
                // a message starting with Error en línea 3, followed by the inner message.
                throw new BusinessException("Error en línea " + lineNumber + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
