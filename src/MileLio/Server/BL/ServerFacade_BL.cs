/*
 * Server-side business methods of the ServerFacade partial class, each opening its own context
 * from CreateNewContext and disposing it before returning. The web-category methods write to
 * CATEGORIAS_WEB_SKU and CATEGORIAS_WEB_ATRIBUTOS through SqlCommand objects on the context's SQL
 * connection. The other methods hand their work to context methods, stored procedures or
 * CuponesMgr. Methods that depend on the current company read it from the base class's Empresa
 * property, so that state must be set before they are called. Every public method wraps its body
 * in the same catch, which passes the exception to BLExceptionHandler.HandleException and throws
 * whatever it returns.
 */
namespace MileLio.Server.BL
{
    using MileLio.Common.BL;
    using MileLio.Common.BL.Utils;
    using MileLio.Commons.Exceptions;
    using MileLio.Commons.Interfaces;
    using MileLio.Commons.Utils;
    using MileLio.Entities;
    using MileLio.Entities.Utils;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    public partial class ServerFacade : CommonFacade
    {

        /// <summary>
        /// Upserts one CATEGORIAS_WEB_SKU row keyed by SKU id and web. The row holds the enabled
        /// flag, the name, two priorities, the safety stock, the variant code and ten category
        /// values.
        /// </summary>
        public bool SaveCategoriasSKUWeb(
            string Id_SKU,
            string web,
            bool HABILITADO, string NOMBRE_PRODUCTO,
            int Prioridad_SKU_1,
            int Prioridad_SKU_2,
            int Stock_Seguridad,
            string CodeECommerce_Variante,
            string cat1,
            string cat2,
            string cat3,
            string cat4,
            string cat5,
            string cat6,
            string cat7,
            string cat8,
            string cat9,
            string cat10
            )
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    using (var connection = context.GetSqlConnection())
                    {
                        connection.Open();
                        var cmd = connection.CreateCommand();
                        // The IF NOT EXISTS guards only the INSERT, and the UPDATE after it always
                        // runs. A new pair is inserted and then updated with the same values,
                        // while an existing pair is only updated. ExecuteNonQuery adds up the rows
                        // from both statements: a new pair gives 1 + 1 = 2, and an existing single
                        // row gives 1.
                        cmd.CommandText = "IF NOT EXISTS(SELECT 1 FROM CATEGORIAS_WEB_SKU WHERE Id_Sku = @Id_SKU AND WEB = @web) " +
                                                                           " INSERT INTO CATEGORIAS_WEB_SKU (Id_Sku,web,HABILITADO, NOMBRE_SKU, Prioridad_SKU_1, Prioridad_SKU_2, Stock_Seguridad,CodeECommerce_Variante,VAL_cat_1,VAL_cat_2,VAL_cat_3,VAL_cat_4,VAL_cat_5,VAL_cat_6,VAL_cat_7,VAL_cat_8,VAL_cat_9,VAL_cat_10) VALUES (@Id_SKU,@web,@HABILITADO, @NOMBRE_PRODUCTO, @Prioridad_HOME, @Prioridad_CATEGORIA, @Stock_Seguridad, @CodeECommerce, @cat1,@cat2,@cat3,@cat4,@cat5,@cat6,@cat7,@cat8,@cat9,@cat10)" +
                                                                           "UPDATE CATEGORIAS_WEB_SKU SET WEB = @web, HABILITADO=@HABILITADO,NOMBRE_SKU=@NOMBRE_PRODUCTO,Prioridad_SKU_1=@Prioridad_HOME,Prioridad_SKU_2=@Prioridad_CATEGORIA,Stock_Seguridad=@Stock_Seguridad,CodeECommerce_Variante=@CodeECommerce,VAL_CAT_1=@cat1, VAL_CAT_2=@cat2, VAL_CAT_3=@cat3, VAL_CAT_4=@cat4, VAL_CAT_5=@cat5, VAL_CAT_6=@cat6, VAL_CAT_7=@cat7, VAL_CAT_8=@cat8,VAL_CAT_9=@cat9,VAL_CAT_10=@cat10 WHERE Id_SKU=@Id_SKU AND WEB = @web";
                        cmd.Parameters.AddWithValue("@Id_SKU", Id_SKU);
                        cmd.Parameters.AddWithValue("@web", web);
                        cmd.Parameters.AddWithValue("@HABILITADO", HABILITADO);
                        // The product name, the e-commerce variant code and the category values
                        // are turned into DBNull when null.
                        cmd.Parameters.AddWithValue("@NOMBRE_PRODUCTO", NOMBRE_PRODUCTO ?? (object)DBNull.Value);
                        // Prioridad_SKU_1 travels as @Prioridad_HOME and Prioridad_SKU_2 as
                        // @Prioridad_CATEGORIA. The SQL text uses these parameter names in both
                        // the INSERT and the UPDATE, so renaming one side means renaming all of
                        // them.
                        cmd.Parameters.AddWithValue("@Prioridad_HOME", Prioridad_SKU_1);
                        cmd.Parameters.AddWithValue("@Prioridad_CATEGORIA", Prioridad_SKU_2);
                        cmd.Parameters.AddWithValue("@Stock_Seguridad", Stock_Seguridad);
                        cmd.Parameters.AddWithValue("@CodeECommerce", CodeECommerce_Variante??(object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat1", cat1 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat2", cat2 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat3", cat3 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat4", cat4 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat5", cat5 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat6", cat6 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat7", cat7 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat8", cat8 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat9", cat9 ?? (object)DBNull.Value);
                        cmd.Parameters.AddWithValue("@cat10", cat10 ?? (object)DBNull.Value);
                       
                        // The connection is closed here before returning, and the using blocks
                        // dispose it and the context on any path.
                        var resultado = cmd.ExecuteNonQuery();
                        connection.Close();
                        // True when either statement touched at least one row.
                        return resultado > 0;

                    }
                }
               
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }

        /// <summary>
        /// Reports whether the given SKU has a CATEGORIAS_WEB_SKU row for the given web. It loads
        /// every Id_SKU of that web and searches that list in memory.
        /// </summary>
        public bool ExistsSKUinCategoriasWebSKU(
            EntityID<SKU> idsku,
            string WEB
           
            )
        {
            try
            {

                var lE = new List<long?>();
                using (var context = base.CreateNewContext())
                {
                    var commandSql = "SELECT Id_SKU FROM CATEGORIAS_WEB_SKU WHERE WEB = @web";
                    
                    var dataL=context.ExecuteQuery(commandSql,new StoredProcedureParameter("web",WEB,DbType.String,false,ParameterDirection.Input));
                    // A null table, or one with no rows, means the SKU cannot be present, so false
                    // is returned without comparing.
                    if (dataL == null) return false;
                    if (dataL.Rows == null || dataL?.Rows?.Count == 0) return false;
                   
                    foreach (DataRow row in dataL.Rows) {
                        // DBNull ids are stored as 0. Any value that is not a boxed long becomes
                        // null through the as cast.
                        lE.Add(row["Id_SKU"] == DBNull.Value ? 0 : row["Id_SKU"] as long?);
                    }
                    
                    
                }
                // The SKU's id, or what GetIDOrMenos1IfNull yields when it has none, is found with
                // List.Contains, which scans every id loaded for the web.
                return lE.Contains(idsku.GetIDOrMenos1IfNull());
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }



        /// <summary>
        /// Rewrites the web, attribute, name, data type and query of the CATEGORIAS_WEB_ATRIBUTOS
        /// row found by its old web and old attribute. The sku flag limits the match to the SKU or
        /// PRODUCTO category type. The method either returns true or throws.
        /// </summary>
        public bool UpdateCategoriasWebAtributos(

            string oldweb,
            string oldatribute,
            string web,
            string atributo,
            string nombre,
            string tipo_dato,
            string query,
            bool sku)
        {
            try
            {
                var res = false;
                // tipo_categoria only ever holds one of these two literals. It is concatenated
                // into the SQL text rather than passed as a parameter.
                var tipo_categoria = "PRODUCTO";
                if (sku) tipo_categoria = "SKU";
                using (var context = base.CreateNewContext())
                {
                    using (var connection = context.GetSqlConnection())
                    {
                        connection.Open();
                     
                        using (var sqlCnTran = connection.BeginTransaction())
                        {
                            var cmd = connection.CreateCommand();
                            cmd.CommandText = "UPDATE CATEGORIAS_WEB_ATRIBUTOS SET WEB = @WEB, Atributo=@ATRIBUTO,Nombre=@Nombre,Tipo_Dato=@TipoDato,Query=@query WHERE WEB=@OLD_WEB AND Atributo = @OLD_ATRIBUTE AND TIPO_CATEGORIA='" + tipo_categoria + "'";
                            // The command must be enlisted in the transaction open on its
                            // connection, or SqlClient refuses to execute it.
                            cmd.Transaction = sqlCnTran;
                            cmd.Parameters.AddWithValue("@WEB", web);
                            cmd.Parameters.AddWithValue("@Atributo", atributo);
                            cmd.Parameters.AddWithValue("@Nombre", nombre);
                            // The data type and the query are sent as DBNull when null. The web,
                            // attribute, name and old keys are passed as given.
                            cmd.Parameters.AddWithValue("@TipoDato", tipo_dato ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@query", query??(object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@OLD_WEB", oldweb);
                            cmd.Parameters.AddWithValue("@OLD_ATRIBUTE", oldatribute);
                            var updateCategoriasDb= cmd.ExecuteNonQuery();
                           

                            // Only a count of exactly one commits. Zero matching rows or several
                            // matching rows both roll back, so the change is never applied to more
                            // than one row.
                            if (updateCategoriasDb == 1)
                            {
                                // Attempt to commit the transaction.
                                sqlCnTran.Commit();
                                res = true;

                            }
                            else sqlCnTran.Rollback();

                        }

                        connection.Close();
                        // A rolled-back update surfaces as ErrorDeProgramacionException, which the
                        // catch below hands to BLExceptionHandler. Callers therefore see an
                        // exception rather than false.
                        if(res == false) throw new ErrorDeProgramacionException("Se afecto más de una fila, no se actualizaron los datos");
                     
                    }
                   
                    
                }
                return res;

            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }

        }
        /// <summary>
        /// Inserts one CATEGORIAS_WEB_ATRIBUTOS row whose category type is chosen by the sku flag.
        /// The insert runs inside a transaction on the context's connection.
        /// </summary>
        public bool SaveCategoriasWebAtributos(
            string web,
            string atributo,
            string nombre,
            string tipo_dato,
            string query,
            bool sku
         
            )
        {
            try
            {
                var res = false;
                var tipo_categoria = "PRODUCTO";
                if(sku) tipo_categoria = "SKU";
                using (var context = base.CreateNewContext())
                {
                    using (var connection = context.GetSqlConnection())
                    {
                        connection.Open();

                        using (var sqlCnTran = connection.BeginTransaction())
                        {
                            var cmd = connection.CreateCommand();
                            // As in the update method, the category type is one of two literals
                            // placed in the text, while the other values go through parameters.
                            cmd.CommandText = "INSERT INTO CATEGORIAS_WEB_ATRIBUTOS (WEB,Atributo,Nombre,Tipo_Dato,Query,TIPO_CATEGORIA) VALUES (@WEB,@ATRIBUTO,@Nombre,@TipoDato,@query,'" + tipo_categoria+ "') ";
                            cmd.Transaction = sqlCnTran;
                            cmd.Parameters.AddWithValue("@WEB", web);
                            cmd.Parameters.AddWithValue("@Atributo", atributo);
                            cmd.Parameters.AddWithValue("@Nombre", nombre);
                            cmd.Parameters.AddWithValue("@TipoDato", tipo_dato ?? (object)DBNull.Value);
                            cmd.Parameters.AddWithValue("@query", query ?? (object)DBNull.Value);
                            var updateCategoriasDb = cmd.ExecuteNonQuery();



                            // Any count other than one rolls the insert back. That leads to the
                            // ErrorDeProgramacionException thrown after the connection closes.
                            if (updateCategoriasDb == 1)
                            {
                                // Attempt to commit the transaction.
                                sqlCnTran.Commit();
                                res = true;

                            }
                            else sqlCnTran.Rollback();

                        }

                        connection.Close();
                        if (res == false) throw new ErrorDeProgramacionException("Se afecto más de una fila, no se actualizaron los datos");

                    }

                }
                return res;

            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }

        }

        /// <summary>
        /// Stores an interbank rate entity through the context's change tracking, tagged with the
        /// current company's country.
        /// </summary>
        public void SaveCotizacionIntercancaria(CotizacionInterbancaria c)
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    // IDPais is overwritten from Empresa before saving, so any country the caller
                    // set on c is replaced.
                    c.IDPais = this.Empresa.IDPais;
                    context.ApplyChanges(c);
                    context.SaveChanges();
                    // AcceptChanges runs only after SaveChanges has succeeded. On failure the
                    // entity keeps its pending state and goes to the handler.
                    c.AcceptChanges();
                }
            }
            catch (Exception includeStack)
            {
                // The entity is passed along with the exception so the handler receives the object
                // that failed to save.
                throw BLExceptionHandler.HandleException(includeStack, c);
            }
        }

        /// <summary>
        /// Returns the GET_REPOSICION_PROVEEDOR rows for the current company, taking sales from
        /// ventaATomarDesde. idProveedor is passed through as given, null included.
        /// </summary>
        public List<GET_REPOSICION_PROVEEDOR_Result> GetReposicionProveedor(DateTime ventaATomarDesde, long? idProveedor)
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    // ToList reads every row before the using block disposes the context that
                    // produced them.
                    return context.GET_REPOSICION_PROVEEDOR(ventaATomarDesde, this.Empresa.ID, idProveedor).ToList();
                }
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }

        /// <summary>
        /// Calls UNIFICAR_VALORES_CATEGORIA_PRODUCTO, passing idValorDejar as ID_VALOR_DEJAR and
        /// idValorEliminar as ID_VALOR_ELIMINAR, both typed Int64. Swapping the arguments swaps
        /// their roles in the procedure.
        /// </summary>
        public void UnificarValroresCategorias(long idValorDejar, long idValorEliminar)
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    context.ExecuteStoreProcedure("UNIFICAR_VALORES_CATEGORIA_PRODUCTO", 10, new StoredProcedureParameter("ID_VALOR_DEJAR", idValorDejar, DbType.Int64), new StoredProcedureParameter("ID_VALOR_ELIMINAR", idValorEliminar, DbType.Int64));
                }
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }

        /// <summary>
        /// Calls the context's UNIFICAR_CLIENTES with idClienteDejar first and idClienteEliminar
        /// second. The argument order decides which id plays which role.
        /// </summary>
        public void UnificarClientes(long idClienteDejar, long idClienteEliminar)
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    context.UNIFICAR_CLIENTES(idClienteDejar, idClienteEliminar);
                }
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }

        /// <summary>
        /// Runs ACTUALIZAR_COSTOS_FACTURAS for base.Empresa.IDEmpresa from fechaDesde.
        /// soloFacturasSinCosto maps to ACTUALIZAR_SOLO_LOS_QUE_SON_CERO. ID_PRODUCTO_EMPRESA
        /// defaults to null and is passed on unchanged.
        /// </summary>
        public void ActualizarCostosFacturas(DateTime fechaDesde, bool soloFacturasSinCosto, long? ID_PRODUCTO_EMPRESA = null)
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    context.ExecuteStoreProcedure("ACTUALIZAR_COSTOS_FACTURAS", 60,
                                             new StoredProcedureParameter("ID_EMPRESA", base.Empresa.IDEmpresa, DbType.Int64),
                                             new StoredProcedureParameter("FECHA_DESDE", fechaDesde, DbType.DateTime),
                                             new StoredProcedureParameter("ACTUALIZAR_SOLO_LOS_QUE_SON_CERO", soloFacturasSinCosto, DbType.Boolean),
                                             new StoredProcedureParameter("ID_PRODUCTO_EMPRESA", ID_PRODUCTO_EMPRESA, DbType.Int64));
                }
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }

        /// <summary>
        /// Coupon generation is delegated to a CuponesMgr built on this call's context with the
        /// caller user, company and branch. Its work shares that context, which is disposed once
        /// the call returns.
        /// </summary>
        public void GenerarCupononesPorMonto(string TextoCupon, DateTime FechaVencimiento, EntityID<Moneda> idMoneda, decimal montoCupon, EntityID<ReporteLayout> idReporteImpresion)
        {
            try
            {
                using (var context = base.CreateNewContext())
                {
                    var cuponesMgr = new CuponesMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                    cuponesMgr.GenerarCupononesPorMonto(TextoCupon, FechaVencimiento, idMoneda, montoCupon, idReporteImpresion);
                }
            }
            catch (Exception includeStack)
            {
                throw BLExceptionHandler.HandleException(includeStack);
            }
        }
    }
}
