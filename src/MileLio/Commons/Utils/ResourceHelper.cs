/*
 * Looks up display text for exception messages, entity names and property names in two embedded
 * string tables, ExceptionsMsgs and EntitiesFields, in the MileLio assembly. Each lookup builds a
 * new ResourceManager. A missing table or a failed assembly load is rethrown as a plain Exception
 * that names the key, while a missing key yields null. The entity and property helpers build keys
 * from the Entity_ and Property_ prefixes and log names they cannot resolve.
 * GetPropertiesDisplayName and the FormatMessage overloads build on those helpers, and
 * FormatMessage puts the entity display name at format index 0, ahead of the caller's arguments.
 */
using MileLio.Common.Utils;
using System;
using System.Diagnostics;
using System.Resources;
using System.Text;
using System.Reflection;


namespace MileLio.Commons.Utils
{
    public class ResourceHelper
    {
        /// <summary>
        /// Prefix for property names shared by every entity, tried after the entity-specific key
        /// fails.
        /// </summary>
        private const string PROPERTY_KEY = "Property_";
        /// <summary>
        /// Prefix for entity display keys, e.g. "Entity_" plus the type name "Order" gives
        /// "Entity_Order".
        /// </summary>
        private const string ENTYTY_KEY = "Entity_";

        /// <summary>
        /// Obtiene un mensaje desde el .resx ExceptionsMsgs
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetExceptionMsg(string key)
        {
            string msg = string.Empty;
            try
            {
                // GetString returns null for a missing key rather than throwing, so only table or
                // assembly failures reach the catch.
                var rm = new ResourceManager(string.Format("MileLio.Commons.Properties.{0}", "ExceptionsMsgs"), Assembly.Load("MileLio"));
                msg = rm.GetString(key);
            }
            catch (Exception)
            {
                // The original exception is not kept as the inner exception, so only the key and
                // table name survive.
                throw new Exception("NO SE ENCONTRÓ EL RECURSO. (key=" + key + " en ExceptionsMsgs.resx)");
            }

            return msg;
        }

        /// <summary>
        /// Obtiene un mensaje desde el .resx ExceptionsMsgs con los parametros incluidos.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetExceptionMsg(string key, params object[] parameters)
        {
            // If the key is missing, the format string is null and String.Format throws
            // ArgumentNullException.
            return String.Format(GetExceptionMsg(key), parameters);
        }

        /// <summary>
        /// Obtiene un nombre desde el .resx EntityFields
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string GetEntityFieldString(string key)
        {
            string fieldName = string.Empty;
            try
            {
                var rm = new ResourceManager(string.Format("MileLio.Commons.Properties.{0}", "EntitiesFields"), Assembly.Load("MileLio"));
                fieldName = rm.GetString(key);
            }
            catch (Exception)
            {
                throw new Exception("NO SE ENCONTRÓ EL RECURSO. (key=" + key + " en EntitiesFields.resx)");
            }

            return fieldName;
        }

        /// <summary>
        /// Obtiene el nombe a mostrar de la entidad
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static string GetEntytyDisplayName(object entity)
        {
            // Uses the runtime type's simple name, without namespace, so entity must not be null.
            string entityKey = ENTYTY_KEY + entity.GetType().Name;
            string entityName = GetEntityFieldString(entityKey);
            if (entityName == null)
            {
                LogHelper.LogMessage("***** NO SE ENCONTRO: " + entityKey + " en EntityFields");
            }
            return entityName;
        }

        /// <summary>
        /// Obtiene el nombe a mostrar de la entidad
        /// </summary>
        /// <param name="entityName"></param>
        /// <returns></returns>
        public static string GetEntytyDisplayName(string entityName)
        {
            string entityKey = ENTYTY_KEY + entityName;
            string entityDisplayName = GetEntityFieldString(entityKey);
            if (entityDisplayName == null)
            {
                LogHelper.LogMessage("***** NO SE ENCONTRO: " + entityKey + " en EntityFields");
            }
            return entityDisplayName;
        }

