/*
 * Turns rows that are already split into tokens into CategoriaWebSKUDTO records, one per variant.
 * GetFieldList declares the column names and marks which are required. GetData reads each row's
 * cells by column name through the inherited token readers, fills defaults for blank numeric and
 * flag cells, and collects the records in input order. A failure on any row aborts the whole call
 * with a BusinessException that carries that row's number, so the caller gets either every record
 * or none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    /// <summary>
    /// Same layout as the product category reader, but keyed by variant (ID_SKU), with two SKU
    /// priorities and a variant e-commerce code.
    /// </summary>
    public class CategoriasWebSKUDataImportFormatType : DataImportFormatType
    {
        /// <summary>
        /// The category list is only forwarded to the base constructor; nothing in this class reads
        /// it, and GetData ignores its own category parameter.
        /// </summary>
        public CategoriasWebSKUDataImportFormatType(List<CategoriaProducto> allCategoriasProducto)
            : base(allCategoriasProducto)
        {

        }
        /// <summary>
        /// Returns one record per row, in order. The whole call fails on the first bad row.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            // One-based row counter for the error message.
            int i = 0;
            // The try wraps the whole loop, so a failing row discards the records already built
            // for earlier rows.
            try
            {
                // The capacity is set to the row count because exactly one record is added per
                // row.
                List<EntitySelectionData> list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;

                    // Each cell is found by passing its column name together with orderedFields to
                    // the inherited reader, which also converts the text to the returned type.
                    long? ID_SKU = GetLongTokenFromOrderedFields(tokens, orderedFields, "ID_SKU");                    
                    // WEB is copied as read; nothing here checks it against a list of sites.
                    string WEB = GetStringTokenFromOrderedFields(tokens, orderedFields, "WEB");
                    
                    // The ten category values stay plain strings and are not matched against any
                    // category list here.
                    string VAL_CAT_1 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_1");
                    string VAL_CAT_2 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_2");
                    string VAL_CAT_3 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_3");
                    string VAL_CAT_4 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_4");
                    string VAL_CAT_5 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_5");
                    string VAL_CAT_6 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_6");
                    string VAL_CAT_7 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_7");
                    string VAL_CAT_8 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_8");
                    string VAL_CAT_9 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_9");
                    string VAL_CAT_10 = GetStringTokenFromOrderedFields(tokens, orderedFields, "VAL_CAT_10");
                    // These two SKU priorities take the place of the home and category priorities
                    // in the product format.
                    long? PRIORIDAD_SKU_1 = GetLongTokenFromOrderedFields(tokens, orderedFields, "PRIORIDAD_SKU_1");
                    long? PRIORIDAD_SKU_2 = GetLongTokenFromOrderedFields(tokens, orderedFields, "PRIORIDAD_SKU_2");
                    // Safety stock is read like the priorities, so a blank cell ends up as 0 in
                    // the record.
                    long? STOCK_SEGURIDAD = GetLongTokenFromOrderedFields(tokens, orderedFields, "STOCK_SEGURIDAD");
                    string NOMBRE_SKU = GetStringTokenFromOrderedFields(tokens, orderedFields, "NOMBRE_SKU");
                    bool? HABILITADO = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "HABILITADO");
                    // The variant e-commerce code takes the place of the product format's
                    // CODEECOMMERCE column.
                    string CODEECOMMERCE_VARIANTE = GetStringTokenFromOrderedFields(tokens, orderedFields, "CODEECOMMERCE_VARIANTE");



                    // A missing ID_SKU makes Value throw. Missing priorities and safety stock
                    // default to 0, and a missing HABILITADO defaults to false.
                    var item = new CategoriaWebSKUDTO
                    {
                        ID_SKU = (long)ID_SKU.Value,
                        WEB = (string)WEB,
                        NOMBRE_SKU = (string)NOMBRE_SKU,
                        VAL_CAT_1 = (string)VAL_CAT_1,
                        VAL_CAT_2 = (string)VAL_CAT_2,
                        VAL_CAT_3 = (string)VAL_CAT_3,
                        VAL_CAT_4 = (string)VAL_CAT_4,
                        VAL_CAT_5 = (string)VAL_CAT_5,
                        VAL_CAT_6 = (string)VAL_CAT_6,
                        VAL_CAT_7 = (string)VAL_CAT_7,
                        VAL_CAT_8 = (string)VAL_CAT_8,
                        VAL_CAT_9 = (string)VAL_CAT_9,
                        VAL_CAT_10 = (string)VAL_CAT_10,
                        STOCK_SEGURIDAD = STOCK_SEGURIDAD.HasValue ? (long)STOCK_SEGURIDAD.Value : 0,
                        PRIORIDAD_SKU_1 = PRIORIDAD_SKU_1.HasValue ? (long)PRIORIDAD_SKU_1.Value : 0,
                        PRIORIDAD_SKU_2 = PRIORIDAD_SKU_2.HasValue ? (long)PRIORIDAD_SKU_2.Value : 0,
                        CODEECOMMERCE_VARIANTE = (string)CODEECOMMERCE_VARIANTE,
                        HABILITADO = (bool)HABILITADO.HasValue ? (bool)HABILITADO.Value : false
                    };
                   
                    // Rows are appended without a duplicate check, so an ID_SKU repeated in two
                    // rows gives two records.
                    list.Add(item);
                }

                // An empty tokenList skips the loop and returns an empty list.
                return list;
            }
            catch (Exception e)
            {
                // Rethrows as a ParseError with the row number.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }

        /// <summary>
        /// Columns and required flags. Tokens are matched by the first name of each field.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            // A new list is built on every call. Five columns are marked required: ID_SKU, WEB,
            // STOCK_SEGURIDAD, NOMBRE_SKU and HABILITADO. The categories, both priorities and the
            // variant code may be left out.
            return new List<DataImportFormatField>
            { 
                new DataImportFormatField("ID_SKU","ID_SKU",true),
                new DataImportFormatField("WEB","WEB",true),
                new DataImportFormatField("VAL_CAT_1","VAL_CAT_1",false),
                new DataImportFormatField("VAL_CAT_2","VAL_CAT_2",false),
                new DataImportFormatField("VAL_CAT_3","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_4","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_5","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_6","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_7","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_8","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_9","VAL_CAT_3",false),
                new DataImportFormatField("VAL_CAT_10","VAL_CAT_3",false),                
                new DataImportFormatField("PRIORIDAD_SKU_1","PRIORIDAD_SKU_1",false),
                new DataImportFormatField("PRIORIDAD_SKU_2","PRIORIDAD_SKU_2",false),
                new DataImportFormatField("STOCK_SEGURIDAD","STOCK_SEGURIDAD",true),                
                new DataImportFormatField("NOMBRE_SKU","NOMBRE_SKU",true),
                new DataImportFormatField("HABILITADO","HABILITADO",true),
                new DataImportFormatField("CODEECOMMERCE_VARIANTE","CODEECOMMERCE_VARIANTE",false),
            };
        }
    }
}
