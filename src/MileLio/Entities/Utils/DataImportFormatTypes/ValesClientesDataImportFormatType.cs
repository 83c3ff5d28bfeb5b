/*
 * Builds ValeSelectionData vouchers from rows giving a customer's identity document, branch code,
 * amount, expiry date, comments and a gift card code. GetData reads each column by the
 * first-argument names declared in GetFieldList and returns one voucher per row. Any failure is
 * rethrown as a BusinessException with the row number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    class ValesClientesDataImportFormatType : DataImportFormatType
    {
        public ValesClientesDataImportFormatType(List<CategoriaProducto> allCategoriasProducto)
            : base(allCategoriasProducto)
        {
        }

        /// <summary>
        /// Here the second argument differs from the first for the document and branch columns,
        /// which carry spaced labels.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            //DocIdentidad
            //Monto
            //FechaVencimiento

            return new List<DataImportFormatField>
            { 
                new DataImportFormatField("DocIdentidad", "Doc Identidad",true), 
                new DataImportFormatField("SucursalCodigo", "Cod Sucursal",true), 
                new DataImportFormatField("Monto", "Monto",true), 
                new DataImportFormatField("FechaVencimiento", "FechaVencimiento",true), 
                new DataImportFormatField("Comentarios", "Comentarios",true),
                new DataImportFormatField("CodigoGiftCard","CodigoGiftCard",false),
                
            };
        }

        /// <summary>
        /// Nothing is read through .Value, so blank values do not stop a row. A null amount becomes
        /// 0, and the expiry date is passed on as whatever ParseDayMonthYear returns, null
        /// included.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> valeFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            int i = 0;
            try
            {
                var list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;

                    String docIdentidad = GetStringTokenFromOrderedFields(tokens, valeFields, "DocIdentidad");
                    String sucursalCodigo = GetStringTokenFromOrderedFields(tokens, valeFields, "SucursalCodigo");
                    decimal? monto = GetDecimalTokenFromOrderedFields(tokens, valeFields, "Monto");
                    String strVencimiento = GetStringTokenFromOrderedFields(tokens, valeFields, "FechaVencimiento");
                    String comentarios = GetStringTokenFromOrderedFields(tokens, valeFields, "Comentarios");
                    String codigoGiftCard = GetStringTokenFromOrderedFields(tokens, valeFields, "CodigoGiftCard");

                    // Convert.ToDecimal on a null decimal? returns 0, so a blank Monto gives a
                    // voucher of 0. Dato4 joins that same amount and today's date in the current
                    // culture's short format; for example, 150 gives 150, a space, then the date.
                    ValeSelectionData valeToAdd = new ValeSelectionData()
                    {
                        ClienteDocumento = docIdentidad,
                        MontoIVAInc = Convert.ToDecimal(monto),
                        Vencimiento = DateTimeUtil.ParseDayMonthYear(strVencimiento),
                        Comentarios = comentarios,
                        Dato4 = Convert.ToDecimal(monto).ToString() + " " + DateTime.Today.ToShortDateString(),
                        SucursalCodigo = sucursalCodigo,
                        CodigoGiftCard = codigoGiftCard,
                    };
                    list.Add(valeToAdd);
                }

                return list;
            }
            catch (Exception e)
            {
                // Stops the import at the first failing row, reporting its 1-based position and
                // the original message.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }
        }

        private OrdenSelectionData FindOrdenSelectionDataByNumeroDocumento(List<EntitySelectionData> list, long numeroDocumento)
        {
            OrdenSelectionData tmp = (OrdenSelectionData)list.Where(x => ((OrdenSelectionData)x).ID.Equals(numeroDocumento)).FirstOrDefault();
            return tmp;
        }
    }
}
