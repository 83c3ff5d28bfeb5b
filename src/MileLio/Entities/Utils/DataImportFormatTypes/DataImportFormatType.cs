/*
 * Base for tabular import formats. A subclass declares its columns as DataImportFormatField items
 * and turns rows of string tokens into EntitySelectionData. The constructor calls the subclass's
 * GetFieldList once and indexes the fields by Nombre in FieldMap. The typed token helpers look a
 * field up there and pass its name and required flag to StringUtils, together with the row tokens
 * and orderedFields. GetFields exposes the declared fields to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using System.Diagnostics;

namespace MileLio.Entities.Utils.DataImportFormatTypes
{
    /// <summary>
    /// Describes one importable column. Nombre is the key used by the lookups and token helpers,
    /// Requerido is handed to StringUtils when a token is read, and Mapeo and Descripcion travel
    /// with the field.
    /// </summary>
    public class DataImportFormatField
    {
        public DataImportFormatField(string name, string mapping, bool required)
        {
            this.Nombre = name;
            this.Mapeo = mapping;
            this.Requerido = required;
        }
        public DataImportFormatField(string name, string mapping, bool required, string desc)
        {
            this.Nombre = name;
            this.Mapeo = mapping;
            this.Requerido = required;
            this.Descripcion = desc;
        }

        public string Nombre { get; set; }
        public string Mapeo { get; set; }
        public bool Requerido { get; set; }
        public string Descripcion { get; set; }

        /// <summary>
        /// Two fields are equal when their Nombre values are equal; a field with a null Nombre
        /// equals only itself, by reference.
        /// </summary>
        public override bool Equals(Object obj)
        {
            DataImportFormatField dataImportFormatField = obj as DataImportFormatField;
            if (dataImportFormatField == null)
            {
                return false;
            }
            if(Nombre == null)
            {
                return dataImportFormatField == this;
            }
            else
            {
                return Nombre.Equals(dataImportFormatField.Nombre);
            }
        }

        public override int GetHashCode()
        {
            return Nombre.GetHashCode();
        }

        /// <summary>
        /// Returns an empty string rather than null when Nombre is unset, so display code always
        /// receives a string.
        /// </summary>
        public override string ToString()
        {
            if(Nombre == null)
            {
                return "";
            }
            return Nombre;
        }
    }
    public abstract class DataImportFormatType
    {
        /// <summary>
        /// Keyed by Nombre and filled once in the constructor; it is the only store of the format's
        /// fields.
        /// </summary>
        Dictionary<string, DataImportFormatField> FieldMap;

       
        protected abstract List<DataImportFormatField> GetFieldList(List<CategoriaProducto> allCategoriasProducto);

        public DataImportType DataImportType { get; set; }
        /// <summary>
        /// GetFieldList runs here, inside the base constructor, before any derived constructor body
        /// has run, so an override must build its list from the parameter alone. Dictionary.Add
        /// throws on a duplicate or null Nombre, so two fields with the same name make construction
        /// fail.
        /// </summary>
        public DataImportFormatType(List<CategoriaProducto> allCategoriasProducto)
        {
            FieldMap = new Dictionary<string, DataImportFormatField>();
            var fieldlist = GetFieldList(allCategoriasProducto);
            foreach (var dataImportFormatField in fieldlist)
            {
                FieldMap.Add(dataImportFormatField.Nombre, dataImportFormatField);
            }
        }

        /// <summary>
        /// Returns null for an undeclared name, pausing in the debugger first when one is attached.
        /// The token helpers below dereference the result, so fieldName must be a declared Nombre.
        /// </summary>
        public DataImportFormatField GetField(string fieldName)
        {
            if (FieldMap.ContainsKey(fieldName))
            {
                return FieldMap[fieldName];
            }
            if (Debugger.IsAttached)
                Debugger.Break();
            return null;
        }

        /// <summary>
        /// Builds a new list from the map's values, so callers can change the list without touching
        /// FieldMap; the field objects themselves are shared.
        /// </summary>
        public List<DataImportFormatField> GetFields()
        {
            return FieldMap.Values.ToList();
        }

        /// <summary>
        /// Each typed helper resolves fieldName to its declared field and forwards the row tokens,
        /// orderedFields, the field's Nombre and its Requerido flag to the matching StringUtils
        /// method, returning that method's nullable result.
        /// </summary>
        protected decimal? GetDecimalTokenFromOrderedFields(string[] tokens, List<string> orderedFields, string fieldName)
        {
            var dataImportFormatField = GetField(fieldName);
            return StringUtils.GetDecimalTokenFromOrderedFields(tokens, orderedFields, dataImportFormatField.Nombre, dataImportFormatField.Requerido);
        }
        protected string GetStringTokenFromOrderedFields(string[] tokens, List<string> orderedFields, string fieldName)
        {
            var dataImportFormatField = GetField(fieldName);
            return StringUtils.GetStringTokenFromOrderedFields(tokens, orderedFields, dataImportFormatField.Nombre, dataImportFormatField.Requerido);
        }
        protected bool? GetBooleanTokenFromOrderedFields(string[] tokens, List<string> orderedFields, string fieldName)
        {
            var dataImportFormatField = GetField(fieldName);
            return StringUtils.GetBooleanTokenFromOrderedFields(tokens, orderedFields, dataImportFormatField.Nombre, dataImportFormatField.Requerido);
        }
        protected long? GetLongTokenFromOrderedFields(string[] tokens, List<string> orderedFields, string fieldName)
        {
            var dataImportFormatField = GetField(fieldName);
            return StringUtils.GetLongTokenFromOrderedFields(tokens, orderedFields, dataImportFormatField.Nombre, dataImportFormatField.Requerido);
        }

        /// <summary>
        /// Converts each token row into one entity item through the helpers above.
        /// allCategoriasProducto is passed again so formats that add per-category fields can read
        /// them back.
        /// </summary>
        public abstract List<EntitySelectionData> GetData(List<string> orderedFields, List<string[]> tokenList, List<CategoriaProducto> allCategoriasProducto);

    }
}
