using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Data.DAL;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>The DAL and raw-select entry points of ProductoCommonMgr.ConsultasDAL.cs.</summary>
    public partial class ProductoCommonMgr
    {
        internal long EmpresaID => Empresa.ID;

        /// <summary>Runs a query of the DAL on this manager's context.</summary>
        protected TResult DAL<TDal, TResult>(Func<TDal, TResult> query) where TDal : CommonDAL, new()
        {
            return query(new TDal { Mgr = this });
        }

        /// <summary>
        /// Every row of an entity set (with its one-to-one navigations), or of the entity set behind a selection-data type with the
        /// same-named properties copied.
        /// </summary>
        protected RawQuery<T> SelectRaw<T>() where T : class
        {
            return new RawQuery<T>(() => Rows<T>());
        }

        protected T SelectOne<T>(Func<T, bool> predicate) where T : class
        {
            return SelectRaw<T>().Where(predicate).FirstOrDefault();
        }

        /// <summary>A product with its SKUs (priced on the first list given) and images; null if it has no SKUs.</summary>
        protected Product2SelectionDataVariance SelectOneRawProd(long idProducto, List<EntityID<ListaPrecio>> includePreciosLista)
        {
            var p = DAL((CommonDAL dal) => dal.GetSKUEmpresaCompleto(Context, null,
                new SkuEmpresaQueryParams { IDProducto = idProducto }, includePreciosLista)).FirstOrDefault();
            return p == null ? null : new Product2SelectionDataVariance(p.Stocks)
            {
                ImagenVariantes = DAL((CommonDAL dal) => dal.GetProductoImagenes2(Context, new EntityID<Producto>(idProducto)))
            };
        }

        private IEnumerable<T> Rows<T>() where T : class
        {
            Type entity = typeof(T);
            while (entity != null && !(entity.IsGenericType && entity.GetGenericTypeDefinition() == typeof(EntitySelectionData<>)))
                entity = entity.BaseType;
            if (entity == null)
            {
                // An entity comes with its one-to-one navigations, which the filters read.
                var q = (ObjectQuery<T>)EntitySet(typeof(T));
                foreach (var p in typeof(T).GetProperties().Where(p => typeof(ISTEntity).IsAssignableFrom(p.PropertyType) && p.IsDefined(typeof(DataMemberAttribute), true)))
                    q = q.Include(p.Name);
                return q;
            }

            var props = typeof(T).GetProperties().Where(p => p.CanWrite).ToList();
            return EntitySet(entity.GetGenericArguments()[0]).Cast<ISTEntity>().Select(e =>
            {
                var row = Activator.CreateInstance<T>();
                foreach (var p in props)
                {
                    var source = p.Name == "ID" ? (e.HasOnePropertyID ? e.GetType().GetProperty("ID") : null) : e.GetType().GetProperty(p.Name);
                    if (source != null && p.PropertyType.IsAssignableFrom(source.PropertyType))
                        p.SetValue(row, source.GetValue(e, null), null);
                }
                return row;
            });
        }

        /// <summary>The context's set of the entity (with its includes), else a plain object set.</summary>
        private System.Collections.IEnumerable EntitySet(Type entity)
        {
            var set = Context.GetType().GetProperty(entity.Name + "Set") ?? Context.GetType().GetProperty("Empty" + entity.Name + "Set");
            if (set != null)
                return (System.Collections.IEnumerable)set.GetValue(Context, null);
            var create = typeof(ObjectContext).GetMethod("CreateObjectSet", Type.EmptyTypes).MakeGenericMethod(entity);
            return (System.Collections.IEnumerable)create.Invoke(Context, null);
        }
    }
}