        /// <summary>
        /// Obtiene el nombre a mostrar de la propiedad
        /// </summary>
        /// <param name="entityName"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static string GetPropertyDisplayName(string entityName, string property)
        {
            // A null property gives an empty display name with no lookup or logging.
            if (property == null)
            {
                return "";
            }
            property = property.Trim();

            // A dotted path such as "Customer.Name" is resolved one segment at a time and joined
            // with ":", giving e.g. "Cliente:Nombre".
            string[] parts = property.Split('.');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < parts.Length; i++)
            {
                if (i != 0)
                {
                    sb.Append(":");
                }
                string propertyName = parts[i];


                // Every segment is looked up against the outer entityName, not the previous
                // segment. For "Order" and "Customer.Name", the keys tried are "Order_Customer"
                // and then "Order_Name".
                string propertyDisplayName = GetEntityFieldString(entityName + "_" + propertyName);
                if (propertyDisplayName == null)
                {
                    // Fallback order for a segment: entity-specific key, then the shared Property_
                    // key, then the segment treated as an entity name.
                    propertyDisplayName = GetEntityFieldString(PROPERTY_KEY + propertyName);
                    if (propertyDisplayName == null)
                    {
                        propertyDisplayName = GetEntytyDisplayName(propertyName);
                    }
                    if (propertyDisplayName == null)
                    {
                        string error = "***** NO SE ENCONTRO: Property_" + propertyName + " ni " + entityName + "_" + propertyName + " en EntityFields";
                        // Breaks into an attached debugger so a missing resource stands out during
                        // development, then still logs and mails the error.
                        if (Debugger.IsAttached)
                        {
                            Debugger.Break();
                        }
                        LogHelper.LogMessage(error);
                        MailUtils.SendMailToSupport(error, "Resource not Found", true);
                    }
                }
                // An unresolved segment is null here, and StringBuilder appends nothing for it, so
                // the separator remains, e.g. "Cliente:".
                sb.Append(propertyDisplayName);

            }

            return sb.ToString();
        }

        /// <summary>
        /// Joins the display names of several properties with ",". For ("Order", "Id", "Total") the
        /// result is "[&lt;Id name&gt;,&lt;Total name&gt;]".
        /// </summary>
        public static string GetPropertiesDisplayName(string entityName, params string[] properties)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < properties.Length; i++)
            {
                if (i != 0)
                {
                    sb.Append(",");
                }
                // A null entry still gets its comma, so it leaves an empty slot such as "a,,c".
                if (properties[i] != null)
                {
                    sb.Append(GetPropertyDisplayName(entityName, properties[i]));
                }
            }
            // Only exactly one property skips the brackets. Zero properties give "[]".
            if (properties.Length == 1)
                return sb.ToString();
            else
                return "[" + sb.ToString() + "]";
        }

        #region FormatMessage

        /// <summary>
        /// Formatea un string, donde el primer argumento es la entidad a mostrar
        /// </summary>
        /// <param name="message"></param>
        /// <param name="EntityType"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string FormatMessage(string message, Type EntityType, params object[] parameters)
        {
            // The array is one longer than parameters so the entity display name can sit at {0}
            // and caller arguments shift to {1} onward. For "{0} {1} no existe" with "42", the
            // arguments are [<entity name>, "42"].
            object[] arr = new object[parameters.Length + 1];
            //1-Entidad
            arr[0] = GetEntytyDisplayName(EntityType.Name);
            for (int i = 1; i < arr.Length; i++)
            {
                arr[i] = parameters[i - 1];
            }

            // If the entity name is not found, arr[0] is null and String.Format renders {0} as
            // empty.
            return string.Format(message, arr);
        }

        /// <summary>
        /// Formatea un string, donde el primer argumento es la entidad a mostrar
        /// </summary>
        /// <param name="message"></param>
        /// <param name="entity"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string FormatMessage(string message, object entity, params object[] parameters)
        {
            // Same layout as the Type overload, with the name taken from the object's runtime
            // type. A null entity cannot be resolved here.
            object[] arr = new object[parameters.Length + 1];
            //1-Entidad
            arr[0] = GetEntytyDisplayName(entity.GetType().Name);
            for (int i = 1; i < arr.Length; i++)
            {
                arr[i] = parameters[i - 1];
            }

            return string.Format(message, arr);
        }

        /// <summary>
        /// Here typeName is used directly as the suffix of the Entity_ key, with no type
        /// reflection.
        /// </summary>
        public static string FormatMessage(string message, string typeName, params object[] parameters)
        {
            object[] arr = new object[parameters.Length + 1];
            //1-Entidad
            arr[0] = GetEntytyDisplayName(typeName);
            for (int i = 1; i < arr.Length; i++)
            {
                arr[i] = parameters[i - 1];
            }

            return string.Format(message, arr);
        }

        #endregion
    }
}
