/*
 * Imports daily plan rows: each becomes an ImportPlanDiarioSelectionData with branch code, date,
 * sales including VAT, margin and up to nine plan category codes. GetFieldList declares four
 * required columns and nine optional ones, and GetData reads them back by Nombre through the base
 * helpers. A row with no parseable date, or with a missing required amount, stops the import and
 * is reported with its 1-based row number.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class PlanDiarioDataImportFormat : DataImportFormatType
    {
        public PlanDiarioDataImportFormat(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        /// <summary>
        /// The helpers look fields up by Nombre, so GetData must use VentaIVAIncl as written here,
        /// not the Mapeo spelling VentaIvaIncl.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>() 
            {
               new DataImportFormatField("CodigoSucursal", "CodigoSucursal", true,""),
               new DataImportFormatField("Fecha", "Fecha",true, ""),
               new DataImportFormatField("VentaIVAIncl", "VentaIvaIncl",true, "Venta IVA Incluido sin Recargos"),
               new DataImportFormatField("Ganancia", "Ganancia", true, "Venta sin IVA - Costo (sin recargos)"),
               new DataImportFormatField("COD_CAT_PLAN_1","COD_CAT_PLAN_1", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_2","COD_CAT_PLAN_2", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_3","COD_CAT_PLAN_3", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_4","COD_CAT_PLAN_4", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_5","COD_CAT_PLAN_5", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_6","COD_CAT_PLAN_6", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_7","COD_CAT_PLAN_7", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_8","COD_CAT_PLAN_8", false, ""),
               new DataImportFormatField("COD_CAT_PLAN_9","COD_CAT_PLAN_9", false, ""),
           };
        }

        /// <summary>
        /// Each row produces exactly one item, in input order; an empty tokenList returns an empty
        /// list.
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
                    // The date string goes through DateTimeUtil.ParseDayMonthYear, which yields a
                    // nullable date.
                    var fecha = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(tokens, orderedFields, "Fecha"));
                    // An unparsed or empty date is rejected explicitly. The ArgumentNullException
                    // names Fecha, and the catch below folds its message into the per-row
                    // BusinessException.
                    if (!fecha.HasValue)
                    {
                        throw new ArgumentNullException("Fecha");
                    }

                    // VentaIvaIncl and Ganancia use .Value, so a null amount throws
                    // InvalidOperationException here; the nine category codes are optional and may
                    // stay null.
                    var data = new ImportPlanDiarioSelectionData
                    {
                        CodigoSucursal = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoSucursal"),
                        Fecha = fecha.Value,
                        VentaIvaIncl = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "VentaIVAIncl").Value,
                        Ganancia = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Ganancia").Value,
                        COD_CAT_PLAN_1 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_1"),
                        COD_CAT_PLAN_2 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_2"),
                        COD_CAT_PLAN_3 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_3"),
                        COD_CAT_PLAN_4 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_4"),
                        COD_CAT_PLAN_5 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_5"),
                        COD_CAT_PLAN_6 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_6"),
                        COD_CAT_PLAN_7 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_7"),
                        COD_CAT_PLAN_8 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_8"),
                        COD_CAT_PLAN_9 = GetStringTokenFromOrderedFields(tokens, orderedFields, "COD_CAT_PLAN_9"),
                    };
                    entityDataList.Add(data);
                }

                return entityDataList;
            }
            catch (Exception e)
            {
                // For a failing second row the message reads Error en línea 2, then a line break,
                // then the inner exception's message.
                throw new BusinessException("Error en línea " + lineNumber + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
