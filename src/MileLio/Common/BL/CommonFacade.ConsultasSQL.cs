/*
 * Lists the saved SQL queries the caller may run, fetches one query with its parameters by name or
 * by internal id, and executes a query against a data context. The listing loads all query
 * summaries and the caller's permission rows once. It then keeps a query when it has no authorized
 * roles, or when the caller holds one of them in the narrowest scope available. Execution turns
 * typed parameter instances into stored-procedure parameters and flattens the query text by
 * cutting "--" comments and line breaks. It rewrites {name} and bracketed tokens into @-parameters
 * or generated column lists, adds session parameters, runs the text and sends any error through
 * BLExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using MileLio.Common.BL.Utils;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Consultas

        /// <summary>
        /// Returns the subset of query summaries visible to CallerUser, in the order the context
        /// yields them.
        /// </summary>
        public List<ConsultaSQLSeleccionData> GetAllConsultasSQLHabilitadasUsuario()
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    SeguridadCommonMgr mgr = new SeguridadCommonMgr(ctx, this.CallerUser, this.Empresa, this.Sucursal);
                    // Permission rows are read once before the loop and handed to every role check
                    // below.
                    List<PermisoSeguridad> permisosUsuario = ctx.EmptyPermisoSeguridadSet.Where(x => x.IDUsuario == CallerUser.ID).ToList();                    

                    // All query rows are projected, with their role ids and view names, before any
                    // filtering, and the authorization filter then runs in memory.
                    List<ConsultaSQLSeleccionData> consultas = ctx.ConsultaSQLSet.Select(x => new ConsultaSQLSeleccionData()
                    {
                        Nombre = x.Nombre,
                        RolesAutorizados = x.RolesAutorizados.Select(y=>y.IDRol),
                        Grupo = x.Grupo, 
                        SubGrupo = x.SubGrupo, 
                        HabilitadaSales = x.HabilitadaSales,
                        Descripcion = x.Descripcion,
                        EsPrincipal = x.EsPrincipal,
                        EsReadonly = x.EsReadonly,
                        ID = x.IDConsultaSQL,
                        Views = x.Views.Select(y => new ConsultaSQLViewSelectionData
                        {
                            ID = y.IDConsultaSQLView,
                            Nombre = y.Nombre,
                        }),
                        FechaCreacion = x.FechaCreacion,
                        IDInternoR2B = x.IDInternoR2B
                    }).ToList();
                    
                    List<ConsultaSQLSeleccionData> res = new List<ConsultaSQLSeleccionData>(consultas.Count);
                    //Se elimiinan las que no estén autorizadas de la lista
                    ISTEntity autorizationScope = Sucursal ?? (ISTEntity)Empresa ?? (ISTEntity)GrupoComercial;                    
                    // The scope is the branch when set, otherwise the company, otherwise the
                    // commercial group.
                    foreach (ConsultaSQLSeleccionData consulta in consultas)
                    {
                        // A query with no authorized roles is open to every user.
                        if (consulta.RolesAutorizados.Any())
                        {
                            foreach (long idRol in consulta.RolesAutorizados)
                            {
                                // The first matching role adds the query and breaks, so a query is
                                // never added twice even when the user holds several of its roles.
                                if (mgr.UsuarioTieneRol(new EntityID<Rol>(idRol), autorizationScope, permisosUsuario))
                                {
                                    res.Add(consulta);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Unrestricted queries are kept without any role check.
                            res.Add(consulta);
                        }
                    }

                    return res;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Matching is case-insensitive because both sides are uppercased, and null is returned
        /// when no query matches. Parametros is loaded eagerly because the context is disposed when
        /// the method returns.
        /// </summary>
        public ConsultaSQL GetConsultaSQLByName(string queryName)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    return ctx.ConsultaSQLSet.Include(x => x.Parametros).Where(x => x.Nombre.ToUpper().Equals(queryName.ToUpper())).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the first query whose IDInternoR2B equals idInterno, with Parametros loaded
        /// eagerly, or null when there is none.
        /// </summary>
        public ConsultaSQL GetConsultaSQLByIDInternoR2B(long idInterno)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    return ctx.ConsultaSQLSet.Include(x => x.Parametros).Where(x => x.IDInternoR2B == idInterno).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds the parameter list and the executable text, then returns the result of
        /// ctx.ExecuteQuery as a DataTable.
        /// </summary>
        public DataTable ExecuteConsulta(ConsultaSQL Consulta, List<ConsultaSQLParamInstance> parameters)
        {
            // Declared outside the try so the catch can attach the text built so far to the error.
            String QueryExecuted = "";
            try
            {                    
                // Server-type queries use the main server connection string, and all others pass
                // null to CreateNewContext.
                String ctxConnStr = Consulta.TipoConexionServidor ? this.GetMainServerConnectionString() : null;
                
                using (var ctx = CreateNewContext(ctxConnStr))
                {
                    // Both column lists are built before the text is rewritten, so they can
                    // replace their tokens at the end.
                    String valoresCategoriasQuery = GetCategoriaValoresColumnsStringForConsultaSQL(ctx);
                    String codigosCategoriasQuery = GetCategoriaCodigosColumnsStringForConsultaSQL(ctx);

                    List<StoredProcedureParameter> storedParams = new List<StoredProcedureParameter>();
                 
                    // A null list is treated as an empty list, so only the session parameters are
                    // sent.
                    if (parameters == null)
                    {
                        parameters = new List<ConsultaSQLParamInstance>();
                    }
                    foreach (ConsultaSQLParamInstance param in parameters)
                    {
                        String paramName = param.Parameter.Nombre;
                        object paramValue = null;
                        DbType dbType = DbType.String;
                        // Each declared type fixes the DbType, and a null value becomes a typed
                        // null. For example, NUMERO_ENTERO with value "42" gives 42 as Int32.
                        switch (param.Parameter.Tipo)
                        {
                            case TipoParametroConsultaSQL.TEXTO:
                            case TipoParametroConsultaSQL.SELECCION_TEXTO_NO_CONFIGURABLE:
                            case TipoParametroConsultaSQL.FECHA_CON_FORMATO:
                                paramValue = param.Value != null ? param.Value : null;
                                dbType = DbType.String;
                                break;
                            case TipoParametroConsultaSQL.NUMERO_ENTERO:
                                paramValue = (param.Value != null) ? Convert.ToInt32(param.Value) : (int?)null;
                                dbType = DbType.Int32;
                                break;
                            case TipoParametroConsultaSQL.NUMERO_GRANDE:
                                paramValue = (param.Value != null) ? Convert.ToInt64(param.Value) : (long?)null;
                                dbType = DbType.Int64;
                                break;
                            case TipoParametroConsultaSQL.FECHA:
                            case TipoParametroConsultaSQL.FECHA_HORA:
                                paramValue = (param.Value != null) ? Convert.ToDateTime(param.Value) : (DateTime?)null;
                                dbType = DbType.DateTime;
                                break;
                            case TipoParametroConsultaSQL.NUMERO_DECIMAL:
                                paramValue = (param.Value != null) ? Convert.ToDecimal(param.Value) : (decimal?)null;
                                dbType = DbType.Decimal;
                                break;
                            case TipoParametroConsultaSQL.SI_NO:
                                paramValue = (param.Value != null) ? Convert.ToBoolean(param.Value) : (bool?)null;
                                dbType = DbType.Boolean;
                                break;
                            // An entity selection may arrive as selection data, as an entity or as
                            // a raw number, and in each case it is sent as an Int64 id.
                            case TipoParametroConsultaSQL.SELECCION_ENTIDAD:
                                if (param.Value == null)
                                {
                                    paramValue = null;
                                }
                                else if (param.Value is EntitySelectionData)
                                {
                                    paramValue = (param.Value as EntitySelectionData).ID;
                                }
                                else if (param.Value is ISTEntity)
                                {
                                    paramValue = (param.Value as ISTEntity).ID;
                                }
                                else
                                {
                                    paramValue = Convert.ToInt64(param.Value);
                                }
                                dbType = DbType.Int64;
                                break;
                            // A type without a case throws, and the catch rethrows the exception
                            // through the handler.
                            default:
                                throw new Exception(StringUtils.FormatString("No se definió el CASE para el tipo de parámetro {0}", param.Parameter.Tipo));
                        }
                        // The parameter name has no "@", and it lines up with the text because
                        // {Nombre} becomes @Nombre further down.
                        storedParams.Add(new StoredProcedureParameter(paramName, paramValue, dbType, param.Parameter.IsNulleable, System.Data.ParameterDirection.Input));                        
                    }

                    //Unificamos la consulta
                    String[] fullQuery = Consulta.Query.Split(new string[] { "\n" }, StringSplitOptions.None);

                    // Each line is cut at its first "--" and the pieces are joined with spaces.
                    // For example, "SELECT a -- total" gives "SELECT a  ".
                    foreach (string query in fullQuery)
                    {
                        if (query.Contains("--"))
                            QueryExecuted += query.Substring(0, query.IndexOf("--")) + " ";
                        else
                            QueryExecuted += query + " ";
                    }

                    // Splitting on "\n" leaves the "\r" of CRLF lines behind, and that character
                    // is blanked here.
                    QueryExecuted = QueryExecuted.Replace("\n", " ");
                    QueryExecuted = QueryExecuted.Replace("\r", " ");
                    // Together with the next line, this turns "{Desde}" into "@Desde", matching
                    // the parameter added above.
                    QueryExecuted = QueryExecuted.Replace("{", "@");
                    QueryExecuted = QueryExecuted.Replace("}", "");
                    // These tokens map to the session parameters added below, and the names must
                    // match exactly as spelled.
                    QueryExecuted = QueryExecuted.Replace("[NOW]", "@NOW");
                    QueryExecuted = QueryExecuted.Replace("[IDUsuario]", "@CALLER_USER");
                    QueryExecuted = QueryExecuted.Replace("[IDEmpresa]", "@LOGED_EMPRESA");
                    QueryExecuted = QueryExecuted.Replace("[IDSucursal]", "@LOGGED_SUCURSAL");
                    QueryExecuted = QueryExecuted.Replace("[IDPOS]", "@LOGGED_POS");
                    // These tokens are replaced by the generated column lists, not by parameters.
                    QueryExecuted = QueryExecuted.Replace("[GetCategoriaCodigos()]", codigosCategoriasQuery);
                    QueryExecuted = QueryExecuted.Replace("[GetCategoriaValores()]", valoresCategoriasQuery);

                    // NOW carries the current local time declared as DbType.Date, and CALLER_USER
                    // is required.
                    storedParams.Add(new StoredProcedureParameter("NOW", DateTime.Now, System.Data.DbType.Date, false, System.Data.ParameterDirection.Input));
                    storedParams.Add(new StoredProcedureParameter("CALLER_USER", (object)this.CallerUser.ID, System.Data.DbType.Int64, false, System.Data.ParameterDirection.Input));
                    // Company, branch and POS may be absent, so these three are marked nullable
                    // and receive null.
                    storedParams.Add(new StoredProcedureParameter("LOGED_EMPRESA", (object)Empresa?.ID, System.Data.DbType.Int64, true, System.Data.ParameterDirection.Input));
                    storedParams.Add(new StoredProcedureParameter("LOGGED_SUCURSAL", (object)Sucursal?.ID, System.Data.DbType.Int64, true, System.Data.ParameterDirection.Input));
                    storedParams.Add(new StoredProcedureParameter("LOGGED_POS", (object)Pos?.ID, System.Data.DbType.Int64, true, System.Data.ParameterDirection.Input));
                    //Ejecutamos sql

                    return ctx.ExecuteQuery(QueryExecuted, storedParams.ToArray());
                }                
            }
            catch (Exception ex)
            {                
                // The rewritten query text is included in the error information.
                throw BLExceptionHandler.HandleExceptionInfo(ex, "Query = " + QueryExecuted);
            }
        }
        
        

        /// <summary>
        /// Builds the category-value column list from the database on the first call and caches it
        /// in the static field for all later calls.
        /// </summary>
        private static string GetCategoriaValoresColumnsStringForConsultaSQL(MileLioEntities ctx)
        {
            var sb = new StringBuilder();
            if (_ValoresColumnsStringForConsultaSQL == null)
            {
                // Distinct category rows select their source alias: SKU_All_Categorias when the
                // category defines the SKU, otherwise Producto_All_Categorias.
                foreach (var cat in ctx.EmptyEstructuraUnidadGestionSet.Select(x => new
                {
                    IDCategoria = x.IDCategoria,
                    Nombre = x.Categoria.Nombre,
                    DefineSKU = x.DefineSKU
                }).Distinct().ToList())
                {
                    // For example, category 7 named "Color" that defines the SKU gives
                    // "SKU_All_Categorias.NOM_CAT_7 [Color],\r\n". Any "]" in a name is doubled to
                    // keep the bracketed alias valid.
                    sb.Append(
                        StringUtils.FormatString("{0}.NOM_CAT_{1} [{2}],\r\n",
                        cat.DefineSKU ? "SKU_All_Categorias" : "Producto_All_Categorias",
                        cat.IDCategoria,
                        cat.Nombre?.Replace("]", "]]")));
                }
                // Any appended entry makes the length exceed 1, and an empty result caches "" so
                // the query is not repeated.
                if (sb.Length > 1)
                {
                    // Removes the trailing ",\r\n" of the last entry.
                    _ValoresColumnsStringForConsultaSQL = sb.ToString().Remove(sb.Length - 3, 3);//Quitamos el último caracter, que es inecesario y una coma
                }
                else
                {
                    _ValoresColumnsStringForConsultaSQL = "";
                }
            }
            // Later calls return the cached text without touching ctx.
            return _ValoresColumnsStringForConsultaSQL;
        }

        #endregion
    }
}
