using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Entities;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using System.Reflection;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Este sería el tipo de negocio que mas o menos teniamos antes con la stfacade generica
    /// </summary>
    public partial class GenericCommonMgr :BLManager
    {
        public GenericCommonMgr(MileLioEntities context,Usuario callerUser,Empresa empresa,Sucursal sucursal)
            :base   (context,callerUser,empresa,sucursal)
        { }

        public List<T> GetAllObject<T>(bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            return GetAllObjectPrivate<T>(false, propertiesAsIncludes, properties.ParamsAsString());
        }

      
        public List<T> GetAllEmptyObject<T>(bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
         where T : class, ISTEntity
        {
            return GetAllObjectPrivate<T>(true, propertiesAsIncludes, properties.ParamsAsString());

        }

        private List<T> GetAllObjectPrivate<T>(bool useEmptySets, bool propertiesAsIncludes = true, params string[] properties) 
            where T : class, ISTEntity
        {
            ObjectQuery<T> query = null;

            if (!useEmptySets)
            {
                query = (ObjectQuery<T>)Context.GetType().GetProperty(typeof(T).Name + "Set").GetValue(Context,null);
            }
            else
            {
                query = (ObjectQuery<T>)Context.GetType().GetProperty("Empty" + typeof(T).Name + "Set").GetValue(Context,null);  
            }

            query = query.FilterEmpresaAndBorrados(Empresa);

            if ((properties != null) & propertiesAsIncludes)
            {
                properties.ToList().ForEach(x => query = query.Include(x));
            }

            var res = query.Execute(MergeOption.OverwriteChanges).ToList();

            if (res != null && properties != null && !propertiesAsIncludes)
            {
                Context.LoadCollectionPropertiesIfNull(res, properties);
            }

            return (res );

        }

        public List<T> GetAllLogicDeletedObjects<T>()
            where T : class, ISTEntity
        {
            if (typeof(T).GetProperty("Borrado") == null)
            {
                throw new ErrorDeProgramacionException("La Entidad " + typeof(T).Name + " no utiliza borrado lógico");
            }
            return ((ObjectQuery<T>)Context.GetType().GetProperty("_" + typeof(T).Name + "Set").GetValue(Context,null)).FilterEmpresa(this.Empresa).Execute(MergeOption.OverwriteChanges).ToList();
        }

        public T GetObjectByID<T>(long id, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            return GetObjectByIDPrivate<T>(id,Context,this.Empresa, false, propertiesAsIncludes, properties.ParamsAsString());

        }

        public T GetEmptyObjectByID<T>(long id, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {

            return GetObjectByIDPrivate<T>(id,Context,this.Empresa, true, propertiesAsIncludes, properties.ParamsAsString());
        }

        internal static T GetObjectByID<T>(long id,ObjectContext context,Empresa empresa, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties) 
            where T : class
        {
            return GetObjectByIDPrivate<T>(id, context, empresa, false, propertiesAsIncludes, properties.ParamsAsString());
        }

        internal static T GetEmptyObjectByID<T>(long id, ObjectContext context, Empresa empresa, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class
        {

            return GetObjectByIDPrivate<T>(id,context, empresa, true, propertiesAsIncludes, properties.ParamsAsString());
        }



        private static T GetObjectByIDPrivate<T>(long id, ObjectContext context,Empresa empresa, bool useEmptySets, bool propertiesAsIncludes = true, params string[] properties) 
            where T : class
        {
            if (!typeof(ISTEntity).IsAssignableFrom(typeof(T)))
            {
                throw new ErrorDeProgramacionException("Se llamo al metodo GetObjectByID con un tipo T que no es ISTEntity");
            }

            string idPropName = STEntityExtensions.GetStaticEntityIDPropertyName(typeof(T));
            ObjectQuery<T> query = null;

            if (!useEmptySets)
            {
                query = (ObjectQuery<T>)context.GetType().GetProperty(typeof(T).Name + "Set").GetValue(context, null);
            }
            else
            {
                query = (ObjectQuery<T>)context.GetType().GetProperty("Empty" + typeof(T).Name + "Set").GetValue(context, null);
            }
            query = query.FilterEmpresaAndBorrados(empresa).Where("it." + idPropName + " = @id", new ObjectParameter("id", id));

            if ((properties != null) & propertiesAsIncludes)
            {
                properties.ToList().ForEach(x => query = query.Include(x));
            }

            var resultList = query.Execute(MergeOption.OverwriteChanges).ToList();
            var res = resultList.FirstOrDefault();
            if (res != null && properties != null && !propertiesAsIncludes)
            {
                context.LoadPropertiesIfNull(res, properties);
            }

            return res ;

        }

        public T GetObjectByCode<T>(string code, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
           where T : class, ISTEntity
        {
            return GetObjectByCodePrivate<T>(code,false, propertiesAsIncludes, properties.ParamsAsString());
        }

        public T GetEmptyObjectByCode<T>(string code, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            return GetObjectByCodePrivate<T>(code, true, propertiesAsIncludes, properties.ParamsAsString());

        }


        private T GetObjectByCodePrivate<T>(string code,bool useEmptySets, bool propertiesAsIncludes = true, params string[] properties) 
            where T : class, ISTEntity
        {
           
            if (typeof(T).GetProperty("Codigo") == null)
            {
                throw new ErrorDeProgramacionException(" SE PASO UN NOMBDE DE TIPO QUE NO TIENE EL ATRIBUTO CODIGO (" + typeof(T).Name + ")");
            }
            ObjectQuery<T> query = null;

            if (!useEmptySets)
            {
                query = (ObjectQuery<T>)Context.GetType().GetProperty(typeof(T).Name + "Set").GetValue(Context,null);
            }
            else
            {
                query = (ObjectQuery<T>)Context.GetType().GetProperty("Empty" + typeof(T).Name + "Set").GetValue(Context,null);                                                                                            
            }

            query = query.FilterEmpresaAndBorrados(Empresa).Where("ToUpper(it.Codigo) = @codigo", new ObjectParameter("codigo", code.ToUpper()));

            if ((properties != null) & propertiesAsIncludes)
            {
                properties.ToList().ForEach(x => query = query.Include(x));
            }
            var resultList = query.Execute(MergeOption.OverwriteChanges).ToList();
            var res = resultList.FirstOrDefault();
            if (res != null && properties != null && !propertiesAsIncludes)
            {
                  Context.LoadPropertiesIfNull(res, properties);
            }

            return  res;

        }


        public void DeleteObject(ISTEntity obj)
        {
            var stObj = obj as IObjectWithChangeTracker;
            if (stObj != null)
            {
                if (stObj.ChangeTracker.State == ObjectState.Deleted)
                {
                    return;
                }
                var empPropInfo = stObj.GetType().GetProperty("Empresa");
                if (Empresa != null && empPropInfo != null)
                {
                    var empEnt = empPropInfo.GetValue(stObj, null) as Empresa;
                    if (empEnt != null )
                    {
                        if (!empEnt.Equals(Empresa))
                        {
                            throw new InvalidOperationException("ERROR DE PROPGRAMACION: se trató el eliminar (generic) una entity con empresa diferente a la empresa del manager");                              
                        }
                    }
                }

                var propInfo = stObj.GetType().GetProperty("Borrado");
                if (propInfo != null)
                {
                    propInfo.SetValue(stObj, true, null);
                }
                else
                {
                    stObj.MarkAsDeleted();
                }

                this.Context.ApplyChanges(stObj);
            }
            else
            {
                throw new ErrorDeProgramacionException("Llamado a DeleteObject con NULL");
            }
        }

        public Empleado GetEmpleadoByID(long id)
        {
            return Context.EmpleadoSet.Include(x=>x.Empresa).Include(x=>x.TipoDocIdentidad).Include(x=>x.CategoriaCliente).Include(x=>x.Direcciones).Include(x=>x.EMPLEADO_LIMITES_UG[0].UnidadGestion).Include(x=>x.EMPLEADO_LIMITES_UG[0].Empleado).Where(x=>x.IDCliente == id).FirstOrDefault();
        }

        public void RealDeleteEntity(ISTEntity obj)
        {
            if (obj == null)
            {
                throw new BusinessException(ResourceHelper.FormatMessage(EntityNotExist, obj, (object)null), ExceptionType.INFORMATION);
            }
            else
            {
                try
                {
                    (obj as IObjectWithChangeTracker).MarkAsDeleted();
                    Context.ApplyChanges(obj as IObjectWithChangeTracker);
                }
                catch (Exception e)
                {
                    throw new BusinessException(ResourceHelper.FormatMessage("couldNotDelete", obj, obj), e, ExceptionType.VALIDATION);
                }

            }

        }

        /// <summary>
        /// Recupera una Enitty borrada logicamente 
        /// </summary>
        public void RecoverDeletedEntity(ISTEntity obj)
        {
            if (obj == null)
            {
                throw new ErrorDeProgramacionException(" LLAMADO A RecoverDeletedEntity con NULL");
            }
            var propInfo = obj.GetType().GetProperty("Borrado");
            if (propInfo != null)
            {
                propInfo.SetValue(obj, false, null);
            }
            else
            {
                throw new ErrorDeProgramacionException(" " + obj.GetType().Name + " NO TIENE LA PROPERTY BORRADO");
            }
            Context.ApplyChanges(obj as IObjectWithChangeTracker);
        }

        public void DeleteObjectByID<T>(long id)
            where T : class, ISTEntity
        {
            T obj = GetObjectByID<T>(id);
            if( obj != null)
                DeleteObject(obj);
        }

    }
  
}
