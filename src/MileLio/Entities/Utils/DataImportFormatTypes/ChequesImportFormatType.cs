/*
 * Turns rows of cheque data into ChequeEmitidoSelectionData items. GetFieldList declares the
 * columns and marks which are required. The base constructor stores them by name, and GetData
 * reads each row through the base token helpers using those names, so the strings used in GetData
 * must match the declared Nombre values. Any failure on a row stops the whole import and is
 * rethrown as a BusinessException that carries the 1-based row number.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class ChequesImportFormatType : DataImportFormatType
    {
        /// <summary>
        /// Passing the categories to the base constructor triggers GetFieldList; this format does
        /// not use them.
        /// </summary>
        public ChequesImportFormatType(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto) { }
        /// <summary>
        /// Declares nine columns. FechaPagoDiferido, PagueseA and ProveedorCod are optional; the
        /// rest reach StringUtils with the required flag set.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>() 
            {
               new DataImportFormatField("FechaEmision", "FechaEmision",true),
           	   new DataImportFormatField("FechaPagoDiferido", "FechaPagoDiferido",false, "Fecha de Pago Diferido si es que aplica"),
           	   new DataImportFormatField("Serie", "Serie",true),
           	   new DataImportFormatField("Numero", "Numero",true),
           	   new DataImportFormatField("PagueseA", "PagueseA",false),
               new DataImportFormatField("Importe", "Importe",true),
               new DataImportFormatField("MonedaCod", "MonedaCod",true, "Código de Moneda: UYU, USD"),
               new DataImportFormatField("BancoNombre", "BancoNombre",true, "Nombre Completo del Banco"),
               new DataImportFormatField("ProveedorCod", "ProveedorCod",false)
           };
        }

        /// <summary>
        /// Returns one ChequeEmitidoSelectionData per row, in input order; an empty tokenList
        /// yields an empty list.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            // Rows count from 1 because the counter is incremented before any parsing, so the
            // value shown in the error message is the failing row.
            int lineNumber = 0;
            try
            {
                var entityDataList = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    lineNumber++;
                    // Both dates go through DateTimeUtil.ParseDayMonthYear into nullable values;
                    // only the deferred payment date is allowed to stay null.
                    var fechaDiferido = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(tokens, orderedFields, "FechaPagoDiferido"));
                    var fechaEmision = DateTimeUtil.ParseDayMonthYear(GetStringTokenFromOrderedFields(tokens, orderedFields, "FechaEmision"));
                    var numero = GetLongTokenFromOrderedFields(tokens, orderedFields, "Numero");
                    // A missing cheque number gets its own message, which the catch below wraps.
                    // For row 4 the final text is Error en línea 4, a line break, then No se
                    // encontró el número de Cheque.
                    if(numero == null)
                    {
                        throw new BusinessException("No se encontró el número de Cheque", ExceptionType.ARGUMENTS_ERROR);
                    }
                    // FechaEmision and Importe use .Value, so a null result throws
                    // InvalidOperationException here rather than giving a named message.
                    var data = new ChequeEmitidoSelectionData
                    {
                        FechaEmision = fechaEmision.Value,
                        FechaPagoDiferido = fechaDiferido,
                        Serie = GetStringTokenFromOrderedFields(tokens, orderedFields, "Serie"),
                        Numero = numero.Value,
                        PagueseA = GetStringTokenFromOrderedFields(tokens, orderedFields, "PagueseA"),
                        Importe = GetDecimalTokenFromOrderedFields(tokens, orderedFields, "Importe").Value,
                        MonedaCod = GetStringTokenFromOrderedFields(tokens, orderedFields, "MonedaCod"),
                        BancoNombre = GetStringTokenFromOrderedFields(tokens, orderedFields, "BancoNombre"),
                        ProveedorCod = GetStringTokenFromOrderedFields(tokens, orderedFields, "ProveedorCod"),
                    };
                    entityDataList.Add(data);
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
