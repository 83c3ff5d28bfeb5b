/*
 * Maps employee import rows to EmpleadoSelectionData objects, each carrying its own Usuario built
 * from the row's user name and password. GetFieldList names the seven accepted columns and GetData
 * reads them back by the same names, producing one result per row. Any failure becomes a
 * BusinessException that gives the row number.
 */
using System;
using System.Collections.Generic;
using MileLio.Commons.Exceptions;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    public class EmpleadoDataImportFormat : DataImportFormatType
    {
        public EmpleadoDataImportFormat(List<CategoriaProducto> allCategoriasProducto) : base(allCategoriasProducto)
        {
        }

        /// <summary>
        /// The first argument of each field is the key GetData reads. The second argument differs
        /// from the first only for the document type and document number columns.
        /// </summary>
        protected override List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto)
        {
            return new List<DataImportFormatField>
            {
                new DataImportFormatField("NroEmpleado", "NroEmpleado", true, ""),
                new DataImportFormatField("Nombre", "Nombre", true, ""),
                new DataImportFormatField("Apellido", "Apellido", true, ""),
                new DataImportFormatField("CodigoTipoDocumento", "IDTipoDocIdentidad", false, ""),
                new DataImportFormatField("NroDocumento", "DocumentoIdentidad", true, ""),
                new DataImportFormatField("Usuario", "Usuario", false, ""),
                new DataImportFormatField("Password", "Password", false, "")
            };
        }

        /// <summary>
        /// valeFields plays the same role as orderedFields in the other formats: it is passed
        /// unchanged to every token helper. The output keeps input order, with one entry per row.
        /// </summary>
        public override List<EntitySelectionData> GetData(List<string> valeFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto)
        {
            // 1-based row counter, read by the catch block to report which row failed.
            int i = 0;
            try
            {
                var list = new List<EntitySelectionData>(tokenList.Count);
                foreach (var tokens in tokenList)
                {
                    i++;

                    long? nroEmpleado = GetLongTokenFromOrderedFields(tokens, valeFields, "NroEmpleado");
                    string nombre = GetStringTokenFromOrderedFields(tokens, valeFields, "Nombre");
                    string apellido = GetStringTokenFromOrderedFields(tokens, valeFields, "Apellido");
                    long? tipoDocId = GetLongTokenFromOrderedFields(tokens, valeFields, "CodigoTipoDocumento");
                    string docId = GetStringTokenFromOrderedFields(tokens, valeFields, "NroDocumento");
                    string user = GetStringTokenFromOrderedFields(tokens, valeFields, "Usuario");
                    string passUser = GetStringTokenFromOrderedFields(tokens, valeFields, "Password");

                    // nroEmpleado.Value throws when the cell is blank, so such a row fails with its
                    // row number; a blank optional document type takes the default value. User name
                    // and password are copied as read, including null.
                    var item = new EmpleadoSelectionData
                    {
                        NumeroEmpleado = nroEmpleado.Value,
                        Nombre = nombre,
                        Apellido = apellido,
                        IDTipoDocumentoIdentidad = tipoDocId.GetValueOrDefault(),
                        DocumentoIdentidad = docId,
                        User = new Usuario()
                        {
                            NombreUsuario = user,
                            Password = passUser
                        }
                    };


                    list.Add(item);
                }

                return list;
            }
            catch (Exception e)
            {
                // Any exception, including the InvalidOperationException from a blank NroEmpleado,
                // ends the import. Rows already converted are discarded along with it.
                throw new BusinessException("Error en línea " + i + "\n" + e.Message,
                    ExceptionType.ARGUMENTS_ERROR);
            }
        }
    }
}
