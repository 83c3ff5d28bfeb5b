/*
 * Reads and saves the web catalogue settings for products and SKUs, kept in CATEGORIAS_WEB,
 * CATEGORIAS_WEB_SKU and CATEGORIAS_WEB_ATRIBUTOS, as one part of ServerFacade. Every method opens
 * its own context with CreateNewContext inside a using block and runs one SQL text, through
 * ExecuteQuery or, for the save, a SqlCommand on the context's connection. On any exception it
 * throws whatever BLExceptionHandler.HandleException returns. The two large queries join stock,
 * reservation, pending-order and image counts onto the category rows. The small ones list distinct
 * web names, category values and attribute definitions, and optional filters are sent as DBNull so
 * the SQL skips them.
 */
using System;
using System.Data.SqlClient;
using System.Linq;

using System.Collections.Generic;
using MileLio.Entities.Utils;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Reports;
using System.Data;
using System.Collections.Concurrent;

using System.Data.Entity;

using Exception = System.Exception;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : CommonFacade
    {

        /// <summary>
        /// Obtiene las categorias web de los productos
        /// </summary>
        /// <param name="CodigoProducto">Codigo del Producto</param>
        /// <returns></returns>
        public DataTable GetCategoriasProductosWeb(string CodigoProducto,string Web)
        {
            try
            {
                // Only products active for the current company (PRODUCTO_EMPRESA.Activo=1),
                // enabled for web channels and having at least one CATEGORIAS_WEB row are
                // returned, one row per web that product has. Products with no season still
                // appear, because Temporada is joined with a left join.
                using (var ctx = this.CreateNewContext())
                {
                    // Each stock figure is grouped by product over all its SKUs for the company
                    // and left-joined, so a product with no matching rows shows 0 through ISNULL.
                    // For example, two SKUs holding 3 and 4 units in warehouses with Envio_web=1,
                    // the first also having 2 in transit, give Stock_Depositos_Web 7 and
                    // Stock_Transito_Depositos_Web 2. Stock_Reservado sums lines of invoices with
                    // suspendida=1, and Stock_On_Order sums Cant_Pendiente of orders with
                    // orden_finalizada=0. Stock_Total_Empresa adds deposit and transit from the
                    // branch function called with GETDATE()+1, and the trailing
                    // PRODUCTO_ALL_CATEGORIAS.* makes the column set follow that view.
                    var sql = @"SELECT distinct
                                    Producto.Id_Producto,
                                    producto.Codigo_Interno Codigo_Interno,
                                    producto.Nombre Nombre, 
                                    Temporada.Nombre Temporada,
                                    Producto_empresa.Fecha_Inicio_Venta,
                                    ISNULL(CONVERT(decimal(14,0),r.Stock_Deposito),0)  as Stock_Depositos_Web,
                                    ISNULL(CONVERT(decimal(14,0),r.Stock_Transito),0)  as Stock_Transito_Depositos_Web,
                                    ISNULL(CONVERT(decimal(14,0),STOK_RESERVADO.Total_Reservado),0) as Stock_Reservado,
                                    ISNULL(CONVERT(decimal(14,0),STOCK_ON_ORDER.Total_On_Order),0) as Stock_On_Order,
                                    ISNULL(CONVERT(decimal(14,0),STOCK_EMPRESA.TOTAL_EMPRESA_CON_TRANSITO),0) as Stock_Total_Empresa,
                                    convert(varchar(100),isnull(Prod_CANT_IMG.IMAGENES,0)) Cant_Imagenes_Producto,
                                    CATEGORIAS_WEB.HABILITADO,
                                    CATEGORIAS_WEB.NOMBRE_PRODUCTO,
                                    CATEGORIAS_WEB.Prioridad_HOME,
                                    CATEGORIAS_WEB.Prioridad_CATEGORIA,
                                    CATEGORIAS_WEB.Stock_Seguridad,
                                    CATEGORIAS_WEB.WEB,
                                    CATEGORIAS_WEB.CodeECommerce,
                                    CATEGORIAS_WEB.VAL_CAT_1,  
                                    CATEGORIAS_WEB.VAL_CAT_2,  
                                    CATEGORIAS_WEB.VAL_CAT_3,  
                                    CATEGORIAS_WEB.VAL_CAT_4,  
                                    CATEGORIAS_WEB.VAL_CAT_5,  
                                    CATEGORIAS_WEB.VAL_CAT_6,  
                                    CATEGORIAS_WEB.VAL_CAT_7,  
                                    CATEGORIAS_WEB.VAL_CAT_8,  
                                    CATEGORIAS_WEB.VAL_CAT_9,  
                                    CATEGORIAS_WEB.VAL_CAT_10,
                                    PRODUCTO_ALL_CATEGORIAS.*

                                from
								producto
                                INNER JOIN PRODUCTO_EMPRESA ON PRODUCTO_EMPRESA.ID_PRODUCTO= PRODUCTO.id_PRODUCTO and PRODUCTO_EMPRESA.Activo=1 and PRODUCTO_EMPRESA.id_empresa = @PARAM_ID_EMPRESA  --Se agrega Producto empresa para filtrar solo los Activos
                                left outer join Temporada on Temporada.ID_Temporada = Producto.ID_Temporada 
							    inner join CATEGORIAS_WEB on CATEGORIAS_WEB.Id_Producto = producto.ID_Producto
                                LEFT OUTER JOIN PRODUCTO_ALL_CATEGORIAS ON PRODUCTO_ALL_CATEGORIAS.ID_PRODUCTO= producto.ID_Producto  
                                left outer join 
		                        (select ID_Producto,sum(Stock_deposito) as Stock_Deposito, SUM (stock_transito) Stock_Transito from [GET_STOCK_DEPOSITOS_A_FECHA](getdate(),null,null) stk
			                    inner join Deposito  on Deposito.ID_Deposito=stk.ID_DEPOSITO
							    inner join sku_empresa on sku_empresa.ID_SKU_EMPRESA = stk.id_sku_empresa
                                    inner join sku  on sku.ID_SKU = sku_empresa.ID_SKU
			                    where deposito.ENvio_web = 1
                                    and sku_empresa.id_Empresa=@PARAM_ID_EMPRESA
			                    group by id_producto
		                        ) r on producto.ID_producto=r.ID_Producto 
                                left outer join (
                                    select id_producto,sum(cantidad) Total_Reservado 
                                    from factura
                                    inner join factura_linea fl on fl.id_facura=id_documento
                                    inner join sku_empresa on sku_empresa.ID_SKU_EMPRESA = fl.id_sku_empresa
                                    inner join sku  on sku.ID_SKU = sku_empresa.ID_SKU
                                    where suspendida=1
                                    and sku_empresa.id_Empresa=@PARAM_ID_EMPRESA
                                    group by id_producto
                                ) STOK_RESERVADO on STOK_RESERVADO.id_producto=producto.ID_Producto
                                left outer join (
                                SELECT ID_Producto,sum(Cant_Pendiente) as Total_On_Order from ORDEN_SKU_CANTIDADES
                                inner join sku_empresa on sku_empresa.ID_SKU_EMPRESA = ORDEN_SKU_CANTIDADES.id_sku_empresa
                                inner join sku  on sku.ID_SKU = sku_empresa.ID_SKU
                                where orden_finalizada=0
                                and sku_empresa.id_Empresa=@PARAM_ID_EMPRESA
                                group by id_producto
                                ) STOCK_ON_ORDER on STOCK_ON_ORDER.id_producto=producto.ID_Producto
                                left outer join (
                                select ID_Producto,SUM(Stock_Deposito + Stock_Transito) as TOTAL_EMPRESA_CON_TRANSITO from [GET_STOCK_SKU_SUCURSALES_A_FECHA](GETDATE()+1) skuSucFecha
                                 inner join sku_empresa on sku_empresa.ID_SKU_EMPRESA = skuSucFecha.id_sku_empresa
                                inner join sku  on sku.ID_SKU = sku_empresa.ID_SKU
                                 where sku_empresa.id_Empresa=@PARAM_ID_EMPRESA
                                group by ID_Producto 
                                ) STOCK_EMPRESA on STOCK_EMPRESA.ID_Producto=producto.ID_Producto                            
                                left outer join (SELECT ID_Producto,COUNT(*) IMAGENES FROM VW_IMAGENES_SKU
                                 group by VW_IMAGENES_SKU.ID_Producto) Prod_CANT_IMG on Prod_CANT_IMG .ID_Producto=producto.ID_Producto
							     WHERE (@PARAM_CodigoProducto IS NULL OR producto.Codigo_Interno = @PARAM_CodigoProducto)
                                    AND PRODUCTO.Habilitado_Canales_Web=1
                                    AND (@PARAM_WEB IS NULL OR @PARAM_WEB=CATEGORIAS_WEB.WEB  )
                            
                        ";
                    // When IsNullOrWhiteSpace reports true for CodigoProducto or Web, DBNull is
                    // sent, and the matching "IS NULL OR" test in the WHERE clause then passes
                    // every row. For example, an empty Web with CodigoProducto "A1" returns A1
                    // once for each web it has. A missing Empresa or Empresa.ID also sends DBNull,
                    // but @PARAM_ID_EMPRESA only appears in equality tests with no IS NULL branch.
                    // Under standard NULL comparison, no PRODUCTO_EMPRESA row then matches and the
                    // table comes back empty.
                    return ctx.ExecuteQuery(sql,
                                    new StoredProcedureParameter("PARAM_CodigoProducto", CodigoProducto.IsNullOrWhiteSpace()? (object)DBNull.Value : CodigoProducto, DbType.String, false, ParameterDirection.Input),
                                    new StoredProcedureParameter("PARAM_WEB", Web.IsNullOrWhiteSpace() ? (object)DBNull.Value : Web, DbType.String, false, ParameterDirection.Input),
                                    new StoredProcedureParameter("PARAM_ID_EMPRESA", Empresa?.ID!=null?Empresa.ID:(object)DBNull.Value, DbType.Int64, false, ParameterDirection.Input));
                           
                }
            }
            catch (Exception exc)
            {
                // Any failure while creating the context or running the query goes to
                // BLExceptionHandler.HandleException, and the exception it returns is what the
                // caller receives.
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Obtiene las categorias de productos web de un sku
        /// </summary>
        /// <param name="codigoSKU">Codigo del sku</param>
        /// <returns></returns>
        public DataTable GetCategoriasSKUWeb(string codigoSKU,string Web, long? idempresa)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    // Only SKUs that have a CATEGORIAS_WEB_SKU row, COD_BARRA_ES_INTERNO=1,
                    // Borrado_SKU_EMPRESA=0 and Activo=1 are returned. The stock subqueries group
                    // by ID_SKU_EMPRESA, so joining on the SKU's company row already scopes them
                    // and they need no company filter of their own. When the pack function returns
                    // a row for the SKU, Tipo_SKU becomes 'PACK' and the pack quantity replaces
                    // both Stock_Depositos_Web and Stock_Total_Empresa. For example, a pack
                    // quantity of 5 puts 5 in both columns whatever the plain stock is.
                    var sql = @"SELECT
                            ALL_SKU_INFO.ID_SKU
                            ,ALL_SKU_INFO.Nombre_Producto
                            ,ALL_SKU_INFO.Codigo_Barras as CodigoSKU
                            ,ALL_SKU_INFO.Codigo_Interno
                            ,ALL_SKU_INFO.TALLE_COD
                            ,SKU_All_Categorias.* 
                            ,ALL_SKU_INFO.CALIDAD_NOMBRE
                            ,TALLE_VAL1
                            ,(case when STOCK_PACKS.Cantidad_Pack is null then
                                ISNULL(CONVERT(decimal(14,0),r.Stock_Deposito),0)
                                else STOCK_PACKS.Cantidad_Pack end) as Stock_Depositos_Web
                            ,ISNULL(CONVERT(decimal(14,0),r.Stock_Transito),0)  as Stock_Transito_Depositos_Web
                            ,ISNULL(CONVERT(decimal(14,0),STOK_RESERVADO.Total_Reservado),0) as Stock_Reservado
                            ,ISNULL(CONVERT(decimal(14,0),STOCK_ON_ORDER.Total_On_Order),0) as Stock_On_Order
                            ,case when STOCK_PACKS.Cantidad_Pack is null then 'SKU' else 'PACK' end as Tipo_SKU
                            ,(case when STOCK_PACKS.Cantidad_Pack is null then
                                ISNULL(CONVERT(decimal(14,0),STOCK_EMPRESA.TOTAL_EMPRESA_CON_TRANSITO),0)
                                else STOCK_PACKS.Cantidad_Pack end)
                                 as Stock_Total_Empresa
                            ,ISNULL(convert(varchar(100),isnull(Prod_CANT_IMG.IMAGENES,0)),0) Cant_Imagenes_Variante
                            ,CATEGORIAS_WEB_SKU.NOMBRE_SKU
                            ,CATEGORIAS_WEB_SKU.HABILITADO
                            ,CATEGORIAS_WEB_SKU.Prioridad_SKU_1
                            ,CATEGORIAS_WEB_SKU.Prioridad_SKU_2
                            ,CATEGORIAS_WEB_SKU.Stock_Seguridad
                            ,CATEGORIAS_WEB_SKU.WEB
                            ,CATEGORIAS_WEB_SKU.CodeECommerce_Variante
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_1  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_2  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_3  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_4  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_5  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_6  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_7  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_8  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_9  
                            ,CATEGORIAS_WEB_SKU.VAL_CAT_10
                            from
                            ALL_SKU_INFO 
                            left outer join SKU_All_Categorias on SKU_All_Categorias.ID_SKU=ALL_SKU_INFO.ID_SKU
							inner join CATEGORIAS_WEB_SKU on CATEGORIAS_WEB_SKU.Id_SKU = ALL_SKU_INFO.ID_SKU
                            left outer join 
		                    (select ID_SKU_EMPRESA,sum(Stock_deposito) as Stock_Deposito, SUM (stock_transito) Stock_Transito from [GET_STOCK_DEPOSITOS_A_FECHA](getdate(),null,null) stk
			                inner join Deposito  on Deposito.ID_Deposito=stk.ID_DEPOSITO
			                where deposito.ENvio_web = 1
			                group by ID_SKU_EMPRESA
		                    ) r on ALL_SKU_INFO.ID_SKU_Empresa=r.ID_SKU_Empresa 
                            left outer join (
                                select id_sku_empresa,sum(cantidad) Total_Reservado 
                                from factura
                                inner join factura_linea fl on fl.id_facura=id_documento
                                where suspendida=1
                                group by id_sku_empresa
                            ) STOK_RESERVADO on STOK_RESERVADO.id_Sku_empresa=ALL_SKU_INFO.id_sku_empresa
                            left outer join (
                            SELECT ID_SKU_EMPRESA,sum(Cant_Pendiente) as Total_On_Order from ORDEN_SKU_CANTIDADES
                            where orden_finalizada=0
                            group by id_Sku_empresa
                            ) STOCK_ON_ORDER on STOCK_ON_ORDER.id_sku_Empresa=ALL_SKU_INFO.ID_SKU_Empresa
                            left outer join (
                            select ID_SKU_EMPRESA,SUM(Stock_Deposito + Stock_Transito) as TOTAL_EMPRESA_CON_TRANSITO from [GET_STOCK_SKU_SUCURSALES_A_FECHA](GETDATE()+1) 
                            group by ID_SKU_EMPRESA 
                            ) STOCK_EMPRESA on STOCK_EMPRESA.id_sku_Empresa=ALL_SKU_INFO.ID_SKU_Empresa
                            LEFT OUTER JOIN (
	                        select ID_SKU_EMPRESA,SUM(Stock_Deposito) Cantidad_Pack from GET_STOCK_PACKS_DEPOSITOS_A_FECHA(GETDATE(),null ,null)
	                        inner join Deposito on Deposito.ID_Deposito = GET_STOCK_PACKS_DEPOSITOS_A_FECHA.ID_DEPOSITO
	                        where Deposito.Envio_Web = 1
	                        group by ID_SKU_EMPRESA
                            ) STOCK_PACKS on STOCK_PACKS.ID_SKU_EMPRESA = ALL_SKU_INFO.id_sku_Empresa
                            left outer join (
                            SELECT ID_SKU,COUNT(*) IMAGENES FROM VW_IMAGENES_SKU 
                            group by ID_SKU) Prod_CANT_IMG on Prod_CANT_IMG .ID_SKU=ALL_SKU_INFO.ID_SKU
                            WHERE (@PARAM_CodigoSKU IS NULL OR ALL_SKU_INFO.Codigo_Barras = @PARAM_CodigoSKU)
                            AND (@PARAM_WEB IS NULL OR @PARAM_WEB=CATEGORIAS_WEB_SKU.WEB  )
                            AND (@PARAM_EMPRESA IS NULL OR @PARAM_EMPRESA=ALL_SKU_INFO.ID_EMPRESA)
                            and ALL_SKU_INFO.COD_BARRA_ES_INTERNO=1 and Borrado_SKU_EMPRESA=0
                            and ALL_SKU_INFO.Activo=1";

                    // codigoSKU is compared with Codigo_Barras, which is returned as CodigoSKU,
                    // and blank codes or webs become DBNull so their filter is dropped. Unlike the
                    // product query, the company comes from the idempresa argument. With no value,
                    // @PARAM_EMPRESA IS NULL holds and SKUs of every company are returned.
                    return ctx.ExecuteQuery(sql,
                                    new StoredProcedureParameter("PARAM_CodigoSKU", codigoSKU.IsNullOrWhiteSpace() ? (object)DBNull.Value : codigoSKU, DbType.String, false, ParameterDirection.Input),
                                    new StoredProcedureParameter("PARAM_WEB", Web.IsNullOrWhiteSpace() ? (object)DBNull.Value : Web, DbType.String, false, ParameterDirection.Input),
                                    new StoredProcedureParameter("PARAM_EMPRESA", !idempresa.HasValue ? (object)DBNull.Value : idempresa, DbType.Int64, false, ParameterDirection.Input));
                                 
                }
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }

        /// <summary>
        /// Lists the distinct WEB values found in CATEGORIAS_WEB, as strings.
        /// </summary>
        public List<string> GetWebsFromCategoriasWeb()
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // Each DataRow gives the first item of its ItemArray converted with ToString,
                    // so a NULL WEB comes back as an empty string, since DBNull.ToString returns
                    // String.Empty.
                    return ctx.ExecuteQuery("select distinct WEB from CATEGORIAS_WEB").Select().Select(dr => dr.ItemArray.Select(x => x.ToString()).ToArray().First()).ToList();
                }
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Returns the distinct values held in one numbered category column of CATEGORIAS_WEB,
        /// sorted ascending by that column.
        /// </summary>
        public List<string> GetValoresCategoriaWeb(int catNumber)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // catNumber becomes part of the column name rather than a bound parameter, so
                    // 3 reads VAL_CAT_3. The queries in this file use VAL_CAT_1 to VAL_CAT_10, and
                    // any database error for a column name goes through the handler. NULL values
                    // come back as empty strings.
                    return ctx.ExecuteQuery(StringUtils.FormatString("select distinct VAL_CAT_{0} from CATEGORIAS_WEB order by 1",catNumber)).Select().Select(dr => dr.ItemArray.Select(x => x.ToString()).ToArray().First()).ToList();
                }
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Same as GetValoresCategoriaWeb, but it reads the numbered columns of CATEGORIAS_WEB_SKU.
        /// </summary>
        public List<string> GetValoresCategoriaWebSKU(int catNumber)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    return ctx.ExecuteQuery(StringUtils.FormatString("select distinct VAL_CAT_{0} from CATEGORIAS_WEB_SKU order by 1", catNumber)).Select().Select(dr => dr.ItemArray.Select(x => x.ToString()).ToArray().First()).ToList();
                }
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Loads the attribute definitions configured for one web. With no TIPO_CATEGORIA filter,
        /// both product and SKU definitions come back, and the query sets no order.
        /// </summary>
        public List<Tuple<string,string,string,string>> GetCategoriasWeb(string WEB)
        {
            try
            {
                var lst = new List<Tuple<string, string, string, string>>();
                using (var ctx = CreateNewContext())
                {
                    var sql = "SELECT Atributo,Nombre,Tipo_Dato, Query FROM CATEGORIAS_WEB_ATRIBUTOS WHERE WEB = @web";
                  
                    foreach(DataRow dr in ctx.ExecuteQuery(sql, new StoredProcedureParameter("web", WEB, DbType.String, false,
                                                  ParameterDirection.Input)).Rows)
                    {
                        // The tuple holds Atributo, Nombre, Tipo_Dato and Query, in that order.
                        // Tipo_Dato and Query may be NULL and map to null. Atributo and Nombre are
                        // cast directly, so a NULL there raises InvalidCastException, which the
                        // catch passes to the handler.
                        Tuple<string, string, string, string> def = Tuple.Create((string)dr[0], (string)dr[1], dr[2]==DBNull.Value ? null : (string)dr[2], dr[3] == DBNull.Value ? null : (string)dr[3]);

                        lst.Add(def);
                    }
                  
                }
                return lst;
               
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Returns the product or SKU attribute definitions for every web. Unlike the overloads
        /// that take a web name, the result keeps the WEB column and stays a DataTable.
        /// </summary>
        public DataTable GetCategoriasWeb(bool sku)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    var sql = "SELECT WEB,Atributo,Nombre,Tipo_Dato, Query FROM CATEGORIAS_WEB_ATRIBUTOS WHERE TIPO_CATEGORIA = 'PRODUCTO'";
                    // The product query is the default, and sku=true replaces it with the SKU
                    // query.
                    if (sku)
                    {
                        sql = "SELECT WEB,Atributo,Nombre,Tipo_Dato, Query FROM CATEGORIAS_WEB_ATRIBUTOS WHERE TIPO_CATEGORIA = 'SKU'";
                    }
                    return ctx.ExecuteQuery(sql);

                }
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Same tuple shape as GetCategoriasWeb(string), limited to one TIPO_CATEGORIA:
        /// producto=true returns 'PRODUCTO' definitions and false returns 'SKU' ones.
        /// </summary>
        public List<Tuple<string, string, string, string>> GetCategoriasWebProdSKU(string WEB, bool producto)
        {
            try
            {
                var lst = new List<Tuple<string, string, string, string>>();
                using (var ctx = CreateNewContext())
                {
                    // Here the SKU text is the default and is replaced when producto is true, the
                    // opposite sense of the flag in GetCategoriasWeb(bool).
                    var sql = "SELECT Atributo,Nombre,Tipo_Dato, Query FROM CATEGORIAS_WEB_ATRIBUTOS WHERE WEB = @web AND TIPO_CATEGORIA='SKU'";
                    if (producto)
                    {
                        sql = "SELECT Atributo,Nombre,Tipo_Dato, Query FROM CATEGORIAS_WEB_ATRIBUTOS WHERE WEB = @web AND TIPO_CATEGORIA='PRODUCTO'";
                    }

                    foreach (DataRow dr in ctx.ExecuteQuery(sql, new StoredProcedureParameter("web", WEB, DbType.String, false,
                                                  ParameterDirection.Input)).Rows)
                    {
                        Tuple<string, string, string, string> def = Tuple.Create((string)dr[0], (string)dr[1], dr[2] == DBNull.Value ? null : (string)dr[2], dr[3] == DBNull.Value ? null : (string)dr[3]);

                        lst.Add(def);
                    }

                }
                return lst;

            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
        /// <summary>
        /// Writes every given field to the CATEGORIAS_WEB row keyed by product ID and web,
        /// inserting the row first if it is missing, and reports whether the batch affected any
        /// row.
        /// </summary>
        public bool SaveCategoriasProductosWeb(string Id_Producto, string web,bool HABILITADO,string NOMBRE_PRODUCTO,int Prioridad_HOME,int Prioridad_CATEGORIA, int Stock_Seguridad,string CodeECommerce
            ,string cat1,string cat2,string cat3,string cat4,string cat5,string cat6, string cat7, string cat8, string cat9, string cat10 )
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    // Unlike the read methods, this one runs a SqlCommand directly on the
                    // context's connection. The connection is opened here, and the inner using
                    // disposes it even if ExecuteNonQuery throws.
                    using (var cx = ctx.GetSqlConnection())
                    {
                        cx.Open();
                        //Creacion del comando.
                        SqlCommand comm = cx.CreateCommand();
                        // The batch holds two statements. The INSERT runs only when no row exists
                        // for the (Id_Producto, web) pair, while the UPDATE runs every time, so a
                        // row just inserted is rewritten at once with the same values. Id_Producto
                        // arrives as a string and is sent as text.
                        comm.CommandText = @"IF NOT EXISTS(SELECT 1 FROM CATEGORIAS_WEB WHERE Id_Producto = @Id_Producto AND WEB = @web) INSERT INTO CATEGORIAS_WEB (Id_Producto,web,HABILITADO, NOMBRE_PRODUCTO, Prioridad_HOME, Prioridad_CATEGORIA, Stock_Seguridad,CodeECommerce,VAL_cat_1,VAL_cat_2,VAL_cat_3,VAL_cat_4,VAL_cat_5,VAL_cat_6,VAL_cat_7,VAL_cat_8,VAL_cat_9,VAL_cat_10) VALUES (@Id_Producto,@web,@HABILITADO, @NOMBRE_PRODUCTO, @Prioridad_HOME, @Prioridad_CATEGORIA, @Stock_Seguridad, @CodeECommerce, @cat1,@cat2,@cat3,@cat4,@cat5,@cat6,@cat7,@cat8,@cat9,@cat10)UPDATE CATEGORIAS_WEB SET WEB = @web, HABILITADO=@HABILITADO,NOMBRE_PRODUCTO=@NOMBRE_PRODUCTO,Prioridad_HOME=@Prioridad_HOME,Prioridad_CATEGORIA=@Prioridad_CATEGORIA,Stock_Seguridad=@Stock_Seguridad,CodeECommerce=@CodeECommerce,VAL_CAT_1=@cat1, VAL_CAT_2=@cat2, VAL_CAT_3=@cat3, VAL_CAT_4=@cat4, VAL_CAT_5=@cat5, VAL_CAT_6=@cat6, VAL_CAT_7=@cat7, VAL_CAT_8=@cat8,VAL_CAT_9=@cat9,VAL_CAT_10=@cat10 WHERE Id_Producto=@Id_Producto AND WEB = @web";
                        comm.Parameters.AddWithValue("@Id_Producto", Id_Producto);
                        comm.Parameters.AddWithValue("@web", web);
                        // AddWithValue infers each SQL type from the .NET value, so the bool is
                        // sent as a bit and the following ints as int.
                        comm.Parameters.AddWithValue("@HABILITADO", HABILITADO);
                        comm.Parameters.AddWithValue("@NOMBRE_PRODUCTO", NOMBRE_PRODUCTO != null ? NOMBRE_PRODUCTO : (object)DBNull.Value);
                        // Priorities and safety stock are non-nullable ints, so this method always
                        // writes a number to those columns and can never set them to NULL.
                        comm.Parameters.AddWithValue("@Prioridad_HOME", Prioridad_HOME);
                        comm.Parameters.AddWithValue("@Prioridad_CATEGORIA", Prioridad_CATEGORIA);
                        comm.Parameters.AddWithValue("@Stock_Seguridad", Stock_Seguridad);
                        comm.Parameters.AddWithValue("@CodeECommerce", CodeECommerce != null ? CodeECommerce : (object)DBNull.Value);
                        // Like NOMBRE_PRODUCTO and CodeECommerce, a null category value is sent
                        // as DBNull so the column is stored as SQL NULL.
                        comm.Parameters.AddWithValue("@cat1", cat1 != null ? cat1 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat2", cat2 != null ? cat2 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat3", cat3 != null ? cat3 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat4", cat4 != null ? cat4 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat5", cat5 != null ? cat5 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat6", cat6 != null ? cat6 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat7", cat7 != null ? cat7 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat8", cat8 != null ? cat8 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat9", cat9 != null ? cat9 : (object)DBNull.Value);
                        comm.Parameters.AddWithValue("@cat10", cat10 != null ? cat10 : (object)DBNull.Value);

                        // The count adds up rows from both statements. In the plain case, a new
                        // pair gives 2 (insert plus update) and an existing pair gives 1.
                        int cantidad = comm.ExecuteNonQuery();

                        cx.Close();

                        // Returns true whenever the batch reported at least one affected row, and
                        // false only when the count is 0 or less.
                        return cantidad > 0;
                    }

                }
            }
            catch (Exception exc)
            {
                throw BLExceptionHandler.HandleException(exc);
            }
        }
    }

}
