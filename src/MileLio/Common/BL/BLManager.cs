/*
 * Abstract base for business-logic managers that share one Entity Framework object context along
 * with the calling user, Empresa and Sucursal. Its Refresh method reloads an entity, and any
 * navigation properties the caller lists, from the database and marks them unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using System.Linq.Expressions;
using MileLio.Commons.Interfaces;
using System.Reflection;
using System.Diagnostics;

namespace MileLio.Common.BL
{
    public abstract partial class BLManager
    {
        public Usuario CallerUser { get; set; }
        protected const string EntityNotExist = "entityNotExists";

        protected MileLioEntities Context;

        protected Empresa Empresa { get; set; }
        protected Sucursal Sucursal { get; set; }

        [DebuggerStepThrough]
        public BLManager(MileLioEntities context, Usuario usuario, Empresa empresa, Sucursal sucursal)
        {
            Context = context;
            CallerUser = usuario;
            Empresa = empresa;
            Sucursal = sucursal;

            // Only the user is checked here, so a null context, Empresa or Sucursal is accepted
            // and fails later at first use, for example in Refresh.
            if (CallerUser == null)
            {
                throw new ErrorDeProgramacionException("NO SE LE SETEÓ EL USUARIO AL MANAGER!");
            }
        }

        public void Refresh<T>(T entity, params Expression<Func<T, object>>[] propertiesToRefresh) where T : ISTEntity, IObjectWithChangeTracker
        {
            // The root entity is reloaded only when it is attached to this context. A detached
            // entity skips this step, but its listed properties are still processed. StoreWins
            // overwrites in-memory values with database values, and AcceptChanges then clears the
            // change tracker so the reloaded state does not count as modified.
            if (Context.ObjectStateManager.TryGetObjectStateEntry(entity, out var entry))
            {
                Context.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, entity);
                entity.AcceptChanges();
            }

            if (propertiesToRefresh != null)
            {
                foreach (Expression<Func<T, object>> prop in propertiesToRefresh)
                {
                    // Each expression becomes a property name that is looked up on the runtime
                    // type, so a name with no matching public property raises a programming-error
                    // exception.
                    string prpName = MileLio.Commons.Utils.StringUtils.ParamAsString(prop);
                    PropertyInfo pi = entity.GetType().GetProperty(prpName);

                    if (pi == null)
                    {
                        throw new ErrorDeProgramacionException("No se encontró la propiedad " + prpName + " en la entidad " + entity.GetType().Name);
                    }
                    
                    object prpVal = pi.GetValue(entity, null);

                    // For collections, only items attached with an entity key are refreshed, so
                    // new unsaved items are left untouched. A null property value skips both
                    // branches.
                    if (prpVal is IList)
                    {
                        IList prpList = new List<ISTEntity>();
                        foreach (object item in (prpVal as IList))
                            if (Context.ObjectStateManager.TryGetObjectStateEntry(item, out var ose) && ose.EntityKey != null) prpList.Add(item);
                        Context.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, prpList);
                        foreach (IObjectWithChangeTracker item in prpList)
                            if (item != null) item.AcceptChanges();
                    }
                    else
                    {   
                        // A single reference is refreshed only if it tracks changes and is
                        // attached with a key. Otherwise it is skipped silently.
                        if (prpVal is IObjectWithChangeTracker && Context.ObjectStateManager.TryGetObjectStateEntry(prpVal, out var ose) && ose.EntityKey != null)
                        {
                            Context.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, prpVal);
                            (prpVal as IObjectWithChangeTracker).AcceptChanges();
                        }
                    }
                }
            }
        }
    }
}
