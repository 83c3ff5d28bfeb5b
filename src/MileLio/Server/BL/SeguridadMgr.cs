/*
 * Server-side manager for employees, employee-type changes, function groupers and security
 * permissions, working on the shared entity context passed to the base class. The instance methods
 * that write only stage inserts, updates and deletes through Context.ApplyChanges or DeleteObject,
 * and nothing here saves, so committing is left to whoever owns the context. Searches turn
 * key/value filters into an Entity SQL where clause with named parameters. The static permission
 * helpers walk the structure hierarchy upward through ConfiguracionCommonMgr.GetParentEstructura
 * until it returns null.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Reflection;
using System.Data;
using System.Linq.Expressions;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using MileLio.Entities;
using MileLio.Entities.Utils;
using MileLio.Common.BL;
using MileLio.Commons;
using System.Data.Entity.Core.Objects;

namespace MileLio.Server.BL
{
    internal class SeguridadMgr : ServerBLManager
    {
        internal SeguridadMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal)
        {
        }
        internal List<T> SearchEmpleadoByFields<T>(List<KeyValuePair<String, String>> filters, String[] propertiesToInclude)
            where T : ISTEntity
        {
            //Si aqui falla mirar en el Context.cs si no hay un EntitySetName 
            String entitySet = typeof(T).Name.GetEntitySetName(Context);
            if (String.IsNullOrEmpty(entitySet))
            {
                throw new ErrorDeProgramacionException(" NO SE ENCONTRO EL ENTITY SET NAME (" + typeof(T).Name + ")");
            }
            String filter = "";
            List<ObjectParameter> parameters = new List<ObjectParameter>();

            for (int i = 0; i < filters.Count; i++)
            {
                KeyValuePair<String, String> pair = filters[i];
                if (!String.IsNullOrEmpty(pair.Value))
                {
                    // The key is placed straight into the query text, so only plain property paths
                    // are accepted.
                    if (!IsValidPropertyPath(pair.Key))
                    {
                        throw new ErrorDeProgramacionException(" CAMPO DE FILTRO INVALIDO (" + pair.Key + ")");
                    }
                    Object paramValue = null;
                    try
                    {
                        // Only a FormatException falls back to the text comparison below.
                        decimal decColValue = Convert.ToDecimal(pair.Value);
                        filter += " AND it." + pair.Key + " = @PARAM_" + i;
                        paramValue = decColValue;
                    }
                    catch (FormatException)
                    {
                        filter += " AND ToUpper(it." + pair.Key + ") LIKE @PARAM_" + i;//LIKE >>>{0}%<<<
                        // The value is upper-cased to match ToUpper on the column, and the
                        // trailing % turns the comparison into a starts-with match.
                        paramValue = pair.Value.ToUpper() + "%";
                    }
                    parameters.Add(new ObjectParameter("PARAM_" + i, paramValue));
                }
            }

            // Types with a Borrado property get only rows that are not soft-deleted.
            if (typeof(T).GetProperty("Borrado") != null)
            {
                filter = filter + " AND it.Borrado = @borrado";
                parameters.Add(new ObjectParameter("borrado", false));
            }
            if (filter.Trim() != "")
            {
                // Every clause starts with " AND", so dropping the first four characters removes
                // the leading connector.
                filter = filter.Substring(4);
            }

            ObjectQuery<T> query = null;
            //all
            if (filter.Trim().Equals(""))
            {
                // With no clauses at all, the whole entity set is returned.
                query = Context.CreateQuery<T>(entitySet).OfType<T>();
            }
            else
            {
                query = Context.CreateQuery<T>(entitySet).OfType<T>().Where(filter, parameters.ToArray());
            }
            if (propertiesToInclude != null)
            {
                // Each path is added as an eager-load include on the same query.
                for (int i = 0; i < propertiesToInclude.Length; i++)
                {
                    query = query.Include(propertiesToInclude[i]);
                }
            }
            //Ojo con esto porque me sobreescribia los datos en memoria
            return query.Execute(MergeOption.OverwriteChanges).ToList(); ;
        }

        /// <summary>
        /// Accepts a non-empty key made only of letters, digits, underscores and dots. For example,
        /// "Persona.Nombre" passes, while "Nombre OR 1=1" fails because of its spaces and the =
        /// sign.
        /// </summary>
        private static bool IsValidPropertyPath(String key)
        {
            return !String.IsNullOrEmpty(key) && key.All(ch => Char.IsLetterOrDigit(ch) || ch == '_' || ch == '.');
        }

        /// <summary>
        /// idSucursal is used only when the employee brings a new user. In that case e.TipoEmpleado
        /// must be set, because its ID is read.
        /// </summary>
        internal void SaveEmpleado(Empleado e, EntityID<Sucursal> idSucursal = null)
        {
            if (e.User != null && e.User.IsNewEntity())
            {
                // A new user gets a home gadget window, numbered -1111, with an empty layout.
                e.User.GadgetWindows.Add(new GadgetWindowUsuario()
                {
                    Nombre = Messages.HomeGadgetWindowName,
                    Numero = -1111,
                    Layout = ""
                });

                if (idSucursal != null)
                {
                    // Records the employee as fixed staff of the given branch, starting on the
                    // employee's work start date.
                    var sucEmp = new SucursalEmpleadosFijos()
                    {
                        IDSucursal = idSucursal.ID,
                        Empleado = e,
                        FechaComienzoCargo = e.FechaInicioTrabajo,
                        IDTipoEmpleado = e.TipoEmpleado.ID
                    };
                    Context.ApplyChanges(sucEmp);
                }
            }

            if (e.IsNewEntity())
            {
                // For a new employee, the first retail end client with the same identity document
                // has its document type switched to DNI if it was anything else.
                ClienteFinalRetail makeCliFinList = Context._EmptyClienteFinalRetail.Where(x => x.DocumentoIdentidad.Equals((String)e.DocumentoIdentidad)).FirstOrDefault();

                if (makeCliFinList != null && makeCliFinList.IDTipoDocIdentidad != (long)TipoDocIdentidad.DNI)
                {
                    makeCliFinList.IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI;
                    Context.ApplyChanges(makeCliFinList);
                }

            }

            // The employee is staged last, after any related objects above.
            Context.ApplyChanges(e);
        }

        internal List<CambioTipoEmpleadoSelectionData> GetCambiosTipoEmpleado()
        {
            // TodasLasSucursales is true when TipoSucursal is false. The branch name is filled in
            // afterwards, so it is not part of the projection.
            var CamTipEmpleados = Context.CambioTipoEmpleadoSet.Select(cte => cte).Select(cte => new CambioTipoEmpleadoSelectionData
            {
                ID = cte.IDCambioTipoEmpleado,
                NombreTipoEmpleadoDesde = cte.TipoEmpleadoDesde.Nombre,
                NombreTipoEmpleadoHasta = cte.TipoEmpleadoHasta.Nombre,
                DiasCambio = cte.DiasCambio,
                IdSucursal = cte.IDSucursal,
                TodasLasSucursales = cte.TipoSucursal == false
            }).ToList();

            var idsSucursal = CamTipEmpleados.Where(x => x.IdSucursal.HasValue).Select(x => x.IdSucursal).Distinct();
            // Loads the names of all referenced branches in one query, keyed by IDSucursal.
            var nombreSucursal = Context.EmptySucursalSet.Where(x => idsSucursal.Contains(x.IDSucursal)).Select(x => new { x.IDSucursal, x.Nombre }).ToDictionary(x => x.IDSucursal);

            // The indexer expects every referenced branch to be present in EmptySucursalSet.
            CamTipEmpleados.Where(x => x.IdSucursal.HasValue).ToList().ForEach(x => x.NombreSucursal = nombreSucursal[x.IdSucursal.Value].Nombre);
            // Rows with no branch are shown as applying to all branches.
            CamTipEmpleados.Where(x => !x.IdSucursal.HasValue).ToList().ForEach(x => x.NombreSucursal = "TODAS");
            return CamTipEmpleados;
        }

        internal void DeleteCambioTipoEmpleado(long idCambioTipoEmpleado)
        {
            // Throws EntityNotFoundException when the id does not exist. Otherwise the row is only
            // marked for deletion.
            var camTipEmp = Context.EmptyCambioTipoEmpleadoSet.Where(x => x.IDCambioTipoEmpleado == idCambioTipoEmpleado).FirstOrDefault();
            if (camTipEmp == null)
            {
                throw new EntityNotFoundException(typeof(CambioTipoEmpleado), idCambioTipoEmpleado);
            }
            Context.DeleteObject(camTipEmp);
        }


        internal List<FuncionAgrupador> GetAllFuncionAgrupadorRoot()
        {
            // Roots are groupers with no parent. Each root has its whole subtree loaded before it
            // is returned.
            var query = Context.FuncionAgrupadorSet.Where(f => f.FuncionAgrupadorPadre == null).ToList();
            query.ForEach(x => LoadFuncionAgrupadorPrivate(x));
            return query;
        }

        /// <summary>
        /// Loads Funciones and the child groupers only when they are not yet loaded, then recurses
        /// depth-first into every child.
        /// </summary>
        void LoadFuncionAgrupadorPrivate(FuncionAgrupador func)
        {
            Context.LoadPropertiesIfNull(func, x => x.Funciones);
            Context.LoadPropertiesIfNull(func, x => x.FuncionesAgrupadoresHijos);
            foreach (FuncionAgrupador funAgr in func.FuncionesAgrupadoresHijos)
            {
                LoadFuncionAgrupadorPrivate(funAgr);
            }
        }


        /// <summary>
        /// Returns the union of the functions from the roles of every permission granted on e or on
        /// any of its ancestors. The HashSet removes a function that several roles or levels share.
        /// For example, a role with {A,B} on a location and a role with {B,C} on its parent give
        /// {A,B,C}.
        /// </summary>
        internal static List<Funcion> GetFunciones(List<PermisoSeguridad> permisos, ISTEntity e)
        {
            HashSet<Funcion> res = new HashSet<Funcion>();
            while (e != null)
            {
                Entidad entidad = ConfiguracionCommonMgr.EstructuraToEntidad(e);
                //Obtengo todos los permisos para la estructura (loc, dist, etc) actual
                permisos.Where(v => v.Entidad == entidad && v.IDEntidad == e.ID)
                    //Agrego todos los roles de loos permisos anteriores
                    .ToList().ForEach(p =>
                    {
                        //A todos los roles de los permisos le agrego todas las funciones al conjunto de funciones
                        p.Rol.Funciones.ToList().ForEach(f => { res.Add(f); });
                    });
                //Obtengo la padre de la estructura actual (subo un nivel) y repito, recorriendo la jerarquia.
                e = ConfiguracionCommonMgr.GetParentEstructura(e);
            }
            return res.ToList();
        }
        /// <summary>
        /// Only permissions given directly on e. Inherited ones are not included.
        /// </summary>
        public static List<PermisoSeguridad> GetPermisosEntidad(ISTEntity e, List<PermisoSeguridad> permisos)
        {
            Entidad entidad = ConfiguracionCommonMgr.EstructuraToEntidad(e);
            //Obtengo todos los permisos para la estructura (loc, dist, etc) actual
            return permisos.Where(v => v.Entidad == entidad && v.IDEntidad == e.ID).ToList();
        }
        /// <summary>
        /// Collects the permissions of every ancestor of e, with duplicates removed.
        /// </summary>
        public static List<PermisoSeguridad> GetPermisosHeredadosEntidad(ISTEntity e, List<PermisoSeguridad> permisos)
        {
            HashSet<PermisoSeguridad> res = new HashSet<PermisoSeguridad>();
            // Starting from the parent leaves out e's own permissions, which GetPermisosEntidad
            // returns.
            e = ConfiguracionCommonMgr.GetParentEstructura(e);
            while (e != null)
            {
                Entidad entidad = ConfiguracionCommonMgr.EstructuraToEntidad(e);
                //Obtengo todos los permisos para la estructura (loc, dist, etc) actual
                permisos.Where(v => v.Entidad == entidad && v.IDEntidad == e.ID)
                    .ToList().ForEach(p =>
                    {
                        res.Add(p);
                    });
                e = ConfiguracionCommonMgr.GetParentEstructura(e);
            }
            return res.ToList();
        }

        /// <summary>
        /// Deletions run first and are matched by IDPermisoSeguridad. A null or empty id list skips
        /// that step.
        /// </summary>
        internal void SavePermisosSeguridad(List<long> idsPermisosSeguridadtoDelete, List<PermisoSeguridad> toAdd)
        {
            if (idsPermisosSeguridadtoDelete != null && idsPermisosSeguridadtoDelete.Any())
            {
                foreach (PermisoSeguridad seg in Context.EmptyPermisoSeguridadSet.Where(x => idsPermisosSeguridadtoDelete.Contains(x.IDPermisoSeguridad)).ToList())
                {
                    Context.DeleteObject(seg);
                }
            }
            if (toAdd != null)
            {
                foreach (PermisoSeguridad ps in toAdd)
                {
                    // A fresh PermisoSeguridad is built from the scalar fields and referenced ids,
                    // so the object passed in is never attached to the context itself.
                    PermisoSeguridad pSeg = (new PermisoSeguridad
                    {
                        Entidad = ps.Entidad,
                        IDUnidadGestion = ps.ReferenceNulleableID(x => x.UnidadGestion),
                        IDUsuario = ps.ReferenceID(x => x.Usuario),
                        IDRol = ps.ReferenceID(x => x.Rol),
                        IDEntidad = ps.IDEntidad,
                    });

                    Context.ApplyChanges(pSeg);
                }
            }
        }
    }
}
