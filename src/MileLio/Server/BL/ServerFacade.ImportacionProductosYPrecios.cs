/*
 * Stages product and price import lines into SQL entry tables, runs the stored procedures that
 * process a staged batch, and reads the batch log; the same facade also serves daily sales plans,
 * price lists, sizes, stock, card limits and financial promotions. An import is a sequence tied
 * together by one process ID: a CopyToEntryTable method writes rows tagged with it, the matching
 * Excecute method runs LOAD_PRODUCTOS or UPDATE_PRECIOS with that ID, and GetImportProductosLog
 * reads the log rows for it. Some methods open their own context with CreateNewContext inside a
 * using block. Others take one from GetContext(qHelper) and release it through DisposeIfNeeded in
 * a finally block. Most methods route exceptions through BLExceptionHandler.HandleException and
 * throw what it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using MileLio.Entities;
using MileLio.Entities.Utils;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;

using MileLio.Common.BL;
using MileLio.Common.BL.Utils;

namespace MileLio.Server.BL
{
    public partial class ServerFacade : MileLio.Common.BL.CommonFacade
    {
        #region Productos

        /// <summary>
        /// Builds every staging row in memory and then writes them all in a single bulk copy, so if
        /// any line fails while its row is built, nothing reaches __Load_Productos_Entry. An empty
        /// list bulk-copies a table with no rows.
        /// </summary>
        public void ImportProductos_CopyToEntryTable(List<ImportProductoSelectionData> ImportLines, long processID)
        {
            try
            {
                //Obtengo el datetime del servidor y no de la maquina cliente
                DateTime FechaServidor = DateTime.Now;

                using (MileLioEntities context = CreateNewContext())
                {
                    // The condition 1=2 is never true, so the query returns no rows but still
                    // carries the entry table's columns. NewRow then produces rows with exactly
                    // that schema, which BulkCopy can map back onto the same table.
                    DataTable tableLoad = context.ExecuteQuery("select * from __Load_Productos_Entry where 1=2");

                    foreach (ImportProductoSelectionData importLine in ImportLines)
                    {
                        DataRow row = tableLoad.NewRow();

                        // The process ID is what the later LOAD_PRODUCTOS call and the log query
                        // use to find this batch's rows, so every row must carry the same value
                        // that is passed to ImporProductosExcecute.
                        row["PROCESS_ID".Trim()] = processID;
                        // FechaServidor is read once before the loop, so every row in the batch
                        // gets an identical ROW_DATE.
                        row["ROW_DATE".Trim()] = FechaServidor;
                        row["CODIGO_PRODUCTO".Trim()] = importLine.SkuEmpresa.ProductoCodigo;
                        row["CODIGO_ORIGEN".Trim()] = importLine.SkuEmpresa.CodigoOrigen;
                        row["NOMBRE".Trim()] = importLine.SkuEmpresa.Producto;
                        row["DESCRIPCION".Trim()] = importLine.DescripcionProducto;
                        row["DESCRIPCION_ABREVIADA".Trim()] = importLine.DescripcionAbreviada;
                        row["COMENTARIOS_SKU".Trim()] = importLine.SkuEmpresa.ComentarioSKU;
                        row["CODIGO_UNIDAD_GESTION".Trim()] = importLine.CodigoUnidadGestion;
                        row["CODIGO_TALLE".Trim()] = importLine.SkuEmpresa.TalleCodeAux;
                        row["CODIGO_CALIDAD".Trim()] = importLine.SkuEmpresa.CalidadCod;
                        row["CODIGO_TEMPORADA".Trim()] = importLine.CodigoTemporada;
                        row["CODIGO_PROVEEDOR".Trim()] = importLine.CodigoProveedor;
                        row["CODIGO_INTERNO_SKU".Trim()] = importLine.SkuEmpresa.CodigoInterno;
                        row["CODIGOBARRAS_ADIC_SKU".Trim()] = importLine.SkuEmpresa.FirstCodigoBarrasAdicional;
                        row["BLOQUEADO".Trim()] = importLine.Bloqueado;
                        row["MOTIVO_BLOQUEO".Trim()] = importLine.RazonBloqueo;
                        row["ES_SALDO".Trim()] = importLine.EsSaldo;
                        row["ES_IMPORTADO".Trim()] = importLine.Importado;
                        row["ES_TAG_ON".Trim()] = importLine.TagOn;

                        row["COSTO_NIVEL_PRODUCTO".Trim()] = importLine.CostoANivelPorducto;
                        row["SALDO_NIVEL_PRODUCTO".Trim()] = importLine.SaldoANivelProducto;

                        // Casting to object before ?? makes a null price become DBNull.Value,
                        // which is what a DataRow needs to store a database NULL. For example, a
                        // PrecioLista3 of null is stored as NULL, and 150.5 is stored as 150.5.
                        row["PRECIO_LISTA_1".Trim()] = (object)importLine.PrecioLista1 ?? DBNull.Value;
                        row["PRECIO_LISTA_2".Trim()] = (object)importLine.PrecioLista2 ?? DBNull.Value;
                        row["PRECIO_LISTA_3".Trim()] = (object)importLine.PrecioLista3 ?? DBNull.Value;
                        row["PRECIO_LISTA_4".Trim()] = (object)importLine.PrecioLista4 ?? DBNull.Value;
                        row["PRECIO_LISTA_5".Trim()] = (object)importLine.PrecioLista5 ?? DBNull.Value;
                        row["PRECIO_LISTA_6".Trim()] = (object)importLine.PrecioLista6 ?? DBNull.Value;

                        row["PRECIO_COSTO".Trim()] = (object)importLine.Costo ?? DBNull.Value;

                        row["ID_MONEDA_COSTO".Trim()] = (object)importLine.IDMonedaCosto ?? DBNull.Value;
                        row["CODIGO_IMPUESTO_IVA".Trim()] = importLine.CodigoImpuestoIva;
                        row["TEMPORALIDAD".Trim()] = importLine.Temporalidad;
                        // The start-of-sale date is read from the SKU, not from the import line,
                        // and falls back to DBNull when it is null.
                        row["FECHA_INICIO_VENTA".Trim()] = (object)importLine.SkuEmpresa.FechaInicioVenta ?? DBNull.Value;

                        // Agrego los valores de categoria
                        var tuplaCategoriaValor = importLine.SkuEmpresa.ValoresProdcutoTupla.Union(importLine.SkuEmpresa.ValoresSKUTupla);

                        // Union merges the product-level and SKU-level category tuples and drops
                        // duplicates under their default equality, so a tuple found in both lists
                        // is written once.
                        foreach (var valor in tuplaCategoriaValor)
                        {
                            // Column names are built from the category ID: category 7 fills
                            // ID_CAT_7, COD_CAT_7 and NOM_CAT_7. The entry table must already have
                            // those columns, because the DataRow indexer throws on an unknown
                            // column name. If two tuples share a category ID, the one enumerated
                            // later overwrites the earlier one.
                            row["ID_CAT_" + valor.IDCategoria.ToString()] = (object)valor.IDValor ?? DBNull.Value;
                            row["COD_CAT_" + valor.IDCategoria.ToString()] = (object)valor.Codigo ?? DBNull.Value;
                            row["NOM_CAT_" + valor.IDCategoria.ToString()] = (object)valor.Valor ?? DBNull.Value;
                        }

                        tableLoad.Rows.Add(row);
                    }

                    // Bulk copy targets the same table the schema was read from, so the row layout
                    // matches.
                    context.BulkCopy(tableLoad, "__Load_Productos_Entry");
                }
            }
            catch (Exception ex)
            {
                // The handler's return value is thrown in place of the original exception.
                throw BLExceptionHandler.HandleException(ex);
            }
        }



        /// <summary>
        /// Same staging pattern as the product import, but it fills only the identifying product
        /// code, quality code, the six list prices, cost and cost currency into
        /// __Update_precios_Productos_Entry. Rows are identified by product code plus quality code.
        /// </summary>
        public void UpdatePrecios_CopyToEntryTable(List<ImportProductoSelectionData> ImportLines, long processID)
        {
            try
            {
                //Obtengo el datetime del servidor y no de la maquina cliente
                DateTime FechaServidor = DateTime.Now;

                using (MileLioEntities context = CreateNewContext())
                {
                    // Empty result used only to obtain the column schema, as in the product
                    // import.
                    DataTable tableLoad = context.ExecuteQuery("select * from __Update_precios_Productos_Entry where 1=2");

                    foreach (ImportProductoSelectionData importLine in ImportLines)
                    {
                        DataRow row = tableLoad.NewRow();

                        row["PROCESS_ID".Trim()] = processID;
                        row["ROW_DATE".Trim()] = FechaServidor;
                        row["CODIGO_PRODUCTO".Trim()] = importLine.SkuEmpresa.ProductoCodigo;
                        row["CODIGO_CALIDAD".Trim()] = importLine.SkuEmpresa.CalidadCod;

                        //Precios
                        row["PRECIO_LISTA_1".Trim()] = (object)importLine.PrecioLista1 ?? DBNull.Value;
                        row["PRECIO_LISTA_2".Trim()] = (object)importLine.PrecioLista2 ?? DBNull.Value;
                        row["PRECIO_LISTA_3".Trim()] = (object)importLine.PrecioLista3 ?? DBNull.Value;
                        row["PRECIO_LISTA_4".Trim()] = (object)importLine.PrecioLista4 ?? DBNull.Value;
                        row["PRECIO_LISTA_5".Trim()] = (object)importLine.PrecioLista5 ?? DBNull.Value;
                        row["PRECIO_LISTA_6".Trim()] = (object)importLine.PrecioLista6 ?? DBNull.Value;

                        row["PRECIO_COSTO".Trim()] = (object)importLine.Costo ?? DBNull.Value;
                        row["ID_MONEDA_COSTO".Trim()] = (object)importLine.IDMonedaCosto ?? DBNull.Value;

                        tableLoad.Rows.Add(row);
                    }

                    context.BulkCopy(tableLoad, "__Update_precios_Productos_Entry");
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Writes into the same entry table as UpdatePrecios_CopyToEntryTable, but identifies rows
        /// by SKU rather than by product. The rows carry no marker of which kind of code they hold.
        /// Of the inputs shown, only the preciosPorProductos flag, sent to UPDATE_PRECIOS as
        /// TIPO_COD_PRODUCTOS, tells the two cases apart, so the caller must pass a flag that
        /// matches the staging method it used.
        /// </summary>
        public void UpdatePreciosPorSKU_CopyToEntryTable(List<ImportProductoSelectionData> ImportLines, long processID)
        {
            try
            {
                //Obtengo el datetime del servidor y no de la maquina cliente
                DateTime FechaServidor = DateTime.Now;

                using (MileLioEntities context = CreateNewContext())
                {
                    DataTable tableLoad = context.ExecuteQuery("select * from __Update_precios_Productos_Entry where 1=2");

                    foreach (ImportProductoSelectionData importLine in ImportLines)
                    {
                        DataRow row = tableLoad.NewRow();

                        row["PROCESS_ID".Trim()] = processID;
                        row["ROW_DATE".Trim()] = FechaServidor;
                        // The SKU's internal code is placed in the CODIGO_PRODUCTO column here,
                        // not the product code.
                        row["CODIGO_PRODUCTO".Trim()] = importLine.SkuEmpresa.CodigoInterno;
                        // An empty string, not DBNull, so the quality column holds empty text for
                        // every SKU-based row.
                        row["CODIGO_CALIDAD".Trim()] = "";

                        //Precios
                        row["PRECIO_LISTA_1".Trim()] = (object)importLine.PrecioLista1 ?? DBNull.Value;
                        row["PRECIO_LISTA_2".Trim()] = (object)importLine.PrecioLista2 ?? DBNull.Value;
                        row["PRECIO_LISTA_3".Trim()] = (object)importLine.PrecioLista3 ?? DBNull.Value;
                        row["PRECIO_LISTA_4".Trim()] = (object)importLine.PrecioLista4 ?? DBNull.Value;
                        row["PRECIO_LISTA_5".Trim()] = (object)importLine.PrecioLista5 ?? DBNull.Value;
                        row["PRECIO_LISTA_6".Trim()] = (object)importLine.PrecioLista6 ?? DBNull.Value;

                        row["PRECIO_COSTO".Trim()] = (object)importLine.Costo ?? DBNull.Value;
                        row["ID_MONEDA_COSTO".Trim()] = (object)importLine.IDMonedaCosto ?? DBNull.Value;

                        tableLoad.Rows.Add(row);
                    }

                    context.BulkCopy(tableLoad, "__Update_precios_Productos_Entry");
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs LOAD_PRODUCTOS over the rows staged earlier under ProcessID. The user ID is taken
        /// from CallerUser rather than from a parameter. Each price list ID may be null and is
        /// passed through as given. No SaveChanges is called, because the work happens inside the
        /// procedure.
        /// </summary>
        public void ImporProductosExcecute(long ProcessID, long idEmpresa, Boolean preciosIVAInc, bool bloquearSKUsInexistentes,
            Boolean aplicarActualizacion, string codCategoriaNoEncontrada, Boolean ignorarActualizacionPrecio, Boolean ignorarProductosExistentes,
            Boolean crearValoresCategoria, Boolean ProcesarCeros,
            long? idListaPrecios1, long? idListaPrecios2, long? idListaPrecios3, long? idListaPrecios4, long? idListaPrecios5, long? idListaPrecios6)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // Parameter names must match the procedure's parameter names, which is why the
                    // C# argument names and the SQL names differ.
                    context.ExecuteStoreProcedure("LOAD_PRODUCTOS",
                        108000,
                        new StoredProcedureParameter("Process_ID", ProcessID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_EMPRESA", idEmpresa, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("PRECIOS_IVA_INC", preciosIVAInc, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("BLOQUEAR_SKUS_INEXISTENTES", bloquearSKUsInexistentes, DbType.Boolean, true, ParameterDirection.Input),
                        new StoredProcedureParameter("APLICAR_ACTUALIZACION", aplicarActualizacion, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("COD_VAL_CAT_NO_ENCONTRADO", codCategoriaNoEncontrada, DbType.String, false, ParameterDirection.Input),
                        new StoredProcedureParameter("IGNORAR_ACTUALIZACIONES_PRECIO", ignorarActualizacionPrecio, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("IGNORAR_PRODUCTOS_EXISTENTES", ignorarProductosExistentes, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("PROCESAR_PRECIOS_COSTOS_CEROS", ProcesarCeros, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_USUARIO_EJECUCION", CallerUser.ID, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("CREAR_VALORES_CATEGORIAS", crearValoresCategoria, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_1", idListaPrecios1, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_2", idListaPrecios2, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_3", idListaPrecios3, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_4", idListaPrecios4, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_5", idListaPrecios5, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_6", idListaPrecios6, DbType.Int64, true, ParameterDirection.Input)
                        );
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Runs UPDATE_PRECIOS over rows staged by either UpdatePrecios_CopyToEntryTable or
        /// UpdatePreciosPorSKU_CopyToEntryTable under ProcessID. It passes the same kinds of
        /// options as the product load, plus TIPO_COD_PRODUCTOS.
        /// </summary>
        public void UpdatePreciosExcecute(long ProcessID, long idEmpresa, Boolean preciosIVAInc,
            Boolean aplicarActualizacion, Boolean ignorarActualizacionPrecio, Boolean preciosPorProductos, Boolean ProcesarCeros,
            long? idListaPrecios1, long? idListaPrecios2, long? idListaPrecios3, long? idListaPrecios4, long? idListaPrecios5, long? idListaPrecios6)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.ExecuteStoreProcedure("UPDATE_PRECIOS",
                        108000,
                        new StoredProcedureParameter("Process_ID", ProcessID, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_EMPRESA", idEmpresa, DbType.Int64, false, ParameterDirection.Input),
                        new StoredProcedureParameter("PRECIOS_IVA_INC", preciosIVAInc, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("APLICAR_ACTUALIZACION", aplicarActualizacion, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("IGNORAR_ACTUALIZACIONES_PRECIO", ignorarActualizacionPrecio, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("PROCESAR_PRECIOS_COSTOS_CEROS", ProcesarCeros, DbType.Boolean, false, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_USUARIO_EJECUCION", CallerUser.ID, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_1", idListaPrecios1, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_2", idListaPrecios2, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_3", idListaPrecios3, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_4", idListaPrecios4, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_5", idListaPrecios5, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("ID_LISTA_PRECIOS_6", idListaPrecios6, DbType.Int64, true, ParameterDirection.Input),
                        new StoredProcedureParameter("TIPO_COD_PRODUCTOS", preciosPorProductos, DbType.Boolean, true, ParameterDirection.Input)
                        );
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        
        /// <summary>
        /// Returns the log rows for one batch, oldest first by Log_Date. The result is an in-memory
        /// DataTable, so it stays usable after the context is disposed.
        /// </summary>
        public System.Data.DataTable GetImportProductosLog(long ProcessID)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // ProcessID is a long, so the formatted text inserted into the SQL contains
                    // only digits and an optional minus sign.
                    return context.ExecuteQuery(String.Format("SELECT * FROM __Load_Productos_Log WHERE Process_ID = {0} order by Log_Date", ProcessID));
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion Productos
                        
        /// <summary>
        /// The context may belong to qHelper. ToList runs the query before the finally block
        /// executes, so the list is complete before DisposeIfNeeded can dispose the context.
        /// Entries come back ordered by Orden.
        /// </summary>
        public List<PlanVentaDiariaConfig> GetPlanVentaDiarioConfig(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return context.PlanVentaDiariaConfigSet.OrderBy(x => x.Orden).ToList();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Filtering is delegated to ProductoMgr, built with this facade's caller user, company and
        /// branch.
        /// </summary>
        public List<ImportPlanDiarioSelectionData> GetPlanesVentaByFilter(DateTime fechaDesde, DateTime fechaHasta, EntityID<Sucursal> idSucursal)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return new ProductoMgr(context, CallerUser, Empresa, Sucursal).GetPlanesVentaByFilter(fechaDesde, fechaHasta, idSucursal);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The manager applies the changes to the context, and the single SaveChanges commits them.
        /// If the manager throws, SaveChanges is not reached and nothing is saved.
        /// </summary>
        public void SavePlanVentaDiaria(List<ImportPlanDiarioSelectionData> importLines)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    new ProductoMgr(context, CallerUser, Empresa, Sucursal).SavePlanVentaDiaria(importLines);

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Deletes daily plan rows in a date range and returns the count reported by the database.
        /// Passing null for idSucursal leaves out the branch filter, so rows for all branches in
        /// the range are deleted.
        /// </summary>
        public int DeletePlanDiario(DateTime fechaDesde, DateTime fechaHasta, EntityID<Sucursal> idSucursal = null)
        {
            // deletedRows is returned only on success, since any exception is rethrown by the
            // catch block.
            int deletedRows = 0;
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // Style 105 in SQL Server's CONVERT reads text as dd-mm-yyyy, which matches
                    // the "dd-MM-yyyy" format used below. Both bounds are therefore midnight of
                    // their dates, and BETWEEN includes both ends.
                    string sql = "DELETE FROM PLAN_VENTA_DIARIA WHERE FECHA BETWEEN CONVERT(DATETIME,'{0}',105) AND CONVERT(DATETIME,'{1}',105) ";
                    // The branch condition is appended before formatting. It contains only a
                    // numeric ID, so it adds no new placeholders.
                    sql += idSucursal != null ? " AND ID_SUCURSAL = " + idSucursal.ID.ToString() : "";

                    // Fills {0} and {1} with the formatted dates. The time of day on fechaDesde
                    // and fechaHasta is discarded at this point.
                    sql = StringUtils.FormatString(sql, fechaDesde.ToString("dd-MM-yyyy"), fechaHasta.ToString("dd-MM-yyyy"));

                    deletedRows = context.ExecuteStoreCommand(sql);

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }

            return deletedRows;
        }

        #region ListasPrecio
        /// <summary>
        /// Returns true when at least one price list has the given list as its ListaBase. Any()
        /// runs inside the using block, before the context is disposed.
        /// </summary>
        public bool ExistsListasPreciosHeredanDe(EntityID<ListaPrecio> listaPrecio)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return context.EmptyListaPrecioSet.Where(x => x.ListaBase.IDListaPrecio == listaPrecio.ID).Any();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        } 
        #endregion


        #region  Talleria Productos Config

        /// <summary>
        /// The entity is passed to the exception handler together with the error. The manager's
        /// changes are committed by the SaveChanges that follows.
        /// </summary>
        public void DeleteTalleriaProducto(TalleriaProducto entity)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    new ProductoMgr(context, CallerUser, Empresa, Sucursal).DeleteTalleriaProducto(entity);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex, entity);
            }
        }

        #endregion Talleria Productos Config


        #region Cuentas Contables

        /// <summary>
        /// Delegates directly to RealDeleteEntity and has no try/catch of its own.
        /// </summary>
        public void DeleteCuentaContable(CuentaContable entity)
        {
            RealDeleteEntity(entity);
        }

        #endregion


        #region TiposMedioPago

        /// <summary>
        /// The context comes from GetContext(qHelper) and is released through DisposeIfNeeded, so a
        /// caller-supplied helper decides whether the context outlives this call.
        /// </summary>
        public List<TipoMedioPago> GetAllTiposMedioPago(QueryHelper qHelper)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetAllTiposMedioPago();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        } 
        #endregion


        #region Talle


        /// <summary>
        /// includeInternalTalles is passed to the manager unchanged. Context handling follows the
        /// qHelper pattern.
        /// </summary>
        public List<Talle> GetAllTalles(bool includeInternalTalles, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new ProductoCommonMgr(context, CallerUser, Empresa, Sucursal).GetAllTalles(includeInternalTalles);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        } 
        #endregion

        #region Stock

        /// <summary>
        /// Returns the manager's stock total as a double, with the context released through
        /// DisposeIfNeeded.
        /// </summary>
        public double GetStockTotalSKUEmpresa(EntityID<SKUEmpresa> idSKUEmpresa, QueryHelper qHelper)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new StockCommonMgr(context, CallerUser, Empresa, Sucursal).GetStockTotalSKUEmpresa(idSKUEmpresa);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }
        #endregion


        #region Funciones para el Control de las tarjetas

        /// <summary>
        /// Returns null when the configuration key RESET_EMPLEADOS_LIMIT has no value.
        /// </summary>
        public int? GetDiaReseteoLimitesCompraEmpleados()
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    var res = context.GetConfigurationDBValue("RESET_EMPLEADOS_LIMIT");
                    // The stored text is parsed as a short and then widened to int?. For example,
                    // "15" gives 15. Text that is not a number, or one outside -32768..32767,
                    // makes short.Parse throw, and that exception goes through the handler.
                    return res == null ? default(int?) : (int?)short.Parse(res);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Stores the day number as text under the same key the getter reads, with no range check.
        /// Because the getter uses short.Parse, only values within the short range read back.
        /// </summary>
        public void SetDiaReseteoLimitesCompraEmpleados(int nroDia)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    context.SetConfigurationDBValue("RESET_EMPLEADOS_LIMIT", nroDia.ToString());
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion


        #region  PROMOCIONES FINANCIERAS

        /// <summary>
        /// incluirHistoricas is forwarded unchanged to FacturacionCommonMgr. The context follows
        /// the qHelper pattern.
        /// </summary>
        public List<PromocionFinanciera> GetPromocionesFinancierasTarjeta(EntityID<TarjetaCredito> tarjeta, Boolean incluirHistoricas, QueryHelper qHelper)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).GetPromocionesFinancierasTarjeta(tarjeta, incluirHistoricas);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// All filter arguments, including null dates and null IDs, are passed unchanged to the
        /// manager, which decides how each one filters.
        /// </summary>
        public List<PromocionFinanciera> GetPromocionesFinancierasTarjetaByFilter(DateTime? FechaDesde, DateTime? FechaHasta, EntityID<Banco> Banco, EntityID<TarjetaCredito> Tarjeta, String Nombre, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal)
                    .GetPromocionesFinancierasTarjetaByFilter(FechaDesde, FechaHasta, Banco, Tarjeta, Nombre);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Distinct is applied in the query, so each promotion name appears once in the returned
        /// list.
        /// </summary>
        public List<string> GetNombresPromocionesDistinct()
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    return context.EmptyPromocionFinancieraSet.Select(x => x.Nombre).Distinct().ToList();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Gives every listed promotion the same validity dates in one SaveChanges call. IDs with
        /// no matching promotion are skipped, duplicate IDs have no extra effect, and an empty list
        /// changes nothing.
        /// </summary>
        public void ActulizarFechasPromocionesFinancieras(List<long> list, DateTime FechaDesde, DateTime FechaHasta)
        {
            try
            {
                using (MileLioEntities context = CreateNewContext())
                {
                    // ToList loads the matching promotions as tracked entities, so the changes
                    // made in ForEach are what SaveChanges writes back.
                    context.EmptyPromocionFinancieraSet.Where(x => list.Contains(x.IDPromocionFinanciera)).ToList()
                        .ForEach(x =>
                    {
                        x.VigenciaDesde = FechaDesde;
                        x.VigenciaHasta = FechaHasta;
                    });

                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        } 
        #endregion
    }
}
