/*
 * Turns parsed import rows into CategoriaWebProductoDTO objects holding a product's web, ten
 * category values, priorities, safety stock, name, enabled flag and CODEECOMMERCE code.
 * GetFieldList declares the columns the format accepts. GetData reads each row's values by those
 * same names through the base class's token helpers and builds one DTO per row. Any failure while
 * reading a row is rethrown as a BusinessException that names the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class CategoriasWebProductoImportFormatType : DataImportFormatType
    {
        public CategoriasWebProductoImportFormatType(List<CategoriaProducto> allCategoriasProducto)
            : base(allCategoriasProducto)
        {

        }
        /// <summary>
        /// Builds one DTO per row of tokenList, in input order, so a successful call returns
        /// tokenList.Count entries. Text fields are copied exactly as the helper returns them, null
        /// included. Numeric and boolean fields that come back null take a default instead.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            // Counts rows from 1 as they are read, so when the catch runs it holds the position of
            // the failing row; for example, an error in the third row yields a message starting
            // with Error en línea 3.
            int i = 0;
            try
            {
                List<EntitySelectionData> list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;

                    // ID_PRODUCTO has no default: if it comes back null, ID_PRODUCTO.Value in the
                    // initializer throws InvalidOperationException and the whole import stops at
                    // this row.
                    long? ID_PRODUCTO = GetLongTokenFromOrderedFields(tokens, orderedFields, "ID_PRODUCTO");
                    string WEB = GetStringTokenFromOrderedFields(tokens, orderedFields, "WEB");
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
                    // These three numbers and HABILITADO stay nullable until the initializer, so a
                    // missing value can be told apart from zero before the defaults are applied.
                    long? PRIORIDAD_HOME = GetLongTokenFromOrderedFields(tokens, orderedFields, "PRIORIDAD_HOME");
                    long? PRIORIDAD_CATEGORIA = GetLongTokenFromOrderedFields(tokens, orderedFields, "PRIORIDAD_CATEGORIA");
                    long? STOCK_SEGURIDAD = GetLongTokenFromOrderedFields(tokens, orderedFields, "STOCK_SEGURIDAD");
                    string NOMBRE_PRODUCTO = GetStringTokenFromOrderedFields(tokens, orderedFields, "NOMBRE_PRODUCTO");
                    bool? HABILITADO = GetBooleanTokenFromOrderedFields(tokens, orderedFields, "HABILITADO");
                    string CODEECOMMERCE = GetStringTokenFromOrderedFields(tokens, orderedFields, "CODEECOMMERCE");

                    // A null PRIORIDAD_HOME, PRIORIDAD_CATEGORIA or STOCK_SEGURIDAD becomes 0 and
                    // a null HABILITADO becomes false. A row with only ID_PRODUCTO filled
                    // therefore still yields a DTO; for example, a blank PRIORIDAD_HOME gives 0.
                    var item = new CategoriaWebProductoDTO
                    {
                        ID_PRODUCTO = (long)ID_PRODUCTO.Value,
                        WEB = (string)WEB,
                        NOMBRE_PRODUCTO = (string)NOMBRE_PRODUCTO,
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
                        CODEECOMMERCE = (string)CODEECOMMERCE,
                        PRIORIDAD_CATEGORIA = PRIORIDAD_CATEGORIA.HasValue ? (long)PRIORIDAD_CATEGORIA.Value : 0,
                        PRIORIDAD_HOME = PRIORIDAD_HOME.HasValue ? (long)PRIORIDAD_HOME.Value : 0,
                        STOCK_SEGURIDAD = STOCK_SEGURIDAD.HasValue ? (long)STOCK_SEGURIDAD.Value : 0,
                        HABILITADO = (bool)HABILITADO.HasValue ? (bool)HABILITADO.Value : false
                    };
                    list.Add(item);
                }

                return list;
            }
            catch (Exception e)
            {
                // Wraps every exception from the loop, including those thrown by the base helpers,
                // keeping only the row number and the original message. The list built so far is
                // discarded, so one bad row rejects the whole file.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }

        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            // Lists the accepted columns in order. The first argument of each entry is the exact
            // name GetData later passes to the token helpers, so renaming one side without the
            // other breaks the match between them.
            return new List<DataImportFormatField>
            { 
                new DataImportFormatField("ID_PRODUCTO","ID_PRODUCTO",true),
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
                new DataImportFormatField("PRIORIDAD_HOME","PRIORIDAD_HOME",false),
                new DataImportFormatField("PRIORIDAD_CATEGORIA","PRIORIDAD_CATEGORIA",false),
                new DataImportFormatField("STOCK_SEGURIDAD","STOCK_SEGURIDAD",true),
                new DataImportFormatField("NOMBRE_PRODUCTO","NOMBRE_PRODUCTO",true),
                new DataImportFormatField("HABILITADO","HABILITADO",true),
                new DataImportFormatField("CODEECOMMERCE","CODEECOMMERCE",false),
            };
        }
    }
}
