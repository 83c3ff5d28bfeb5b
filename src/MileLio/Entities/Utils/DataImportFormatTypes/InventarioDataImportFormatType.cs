/*
 * Imports stock counts: each row becomes an InventarioSKUSelectionData with sector, barcode and
 * counted quantity, all three declared as required. Rows are read by field name through the base
 * helpers, and any failure aborts the import with the row number in the message.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class InventarioDataImportFormatType : DataImportFormatType
    {
        public InventarioDataImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>() 
           {
              new DataImportFormatField("Sector", "Sector", true),
              new DataImportFormatField("CodigoBarras", "CodigoBarras",true),
              new DataImportFormatField("CantidadContada", "CantidadContada",true),
           };
        }

        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList,List<CategoriaProducto> allCategoriasProducto)
        {
            int lineNumber = 0;
            try
            {
                var entityDataList = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    lineNumber++;
                    // CantidadContada goes through decimal parsing and is then cast to double; a
                    // missing value throws at .Value and is reported for this row.
                    var data = new InventarioSKUSelectionData
                    {
                        CodigoBarras = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoBarras"),
                        Sector = GetStringTokenFromOrderedFields(tokens, orderedFields, "Sector"),
                        CantidadContada = (double)GetDecimalTokenFromOrderedFields(tokens, orderedFields, "CantidadContada").Value
                    };
                    entityDataList.Add(data);
                }

                return entityDataList;
            }
            catch (Exception e)
            {
                // lineNumber still holds 0 when tokenList is null, because reading Count fails
                // before the loop starts.
                throw new BusinessException("Error en línea " + lineNumber + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
