/*
 * Converts rows of per-employee monthly limits into LimitesEmpleadoDTO objects, one per row in
 * input order. Each DTO takes the employee number, amount limit and unit limit, read by the names
 * declared in GetFieldList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class LimitesEmpleadosDataImportFormatType : DataImportFormatType
    {
        public LimitesEmpleadosDataImportFormatType(List<CategoriaProducto> allCategoriasProducto)
            : base(allCategoriasProducto)
        {

        }
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int i = 0;
            try
            {
                List<EntitySelectionData> list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;

                    // None of the three values has a default. If any comes back null, its .Value
                    // in the initializer throws, so every row must have all three filled, and the
                    // error reports that row.
                    long? NroEmpleado = GetLongTokenFromOrderedFields(tokens, orderedFields, "NroEmpleado");
                    decimal? LimiteMesMonto = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "LimiteMesMonto");
                    decimal? LimiteMesUnidades = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "LimiteMesUnidades");
                    
                    var item = new LimitesEmpleadoDTO
                    {
                        NroEmpleado = (long)NroEmpleado.Value,
                        LimiteMesMonto = (decimal )LimiteMesMonto.Value,
                        LimiteMesUnidades = (decimal)LimiteMesUnidades.Value
                    };


                    list.Add(item);
                }

                return list;
            }
            catch (Exception e)
            {
                // i still holds the failing row's 1-based position here; for example, a blank
                // LimiteMesUnidades in the second row gives Error en línea 2 followed by the
                // original message.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }

        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>
            { 
                new DataImportFormatField("NroEmpleado","NroEmpleado",true),
                new DataImportFormatField("LimiteMesMonto","LimiteMesMonto",true),
                new DataImportFormatField("LimiteMesUnidades","LimiteMesUnidades",true)
            };
        }
    }
}
