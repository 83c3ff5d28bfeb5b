using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Commons.Interfaces;
using MileLio.Common.BL.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Root of the facade: the connection, the contexts and the state the server and branch facades
    /// set when they sign in.
    /// </summary>
    public partial class CommonFacade
    {
        /// <summary>
        /// Connection string of every context the facades create; null uses the configured one.
        /// </summary>
        public static string ConnectionString { get; set; }

        public virtual FacadeType FacadeType
        {
            get { return FacadeType.CommonFacade; }
        }

        /// <summary>True when the database holds more than one company.</summary>
        public bool EsMultiEmpresa { get; set; }

        public GrupoComercial GrupoComercial { get; set; }

        /// <summary>True when customer balances are read from every branch of the company.</summary>
        public bool ConsultarSaldosDeTodaLaEmpresa { get; set; }

        protected CommonFacade()
        {
        }

        /// <summary>
        /// Loads the user, and the company and branch when their ids are given.
        /// </summary>
        public CommonFacade(long userId, long? empresaId, long? sucursalId)
        {
            try
            {
                using (MileLioEntities ctx = CreateNewContext())
                {
                    CallerUser = ctx.EmptyUsuarioSet.First(x => x.IDUsuario == userId);
                    ctx.CallerUser = CallerUser;
                    var empresas = ctx.EmptyEmpresaSet.ToList();
                    if (empresaId.HasValue)
                        Empresa = empresas.First(x => x.IDEmpresa == empresaId.Value);
                    if (sucursalId.HasValue)
                        Sucursal = ctx.EmptySucursalSet.First(x => x.IDSucursal == sucursalId.Value);
                    EsMultiEmpresa = empresas.Count > 1;
                    ConsultarSaldosDeTodaLaEmpresa = Empresa == null || Empresa.Sucursales.Count > 1;
                    GrupoComercial = ctx.EmptyGrupoComercialSet.First();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// A context with no user on the given connection, else on ConnectionString, else on the
        /// configured one.
        /// </summary>
        public static MileLioEntities CreateEmptyContext(string connectionString = null)
        {
            connectionString = connectionString ?? ConnectionString;
            return connectionString == null ? new MileLioEntities() : new MileLioEntities(connectionString);
        }

        public static DateTime FechaActual()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// A context that carries the facade's user, company, branch and POS.
        /// </summary>
        protected virtual MileLioEntities CreateNewContext(string connectionString = null)
        {
            MileLioEntities ctx = CreateEmptyContext(connectionString);
            ctx.CallerUser = CallerUser;
            ctx.Empresa = Empresa;
            ctx.Sucursal = Sucursal;
            ctx.POS = Pos;
            return ctx;
        }

        /// <summary>
        /// Null here: this facade's own database is the main server's. The branch facade overrides it.
        /// </summary>
        protected virtual string GetMainServerConnectionString()
        {
            return null;
        }

        /// <summary>
        /// The helper's shared context when one is given, otherwise a new one that DisposeIfNeeded
        /// disposes.
        /// </summary>
        public MileLioEntities GetContext(QueryHelper qHelper = null, string connectionString = null, int? commandTimeout = null)
        {
            MileLioEntities ctx = qHelper != null ? qHelper.GetContext(CallerUser) : CreateNewContext(connectionString);
            if (commandTimeout.HasValue)
                ctx.CommandTimeout = commandTimeout.Value;
            return ctx;
        }

        /// <summary>Category column lists of the SQL queries, built once (CommonFacade.ConsultasSQL and .VistasInventariosYAsientos).</summary>
        private static string _ValoresColumnsStringForConsultaSQL;
        private static string _CodigosColumnsStringForConsultaSQL;

        public void DisposeIfNeeded(QueryHelper qHelper, MileLioEntities ctx)
        {
            DisposeIfNeededStatic(qHelper, ctx);
        }

        /// <summary>Disposes the context unless it is the helper's shared one.</summary>
        public static void DisposeIfNeededStatic(QueryHelper qHelper, MileLioEntities ctx)
        {
            if (qHelper == null && ctx != null)
                ctx.Dispose();
        }

        public DataTable ExecuteSelectSQL(string sql, string connectionString = null)
        {
            using (MileLioEntities ctx = CreateNewContext(connectionString))
            {
                return ctx.ExecuteQuery(sql);
            }
        }

        /// <summary>A new, closed connection to the facade's database.</summary>
        public SqlConnection GetSqlConnection()
        {
            using (MileLioEntities ctx = CreateNewContext())
            {
                return new SqlConnection(ctx.GetSqlConnection().ConnectionString);
            }
        }

        public List<T> GetAllObject<T>(QueryHelper qHelper = null, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetAllObject(propertiesAsIncludes, properties);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public List<T> GetAllEmptyObject<T>(QueryHelper qHelper = null, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetAllEmptyObject(propertiesAsIncludes, properties);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public T GetObjectByID<T>(long id, QueryHelper qHelper = null, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetObjectByID(id, propertiesAsIncludes, properties);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }

        public T GetEmptyObjectByID<T>(long id, QueryHelper qHelper = null, bool propertiesAsIncludes = true, params Expression<Func<T, object>>[] properties)
            where T : class, ISTEntity
        {
            MileLioEntities ctx = GetContext(qHelper);
            try
            {
                return new GenericCommonMgr(ctx, CallerUser, Empresa, Sucursal).GetEmptyObjectByID(id, propertiesAsIncludes, properties);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                DisposeIfNeeded(qHelper, ctx);
            }
        }
    }
}
