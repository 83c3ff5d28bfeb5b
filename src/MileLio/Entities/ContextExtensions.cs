using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Runtime.CompilerServices;

namespace MileLio.Entities
{
    /// <summary>
    /// Loading of navigation paths on demand, also for entities the context doesn't hold. A path is written
    /// as a lambda (x => x.Lineas[0].SKUEmpresa.Producto): an index or ToList() inside it stands
    /// for every element of the collection.
    /// </summary>
    public static class ContextExtensions
    {
        // The context that materialized each entity, for the calls that name no context.
        private static readonly ConditionalWeakTable<object, ObjectContext> attachedTo = new ConditionalWeakTable<object, ObjectContext>();
        internal static void Register(object entity, ObjectContext context) { attachedTo.Remove(entity); attachedTo.Add(entity, context); }
        private static ObjectContext ContextOf(object entity)
        {
            ObjectContext context;
            if (entity == null || !attachedTo.TryGetValue(entity, out context)) throw new InvalidOperationException("La entidad no fue leída por un contexto.");
            return context;
        }

        /// <summary>Loads, along each path, the references that are null and the collections that are empty.</summary>
        public static void LoadPropertiesIfNull<T>(this ObjectContext context, T entity, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(context, entity, Paths(properties), false);
        }

        public static void LoadPropertiesIfNull<T>(this ObjectContext context, T entity, params string[] properties) where T : class
        {
            Load(context, entity, Paths(properties), false);
        }

        public static void LoadPropertiesIfNull<T>(this T entity, MileLioEntities context, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(context, entity, Paths(properties), false);
        }

        /// <summary>As above, with the context that read the entity.</summary>
        public static void LoadPropertiesIfNull<T>(this T entity, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(ContextOf(entity), entity, Paths(properties), false);
        }

        /// <summary>Reads every navigation along each path again, even when it is already loaded.</summary>
        public static void LoadPropertiesForced<T>(this ObjectContext context, T entity, params Expression<Func<T, object>>[] properties) where T : class
        {
            Load(context, entity, Paths(properties), true);
        }

        public static void LoadCollectionPropertiesIfNull<T>(this ObjectContext context, IEnumerable<T> entities, params Expression<Func<T, object>>[] properties) where T : class
        {
            foreach (T entity in entities.ToList())
                Load(context, entity, Paths(properties), false);
        }

        public static void LoadCollectionPropertiesIfNull<T>(this ObjectContext context, IEnumerable<T> entities, params string[] properties) where T : class
        {
            foreach (T entity in entities.ToList())
                Load(context, entity, Paths(properties), false);
        }

        public static void LoadCollectionPropertiesIfNull<T>(this IEnumerable<T> entities, params Expression<Func<T, object>>[] properties) where T : class
        {
            foreach (T entity in entities.ToList())
                Load(ContextOf(entity), entity, Paths(properties), false);
        }

        private static List<List<string>> Paths<T>(Expression<Func<T, object>>[] properties) { return properties.Select(p => PathOf(p.Body)).ToList(); }
        private static List<List<string>> Paths(string[] properties) { return properties.Select(p => p.Split('.').ToList()).ToList(); }

        private static void Load(ObjectContext context, object entity, List<List<string>> paths, bool forced)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            foreach (var path in paths)
            {
                List<object> current = new List<object> { entity };
                foreach (string name in path)
                {
                    var next = new List<object>();
                    foreach (object item in current)
                    {
                        var prop = item.GetType().GetProperty(name);
                        object value = prop.GetValue(item, null);
                        if (forced || value == null || (value is ICollection && ((ICollection)value).Count == 0))
                        {
                            ObjectStateEntry entry;
                            if (forced || context.ObjectStateManager.TryGetObjectStateEntry(item, out entry))
                                context.LoadProperty(item, name, forced ? MergeOption.OverwriteChanges : MergeOption.AppendOnly);
                            else
                                LoadDetached(context, item, prop);
                            value = prop.GetValue(item, null);
                        }
                        if (value is IEnumerable && !(value is string)) next.AddRange(((IEnumerable)value).Cast<object>());
                        else if (value != null) next.Add(value);
                    }
                    current = next;
                }
            }
        }

