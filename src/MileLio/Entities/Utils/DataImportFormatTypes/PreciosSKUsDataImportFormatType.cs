/*
 * Reads price and cost updates keyed by a SKU's internal code and returns one
 * ImportProductoSelectionData per row. The code is wrapped as the only barcode entry of a fresh
 * SKUEmpresaSelectionData. The six list prices, the cost and the cost currency are copied onto the
 * result as nullable values. GetFieldList declares the accepted columns, whose first arguments are
 * the names GetData reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class PreciosSKUsDataImportFormatType : DataImportFormatType
    {
        public PreciosSKUsDataImportFormatType(List<CategoriaProducto> allCategoriasProducto)
            : base(allCategoriasProducto)
        { 
        
        }

        /// <summary>
        /// CodigoInternoSKU is paired with SkuEmpresa.CodigoInterno, while every price and cost
        /// column uses its own name for both arguments. IDMonedaCosto is the only entry built
        /// without the fourth argument.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>
            { 
                new DataImportFormatField( "CodigoInternoSKU",
                                            "SkuEmpresa.CodigoInterno",
                                            true,""),

                new DataImportFormatField(  "Costo",
                                            "Costo",
                                            false, ""),

                new DataImportFormatField(  "IDMonedaCosto",
                                            "IDMonedaCosto",
                                            false),

                
                new DataImportFormatField(  "PrecioLista1",
                                            "PrecioLista1",
                                            false,""),
                new DataImportFormatField(  "PrecioLista2",
                                            "PrecioLista2",
                                            false, ""),
                new DataImportFormatField(  "PrecioLista3",
                                             "PrecioLista3",
                                             false, ""),

               new DataImportFormatField(  "PrecioLista4",
                                             "PrecioLista4",
                                             false, ""),

               new DataImportFormatField(  "PrecioLista5",
                                             "PrecioLista5",
                                             false, ""),

               new DataImportFormatField(  "PrecioLista6",
                                             "PrecioLista6",
                                             false, "")
            };
        }

        /// <summary>
        /// No value here is read through .Value, so null values do not make a row fail; they are
        /// stored as null on the result.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int i = 0;
            try
            {
                List<EntitySelectionData> list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;
                    // A new result object and a new SKU object are created for each row, so rows
                    // never share state.
                    ImportProductoSelectionData importProductoSelectionData = new ImportProductoSelectionData();
                    
                    SKUEmpresaSelectionData skuEmpresaSelectionData = new SKUEmpresaSelectionData();
                    String codigoInterno = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoInternoSKU");

                    List<Tuple<String, Boolean, long>> codigosBarra = new List<Tuple<String, Boolean, long>>();
                    // The internal code becomes the single barcode tuple with true and 0, the same
                    // shape the order import uses for its lines. This holds even when the code is
                    // null.
                    codigosBarra.Add(new Tuple<String, Boolean, long>(codigoInterno, true, 0));
                    skuEmpresaSelectionData.CodigosBarra = codigosBarra;
                    

                    // Prices stay nullable, so a blank list price is kept as null rather than
                    // turned into 0.
                    importProductoSelectionData.PrecioLista1 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista1");
                    importProductoSelectionData.PrecioLista2 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista2");
                    importProductoSelectionData.PrecioLista3 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista3");
                    importProductoSelectionData.PrecioLista4 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista4");
                    importProductoSelectionData.PrecioLista5 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista5");
                    importProductoSelectionData.PrecioLista6 = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "PrecioLista6");
                    importProductoSelectionData.Costo = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Costo");
                    // The cost currency is read as a long id and, like the prices, stays null when
                    // blank.
                    importProductoSelectionData.IDMonedaCosto = GetLongTokenFromOrderedFields(tokens, orderedFields, "IDMonedaCosto");
                    // The SKU is attached and the row added only after every value has been read,
                    // so a helper failure earlier in the row adds nothing for it.
                    importProductoSelectionData.SkuEmpresa = skuEmpresaSelectionData;
                    list.Add(importProductoSelectionData);
                }

                return list;
            }
            catch (Exception e)
            {
                // Any helper failure ends the import with the 1-based row number, and the rows
                // built so far are dropped.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
