/*
 * Extends the entity context with pre-save validation and with helpers that reach the database
 * directly. ValidateChanges walks the added and modified state entries and resolves each to an
 * entity. It runs ValidateEntity for each entity through reflection, then stamps audit fields
 * through AddAuditData. ValidateEntity runs the entity's own Validate, then turns each unique
 * constraint into an Entity SQL filter and queries the set for a different row with the same
 * values. The remaining methods run procedures, raw queries and bulk copies, and read or write
 * configuration values. The raw ADO.NET paths recover the store connection's current
 * SqlTransaction through reflection so their commands join it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using UniqueConstraint = MileLio.Commons.Utils.UniqueConstraint;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Data.Entity.Core.Objects;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities.Utils;
using System.Reflection;
using MileLio.Commons.Exceptions.Validation;
using System.Linq;
 
namespace MileLio.Entities
{ 
    public partial class MileLioEntities : ObjectContext
    {
        public void ValidateChanges(ObjectContext objectContext)
        {
            
            // Relationship entries are included as well as entity entries. A changed association
            // therefore validates and audits the entity it points to, even when that entity's own
            // fields did not change.
            foreach (ObjectStateEntry objState in objectContext.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified))
            {
                object entity;

                if (!objState.IsRelationship)
                {
                    entity = objState.Entity;
                    IObjectWithChangeTracker iwct = entity as IObjectWithChangeTracker;
                    if (iwct == null)
                    {
                       
                        // In debug builds the assert fires and an attached debugger stops here. In
                        // every build the entry is then skipped without validation or audit.
                        System.Diagnostics.Debug.Assert(false, entity.ToString() + " no es un IObjectWithChangeTracker");
                        if (System.Diagnostics.Debugger.IsAttached)
                            System.Diagnostics.Debugger.Break();
                        continue;
                    }

                    // The self-tracking state is checked, not the ObjectStateManager state. An
                    // entry the manager reports as added or modified is still skipped when its own
                    // tracker says Unchanged.
                    if (iwct.ChangeTracker.State == ObjectState.Unchanged)
                        continue;
                }

                else
                {
                    BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    // Reads a non-public property named Key1 of the relationship entry by
                    // reflection, expecting an EntityKey. GetObjectByKey then returns the tracked
                    // instance for that key or loads it.
                    EntityKey entityKey = objState.GetType().GetProperty("Key1", bindingFlags).GetValue(objState, null) as EntityKey;
                    entity = objectContext.GetObjectByKey(entityKey);
                }


                ISTEntity stEntity = entity as ISTEntity;
                // Any non-null entity reached here must implement ISTEntity, because validation
                // relies on its unique-constraint and entity-set metadata.
                if (entity != null && stEntity == null)
                   throw new ErrorDeProgramacionException(entity.GetType().Name + " no es una IEntity.");

                if (stEntity != null)
                    this.GetType().GetMethod("ValidateEntity").MakeGenericMethod(stEntity.GetType()).Invoke(this, new object[] { stEntity, objectContext });


                // Audit data is stamped only after validation has passed for this entity.
                ISTAuditableEntity iae = entity as ISTAuditableEntity;
                if (iae != null)
                    AddAuditData(iae);
            }
        }

        public void AddAuditData(ISTAuditableEntity entity)
        {
            // A caller user is required even for states that stamp nothing, because the check
            // comes before the state test.
            if (CallerUser ==null)
                throw new ErrorDeProgramacionException("ERROR de PROGAMACIÓN: Context.CallerUser es NULL en AddAuditData!");
            
            IObjectWithChangeTracker iowct = entity as IObjectWithChangeTracker;
            if (iowct.ChangeTracker.State == ObjectState.Deleted || iowct.ChangeTracker.State == ObjectState.Unchanged)
            {
                return;
            }
            else if (iowct.ChangeTracker.State == ObjectState.Added)
            {
                // For new rows, creation date and user are filled only when still at their
                // defaults (DateTime.MinValue and 0), so values set by the caller are kept.
                if (entity.FechaCreacion == DateTime.MinValue)
                  entity.FechaCreacion = DateTime.Now;
                if (entity.UsrCreacion == 0)
                    entity.UsrCreacion = CallerUser.IDUsuario;
            }
            else if (iowct.ChangeTracker.State == ObjectState.Modified)
            {
                // For modified rows, the modification date and user are always overwritten, using
                // local time.
                entity.FechaModificacion = DateTime.Now;
                entity.UsrModificacion = CallerUser.IDUsuario;
            }
        }

        public void ValidateEntity<T>(T entity, ObjectContext context)
            where T : ISTEntity
        {
            try
            {
                if (entity.HasOnePropertyID)
                {
                    entity.ID.ToString();
                }
            }
            catch
            {
            }

            // Unchanged entities skip both their own Validate and the unique-key queries.
            if ((entity as IObjectWithChangeTracker).ChangeTracker.State == ObjectState.Unchanged) 
            {
                return;
            }

            
            entity.Validate();

            object propValue = null;
            string wherePart;
            List<ObjectParameter> parameters;

            // The entity set name is both the root of the duplicate query and the name shown in
            // error messages.
            string entitySetName = entity.GetEntitySetName(context);

            // A null list means the entity declares no unique constraints. Each non-null
            // constraint yields one query whose conditions are joined with AND.
            List<UniqueConstraint> keyProps = entity.GetUniqueKeyProperties();
            if (keyProps != null)
            {
                foreach (UniqueConstraint uc in keyProps)
                {
                    wherePart = string.Empty;
                    if (uc != null)
                    {
                        parameters = new List<ObjectParameter>(3);
                        // Parameters are named after the property's position in the constraint,
                        // such as Param_0 and Param_1, so names never collide within one query.
                        for (int idx = 0; idx < uc.Unique.Count; idx++)
                        {
                            string prop = uc.Unique[idx];
                            if (prop != null)
                            {
                                if (idx != 0)
                                    wherePart += " AND ";

                                // A plain name is read directly. A dotted path such as A.B reads
                                // A, then B on that value.
                                if (prop.IndexOf(".") == -1)
                                {
                                    PropertyInfo info = entity.GetType().GetProperty(prop);
                                    if (info == null)
                                        throw new ErrorDeProgramacionException(" " + prop + " no existe en " + entitySetName);

                                    propValue = info.GetValue(entity, null);
                                }
                                else
                                {
                                    string[] propCascade = prop.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                                    PropertyInfo info = entity.GetType().GetProperty(propCascade[0]);
                                    if (info == null)
                                        throw new ErrorDeProgramacionException(" " + prop + " no existe en " + entitySetName);

                                    object tempPropValue = info.GetValue(entity, null);
                                    for (int idx2 = 1; idx2 < propCascade.Length; idx2++)
                                    {
                                        // If any intermediate navigation is null, the walk stops
                                        // and the value used is null.
                                        if (tempPropValue == null)
                                            break;

                                        info = tempPropValue.GetType().GetProperty(propCascade[idx2]);
                                        if (info == null)
                                            throw new ErrorDeProgramacionException(" " + prop + " no existe en " + entitySetName);

                                        tempPropValue = info.GetValue(tempPropValue, null);
                                    }

                                    propValue = tempPropValue;

                                }

                                if (propValue is string)
                                {
                                    // String values are compared upper-cased on both sides, so the
                                    // check ignores case. For example, "abc" on Nombre becomes
                                    // "ToUpper(it.Nombre) = @Param_0" with the value "ABC".
                                    wherePart += " ToUpper(it." + prop + ")";
                                    wherePart += " = @Param_" + idx.ToString();
                                    parameters.Add(new ObjectParameter("Param_" + idx.ToString(), ((string)propValue).ToUpper()));
                                }
                                else
                                {

                                    if (propValue == null)
                                    {
                                        // A null navigation value falls back to its scalar key
                                        // property named "ID" plus the name. For example, a null
                                        // Sucursal with IDSucursal = 5 gives "it.IDSucursal =
                                        // @Param_n" with 5. A null IDSucursal gives "it.IDSucursal
                                        // IS NULL". The property is read as long?.
                                        string idPropName = "ID" + prop;
                                        PropertyInfo info = entity.GetType().GetProperty(idPropName);
                                        if (info != null)
                                        {
                                            prop = idPropName;

                                            long? realPropValue = (long?)info.GetValue(entity, null);
                                            if (realPropValue.HasValue)
                                                propValue = realPropValue;
                                            else
                                                propValue = null;
                                        }
                                    }

                                    if (propValue is ISTEntity)
                                    {
                                        ISTEntity realPropValue = propValue as ISTEntity;

                                        // A related entity is compared by key. A plain name must
                                        // have a matching "ID"-prefixed property on this entity,
                                        // or a programming error is thrown. For a dotted path, the
                                        // last segment is replaced by the related entity's
                                        // IDPropertyName, so A.B becomes A.<IDPropertyName>.
                                        if (prop.IndexOf(".") == -1)
                                        {
                                            string idPropName = "ID" + prop;
                                            if (entity.GetType().GetProperty(idPropName) != null)
                                                prop = idPropName;
                                            else
                                                throw new ErrorDeProgramacionException(" " + prop + " no existe en " + entitySetName);
                                        }
                                        else
                                            prop = prop.Substring(0, prop.LastIndexOf(".") + 1) + realPropValue.IDPropertyName;

                                        propValue = realPropValue.ID;
                                    }

                                    wherePart += " it." + prop;

                                    // A null value adds an IS NULL test with no parameter, so two
                                    // rows that are both null in this column count as duplicates.
                                    if (propValue != null)
                                    {
                                        wherePart += " = @Param_" + idx.ToString();
                                        parameters.Add(new ObjectParameter("Param_" + idx.ToString(), propValue));
                                    }
                                    else
                                        wherePart += " IS NULL";
                                    

                                }
                            }
                        }

                        object loadedEntity;

                        // For these subtypes the query runs over ClienteRetail when the
                        // constraint's first property exists on that base type. Uniqueness is then
                        // checked across all ClienteRetail rows in the set, not just rows of the
                        // same subtype. Only the first property of the constraint decides this.
                        if (entity.GetType() == typeof(ClienteFinalRetail) || entity.GetType() == typeof(Empleado))
                        {
                            if (typeof(ClienteRetail).GetProperty(uc.Unique[0]) != null)
                                loadedEntity = context.CreateQuery<ClienteRetail>(entitySetName).OfType<ClienteRetail>().Where(wherePart, parameters.ToArray()).Execute(MergeOption.AppendOnly).FirstOrDefault();
                            else
                                loadedEntity = context.CreateQuery<T>(entitySetName).OfType<T>().Where(wherePart, parameters.ToArray()).Execute(MergeOption.AppendOnly).FirstOrDefault();

                        }else if (entity.GetType() == typeof(ClienteMayorista))
                        {
                             // The same widening applies to ClienteMayorista, whose check runs
                             // over all Cliente rows when the first property is declared on
                             // Cliente.
                             if (typeof(Cliente).GetProperty(uc.Unique[0]) != null)
                                loadedEntity = context.CreateQuery<Cliente>(entitySetName).OfType<Cliente>().Where(wherePart, parameters.ToArray()).Execute(MergeOption.AppendOnly).FirstOrDefault();
                            else
                                loadedEntity = context.CreateQuery<T>(entitySetName).OfType<T>().Where(wherePart, parameters.ToArray()).Execute(MergeOption.AppendOnly).FirstOrDefault();
                        }else
                            loadedEntity = context.CreateQuery<T>(entitySetName).OfType<T>().Where(wherePart, parameters.ToArray()).Execute(MergeOption.AppendOnly).FirstOrDefault();

                        // With AppendOnly, a match that is already tracked comes back as the
                        // existing instance, so finding the entity itself is excluded by Equals.
                        // Only the first match is examined. A conflict is ignored when either side
                        // is marked Deleted, so a value freed by a pending delete in the same
                        // context can be reused.
                        if (loadedEntity != null && !loadedEntity.Equals(entity))
                            if ((loadedEntity as IObjectWithChangeTracker).ChangeTracker.State != ObjectState.Deleted && 
                                (entity as IObjectWithChangeTracker).ChangeTracker.State != ObjectState.Deleted)
                                throw new UniqueConstraintException(entity, uc);
                    }
                }
            }
        }

        public virtual void ApplyChanges<TEntity>(TEntity entity)
            where TEntity : IObjectWithChangeTracker
        {
           
            if (entity == null)
                throw new ArgumentNullException("entity");

            // The entity set name comes from ISTEntity, so any other change-tracking object is
            // refused before the set-based ApplyChanges overload is called.
            if (!(entity is ISTEntity))
                throw new ErrorDeProgramacionException(entity.GetType().Name + " no  es una ISTEntity. Implemente la clase correspondiente");

            this.ApplyChanges(((ISTEntity)entity).GetEntitySetName(this), entity);
        }

        public void RefreshIfNotNull(RefreshMode mode, object obj)
        {
            // Lets callers pass optional references without checking for null first.
            if (obj != null)
                this.Refresh(mode, obj);
        }

        /// <summary>
        /// The timeout is in seconds. Any result sets the procedure returns are discarded by
        /// ExecuteNonQuery.
        /// </summary>
        public EntityCommand ExecuteStoreProcedure(string name, int commandTimeOut, params StoredProcedureParameter[] parameters)
        {
            EntityCommand cmd = this.Connection.CreateCommand() as EntityCommand;

            // Procedures are addressed as function imports of the MileLioEntities container. The
            // command is returned so output parameter values can be read after execution.
            cmd.CommandText = "MileLioEntities." + name;
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.CommandTimeout = commandTimeOut;

            if (parameters != null)
            {
                foreach (StoredProcedureParameter param in parameters)
                {
                    cmd.Parameters.Add(param.CreateEntityParameter());
                }
            }

            // The context's entity connection is opened when closed and is left open afterwards.
            if (this.Connection.State == ConnectionState.Closed)
                this.Connection.Open();

            cmd.ExecuteNonQuery();
            return cmd;
        }

        public string GetConfigurationDBValue(string key)
        {
            return ApplicationHelper.GetConfigDB(key, this.Connection);
        }
        public void SetConfigurationDBValue(string key, string value)
        {
            ApplicationHelper.SetConfigDB(key, value, this.Connection);
        }

        public string GetPropiedadSucursal(string key, long? idSucursal, long? idPos, bool recursivo = true)
        {
            return ApplicationHelper.GetPropiedadSucursal(key, idSucursal, idPos, recursivo, this.Connection);
        }

        public void SavePropiedadSucursal(string key, string value, long? idSucursal, long? idPos)
        {
            ApplicationHelper.SavePropiedadSucursal(key, value, idSucursal, idPos, this.Connection);
        }
        public void DeleteAllPropiedadesSucursal(long idSucursal)
        {
            // The branch id is a long, so it is formatted into the SQL text as digits only.
            ExecuteStoreCommand(StringUtils.FormatString(@"DELETE Propiedades_Sucursal WHERE ID_SUCURSAL = {0}", idSucursal.ToString()));
        }

        /// <summary>
        /// Runs the query with the IDs in the place of the placeholder, one parameter each (none: NULL, no
        /// rows); the entities come back tracked in their set.
        /// </summary>
        public ObjectResult<T> ExecuteStoreQuery<T>(string commandText, string placeholder, IEnumerable<long> ids)
        {
            // Each id gets its own parameter. For ids {7, 9} the placeholder is replaced by "@id0,
            // @id1" and the two SqlParameters carry 7 and 9. The entity set is derived from the
            // name of T.
            SqlParameter[] parametros = ids.Select((id, i) => new SqlParameter("@id" + i, id)).ToArray();
            string lista = parametros.Any() ? string.Join(", ", parametros.Select(x => x.ParameterName)) : "NULL";
            return ExecuteStoreQuery<T>(commandText.Replace(placeholder, lista), typeof(T).Name.GetEntitySetName(this), MergeOption.AppendOnly, parametros);
        }

        public SqlConnection GetSqlConnection()
        {
            // The context must sit on an EntityConnection whose store connection is a
            // SqlConnection, or the cast throws InvalidCastException.
            return (SqlConnection)((EntityConnection)Connection).StoreConnection;
        }

        /// <summary>
        /// Non-public SqlClient property looked up once per process. GetTransaction follows it to
        /// the connection's internal state.
        /// </summary>
        private static readonly PropertyInfo ConnectionInfo = typeof(SqlConnection).GetProperty("InnerConnection", BindingFlags.NonPublic | BindingFlags.Instance);
        
        /// <summary>
        /// SqlClient rejects a command on a connection with a pending local transaction unless the
        /// command carries that transaction. This walks InnerConnection, then CurrentTransaction,
        /// then Parent to recover it. It returns null when the internal connection has no such
        /// property or no transaction is active.
        /// </summary>
        static SqlTransaction GetTransaction(IDbConnection conn)
        {
            object wrappedConnection = ConnectionInfo.GetValue(conn, null);
            PropertyInfo transactionInfo = wrappedConnection.GetType().GetProperty("CurrentTransaction", BindingFlags.NonPublic | BindingFlags.Instance);
            if (transactionInfo == null)
                return null;
            
            object currentTransaction = transactionInfo.GetValue(wrappedConnection, null);
            if (currentTransaction == null)
                return null;
            PropertyInfo parentInfo = currentTransaction.GetType().GetProperty("Parent", BindingFlags.NonPublic | BindingFlags.Instance);
            return (SqlTransaction)parentInfo.GetValue(currentTransaction, null);
        }

        /// <summary>Ejecuta un query y obtiene los resultados</summary>
        /// <param name="query"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataTable ExecuteQuery(string query, params StoredProcedureParameter[] parameters)
        {
            DataTable dtdata;
            SqlConnection conn = GetSqlConnection();
            // The transaction is looked up before the connection is opened. A closed connection
            // has no active transaction, so null is returned and the command runs outside any
            // transaction.
            SqlTransaction transaction = GetTransaction(conn);
            SqlDataReader rdr = null;

            try
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                var cmd = conn.CreateCommand();

                cmd.CommandText = query;

                if (transaction != null)
                    cmd.Transaction = transaction;

                if (parameters != null)
                {
                    foreach (StoredProcedureParameter p in parameters)
                    {
                        // Null entries in the parameter array are skipped instead of failing.
                        if(p!=null)
                                cmd.Parameters.Add(p.CreateSqlParameter());
                    }
                }

                // Thirty-minute timeout for long-running reports.
                cmd.CommandTimeout = 1800;
                cmd.CommandType = CommandType.Text;
                cmd.UpdatedRowSource = UpdateRowSource.None;

                // SequentialAccess streams columns in order, which DataTable.Load follows since it
                // reads each row front to back.
                rdr = cmd.ExecuteReader(CommandBehavior.SequentialAccess);
                dtdata = new DataTable();
                dtdata.Load(rdr);
            }
            finally
            {
                // Only the reader is closed, and errors while closing are swallowed so they don't
                // hide an earlier exception. The connection is left open.
                try
                {
                    if (rdr != null)
                        rdr.Close();
                }
                catch
                { }
            }

            return dtdata;
        }

        public void BulkCopy(DataTable dataTable, string destinationTableName)
        {

            SqlConnection conn = GetSqlConnection();
            bool openedHere = false;

            try
            {
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                    openedHere = true;
                }

                // Passing the current transaction makes the inserted rows commit or roll back with
                // the rest of the work on this connection. Without ColumnMappings, columns are
                // matched by ordinal, so the DataTable's column order must match the destination
                // table.
                SqlBulkCopy bulkCopy = new SqlBulkCopy(conn, SqlBulkCopyOptions.Default, GetTransaction(conn));
                bulkCopy.DestinationTableName = destinationTableName;
                bulkCopy.WriteToServer(dataTable);
            }
            finally
            {
                try
                {
                    // The connection is closed only if it was opened here; ExecuteQuery
                    // leaves it open.
                    if (openedHere && conn.State != ConnectionState.Closed)
                        conn.Close();
                }
                catch
                { }
 
            }
        }

        /// <summary>Obtiene el nombre del servidor</summary>
        /// <returns></returns>
        public string GetServerName()
        {
            try
            {
                // Runs through ExecuteQuery, so it joins any active transaction. It reads the
                // single cell of the first row as a string.
                DataTable dt = this.ExecuteQuery("SELECT @@SERVERNAME");
                return (string)dt.Rows[0][0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        
    }
}
