using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects;

namespace MileLio.Entities
{
    /// <summary>
    /// Loading of navigation paths on demand for entities the context tracks. A path is written
    /// as a lambda (x => x.Lineas[0].SKUEmpresa.Producto): an index or ToList() inside it stands
    /// for every element of the collection.
    /// </summary>
    public static class ContextExtensions
    {
        /// <summary>Loads, along each path, the references that are null and the collections that are empty.</summary>
        public static void LoadPropertiesIfNull<T>(this MileLioEntities context, T entity, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(context, entity, properties, false);
        }

        public static void LoadPropertiesIfNull<T>(this T entity, MileLioEntities context, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(context, entity, properties, false);
        }

        /// <summary>Reads every navigation along each path again, even when it is already loaded.</summary>
        public static void LoadPropertiesForced<T>(this MileLioEntities context, T entity, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(context, entity, properties, true);
        }

        public static void LoadCollectionPropertiesIfNull<T>(this MileLioEntities context, IEnumerable<T> entities, params Expression<Func<T, object>>[] properties) where T : class
        {
            foreach (T entity in entities.ToList())
                Load(context, entity, properties, false);
        }

        private static void Load<T>(MileLioEntities context, T entity, Expression<Func<T, object>>[] properties, bool forced) where T : class
        {
            if (entity == null) throw new ArgumentNullException("entity");
            foreach (var property in properties)
            {
                List<object> current = new List<object> { entity };
                foreach (string name in PathOf(property.Body))
                {
                    var next = new List<object>();
                    foreach (object item in current)
                    {
                        var prop = item.GetType().GetProperty(name);
                        object value = prop.GetValue(item, null);
                        if (forced || value == null || (value is ICollection && ((ICollection)value).Count == 0))
                        {
                            context.LoadProperty(item, name, forced ? MergeOption.OverwriteChanges : MergeOption.AppendOnly);
                            value = prop.GetValue(item, null);
                        }
                        if (value is IEnumerable && !(value is string)) next.AddRange(((IEnumerable)value).Cast<object>());
                        else if (value != null) next.Add(value);
                    }
                    current = next;
                }
            }
        }

        // The property names of the path, outermost first.
        internal static List<string> PathOf(Expression body)
        {
            var names = new List<string>();
            Expression e = body;
            while (e != null && e.NodeType != ExpressionType.Parameter)
            {
                if (e is UnaryExpression) e = ((UnaryExpression)e).Operand;
                else if (e is MemberExpression) { names.Insert(0, ((MemberExpression)e).Member.Name); e = ((MemberExpression)e).Expression; }
                else if (e is BinaryExpression && e.NodeType == ExpressionType.ArrayIndex) e = ((BinaryExpression)e).Left;
                else if (e is MethodCallExpression)
                {
                    var call = (MethodCallExpression)e;
                    e = call.Object ?? call.Arguments[0];
                }
                else throw new ArgumentException("No es una ruta de propiedades: " + body);
            }
            return names;
        }
    }
}