        // An entity the context doesn't hold (one a client hands back): the navigation is read, untracked, on a copy of
        // its row and set on it.
        private static void LoadDetached(ObjectContext context, object item, System.Reflection.PropertyInfo prop)
        {
            var key = context.CreateEntityKey(item.GetType().Name.GetEntitySetName(context), item);
            var query = context.CreateQuery<object>("SELECT VALUE e FROM OFTYPE(" + key.EntityContainerName + "." + key.EntitySetName + ", " + item.GetType().FullName + ") AS e WHERE "
                + string.Join(" AND ", key.EntityKeyValues.Select((k, i) => "e." + k.Key + " = @k" + i)), key.EntityKeyValues.Select((k, i) => new ObjectParameter("k" + i, k.Value)).ToArray());
            object copy = query.Include(prop.Name).Execute(MergeOption.NoTracking).FirstOrDefault();
            object value = copy == null ? null : prop.GetValue(copy, null);
            if (value is IList) foreach (object v in ((IList)value).Cast<object>().ToList()) ((IList)prop.GetValue(item, null)).Add(v);
            else if (value != null) prop.SetValue(item, value, null);
        }

        /// <summary>True while the context's connection has an open transaction, or an ambient one is in force.</summary>
        public static bool IsTransactionStarted(this ObjectContext context)
        {
            if (System.Transactions.Transaction.Current != null) return true;
            var connection = context.Connection as EntityConnection;
            return connection != null && connection.CurrentTransaction != null;
        }

        /// <summary>Rows of the company: the filter applies where the type has an IDEmpresa column.</summary>
        public static ObjectQuery<T> FilterEmpresa<T>(this ObjectQuery<T> query, Empresa empresa)
        {
            if (empresa == null || typeof(T).GetProperty("IDEmpresa") == null) return query;
            string name = Param("empresa");
            return query.Where("it.IDEmpresa = @" + name, new ObjectParameter(name, empresa.ID));
        }

        /// <summary>Rows that are not logically deleted, where the type has a Borrado column.</summary>
        public static ObjectQuery<T> FilterBorrados<T>(this ObjectQuery<T> query, Empresa empresa)
        {
            return typeof(T).GetProperty("Borrado") == null ? query : query.Where("it.Borrado = false");
        }

        public static ObjectQuery<T> FilterEmpresaAndBorrados<T>(this ObjectQuery<T> query, Empresa empresa)
        {
            return query.FilterEmpresa(empresa).FilterBorrados(empresa);
        }

        /// <summary>Rows whose property (a dotted path) starts with the text, ignoring case; a text starting with % matches anywhere. No text, no filter.</summary>
        public static ObjectQuery<T> PropertyStartsWithUsingLikeIgnoreCase<T>(this ObjectQuery<T> query, string propertyPath, string text)
        {
            return query.PropertiesWithORStartsWithUsingLikeIgnoreCase(text, propertyPath);
        }

        /// <summary>Rows where any of the properties starts with the text, ignoring case.</summary>
        public static ObjectQuery<T> PropertiesWithORStartsWithUsingLikeIgnoreCase<T>(this ObjectQuery<T> query, string text, params string[] propertyPaths)
        {
            if (string.IsNullOrEmpty(text) || text == "%") return query;
            string name = Param("like");
            string where = string.Join(" OR ", propertyPaths.Select(p => "ToUpper(it." + p + ") LIKE @" + name));
            return query.Where(where, new ObjectParameter(name, text.ToUpper() + "%"));
        }

        public static ObjectQuery<T> PropertiesWithORStartsWithUsingLikeIgnoreCase<T>(this ObjectQuery<T> query, string text, params Expression<Func<T, string>>[] properties)
        {
            return query.PropertiesWithORStartsWithUsingLikeIgnoreCase(text, properties.Select(p => string.Join(".", PathOf(p.Body))).ToArray());
        }

        // Each filter of a chained query needs a parameter name of its own.
        private static int paramCount;
        private static string Param(string prefix) { return prefix + System.Threading.Interlocked.Increment(ref paramCount); }

        /// <summary>Consecutive chunks of at most size items (for IN lists).</summary>
        public static IEnumerable<List<T>> Partition<T>(this List<T> items, int size)
        {
            for (int i = 0; i < items.Count; i += size)
                yield return items.GetRange(i, Math.Min(size, items.Count - i));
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
