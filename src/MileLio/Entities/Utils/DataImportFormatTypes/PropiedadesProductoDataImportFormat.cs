/*
 * Reads product property rows (product code, property name, property value) into
 * PropiedadProductoEdit objects, one per row in input order. Any failure is rethrown as a
 * BusinessException naming the row.
 */
using MileLio.Commons.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class PropiedadesProductoDataImportFormat : DataImportFormatType
    {
        public PropiedadesProductoDataImportFormat(List<CategoriaProducto> allCategoriasProducto)
            :base (allCategoriasProducto)
        
        {
        }

        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>
            {
                new DataImportFormatField("CodigoProducto","CodigoProducto",true, ""),
                 new DataImportFormatField("NombrePropiedad","NombrePropiedad",false, ""),
                 new DataImportFormatField("ValorPropiedad","ValorPropiedad",true,""),




            };

        }

        /// <summary>
        /// All three values are copied as strings with no conversion or default. A blank cell is
        /// stored as whatever the helper returns for it, so only an exception from a helper can
        /// make a row fail.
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
                    PropiedadProductoEdit obj = new PropiedadProductoEdit();
                    obj.CodigoProducto = GetStringTokenFromOrderedFields(tokens, orderedFields, "CodigoProducto");
                    // NombrePropiedad is the one column declared with false in GetFieldList; the
                    // other two are declared with true.
                    obj.Nombre_Propiedad = GetStringTokenFromOrderedFields(tokens, orderedFields, "NombrePropiedad");
                    obj.Valor_Propiedad = GetStringTokenFromOrderedFields(tokens, orderedFields, "ValorPropiedad");

                    list.Add(obj);
                }

                return list;
            }
            catch (Exception e)
            {
                throw new BusinessException("Error en línea " + i + "\n" + e.Message, ExceptionType.ARGUMENTS_ERROR);
            }


        }
    }
}
