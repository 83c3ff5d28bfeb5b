/*
 * Branch-side operations that each open their own data context and either delegate to manager
 * classes or run SQL directly. The main flow is a replication check: SincroControl counts rows
 * older than half a day in five tables, both on the branch database and on the main server. It
 * writes an audit entry for each table, emails support on any mismatch and stores the database
 * size as a branch property. SincroControlSetNextStatus turns the resulting dictionary into an OK-
 * or DIFF- value under PROPIEDAD_SUCURSAL_VALIDATION, which CheckSincroControlStatus reads back.
 * The remaining members save and maintain FacturaCompra records built from a Factura, create a
 * CuponPromo with its report, and return outstanding Pedido and Remito quantities and suspended
 * Factura rows for the logged branch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.Utils;
using MileLio.Entities;
using MileLio.Entities.PresentationModelDefinitions;
using MileLio.Entities.Utils;
using DevExpress.XtraReports.Parameters;
using MileLio.Common.Utils;
using APIsPagos;
using MileLio.Commons;
using System.Text;
using System.Data.Entity;


namespace MileLio.Branch.BL
{
    public partial class BranchFacade
        : CommonFacade
    {

        /// <summary>
        /// Hands coupon creation to CuponesMgr along with the current POS id, and commits the
        /// context before returning the coupon and report pair. Any exception is rethrown as
        /// whatever BLExceptionHandler produces.
        /// </summary>
        public Tuple<CuponPromo, DevExpress.XtraReports.UI.XtraReport> GenerarCuponChequeObsequio(FacturaSelectionData facutra, MapeoImpresoraLocal mapeo, decimal montoCupon)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    var resultado = new CuponesMgr(context, this.CallerUser, this.Empresa, this.Sucursal).GenerarCuponChequeObsequio(facutra, mapeo, montoCupon, this.Pos.GetEntityID<POS>());
                    context.SaveChanges();
                    return resultado;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public void FinishConfigDBIfNeeded()
        {
            try
            {
                // Runs only against a branch database; anywhere else the call returns without
                // doing anything.
                if (!CommonFacade.EsSucursalDB())
                    return;

                using (var context = CommonFacade.CreateEmptyContext())
                {
                    // The timeout is raised to 500 on this context only, because configuration
                    // work can run much longer than ordinary queries.
                    context.CommandTimeout = 500;
                    new ConfiguracionMgr(context, this.CallerUser, this.Sucursal, this.Pos).FinishConfigDBIfNeeded();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }


        public void DoDBMaintenanceIfNeeded()
        {
            try
            {
                if (!CommonFacade.EsSucursalDB())
                    return;

                using (var context = CommonFacade.CreateEmptyContext())
                {
                    context.CommandTimeout = 500;
                    // SincroControl is passed as a delegate, so ConfiguracionMgr decides whether
                    // and when the replication check runs as part of maintenance.
                    new ConfiguracionMgr(context, this.CallerUser, this.Sucursal, this.Pos).DoDBMaintenanceIfNeeded(false, this.SincroControl);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns a map from table name to (branch count, main server count) as strings, plus an
        /// "Espacio" entry holding the size figure. Outside a branch database it returns an empty
        /// map, which SincroControlSetNextStatus treats as nothing to record.
        /// </summary>
        public Dictionary<string, Tuple<string,string>> SincroControl()
        {
            if (!CommonFacade.EsSucursalDB())
                return new Dictionary<string, Tuple<string,string>>();

            Dictionary<string, Tuple<string, string>> result = new Dictionary<string, Tuple<string, string>>();

            // The five arrays below are parallel: entry i of each one describes the same table.
            // They must keep the same length and order, and table names must stay distinct because
            // result.Add throws on a duplicate key.
            string[] table_names = {
                "Movimiento_Stock",
                "Movimiento_Caja",
                "SKU_Empresa",
                "Factura",
                "Factura_Medio_Pago"
            };
            // In SQL Server, getdate()-0.5 means twelve hours ago. Only rows created before that
            // moment are counted, which gives recent rows time to replicate before they are
            // compared.
            string[] conditions = {
                "ID_SUCURSAL=@ID_SUCURSAL_LOGUEADA  and Fecha_Creacion < getdate()-0.5",
                "ID_SUCURSAL=@ID_SUCURSAL_LOGUEADA and Movimiento_Caja.Fecha_Creacion < getdate()-0.5",
                "ID_Empresa= @ID_EMPRESA_LOGUEADA and Fecha_Creacion < getdate()-0.5",
                "ID_Sucursal_Factura=@id_Sucursal_logueada and Factura.ACTIVE_FOR_REPLICATION=1 and Documento.Fecha_Creacion < getdate()-0.5",
                "Factura.ID_Sucursal_Factura=@id_Sucursal_logueada and Factura.ACTIVE_FOR_REPLICATION=1 and Factura_Medio_Pago.Fecha_Creacion < getdate()-0.5"
            };
            string[] parameters = {
                "@ID_SUCURSAL_LOGUEADA",
                "@ID_SUCURSAL_LOGUEADA",
                "@ID_EMPRESA_LOGUEADA",
                "@ID_SUCURSAL_LOGUEADA",
                "@ID_SUCURSAL_LOGUEADA"
            };
            string[] paramValues = {
                this.Sucursal.IDSucursal.ToString(),
                this.Sucursal.IDSucursal.ToString(),
                this.Empresa.IDEmpresa.ToString(),
                this.Sucursal.IDSucursal.ToString(),
                this.Sucursal.IDSucursal.ToString()
            };
            // Join clauses are inserted between the table name and the where clause. Tables with
            // an empty string are counted without a join.
            string[] preconds = {
                "",
                "inner join Caja on Caja.ID_Caja=Movimiento_Caja.ID_Caja",
                "",
                "inner join Documento on Documento.ID_Documento=Factura.ID_Documento",
                "inner join Factura on Factura.ID_Documento=Factura_Medio_Pago.ID_Factura"
            };
            // The size is measured only once, on the first pass through the loop, and that same
            // value goes into every audit row and into the "Espacio" entry.
            decimal TSE = -1;
            bool set_total_space = false;

            for (int i=0; i< table_names.Length; i++)
            {
                string table_name = table_names[i];
                string precond = preconds[i];
                string condition = conditions[i];
                string parameter = parameters[i];
                string paramValue = paramValues[i];
                // Both counts run the same SQL text. The local one uses the branch context and the
                // main one uses the main server connection string. Either returns -1 if it fails
                // to read a value.
                long localSincroCount = this.CheckLocalSincroCount(table_name, condition, parameter, paramValue, precond);
                long mainSincroCount = this.CheckMainSincroCount(table_name, condition, parameter, paramValue, precond);
                var sincroResult = new Tuple<string, string>(localSincroCount.ToString(), mainSincroCount.ToString());
                result.Add(table_name, sincroResult);

                if (!set_total_space)
                {
                    TSE = this.TotalSpaceUsed();
                    set_total_space = true;
                }
                AddAuditSincroControl(mainSincroCount, localSincroCount, table_name, TSE);

                // Any difference triggers one support email for that table. A -1 on both sides
                // compares as equal and sends nothing.
                if (localSincroCount != mainSincroCount)
                {
                    MailUtils.SendMailToSupport("Se encontraron diferencias en el control de Sincro en " + this.Empresa.Nombre + " - " + this.Sucursal.Nombre, "ERROR SINCRO CONTROL", true);
                }
            }
            // The size is formatted with String.Format, so it follows the current culture; -1
            // marks a failed measurement.
            result.Add("Espacio", new Tuple<string, string>(String.Format("{0}", TSE), ""));
            UpdateSpaceBranchProperty(TSE);
            return result;
        }

        public string CheckSincroControlStatus(long idSucursal)
        {
            try
            {
                using (var context = this.CreateNewContext())
                {
                    // idSucursal is a long, so the formatted SQL can only contain digits in that
                    // position.
                    string select_cmd = string.Format("select Valor from Propiedades_Sucursal WHERE ID_Sucursal={0} AND Clave = 'PROPIEDAD_SUCURSAL_VALIDATION'", idSucursal);
                    var result = context.ExecuteQuery(select_cmd);
                    // With no matching row the result is an empty string. A database NULL in Valor
                    // becomes null through the "as string" cast.
                    if (result.Rows.Count > 0)
                        return result.Rows[0]["Valor"] as string;
                    else
                        return "";
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Upserts the PROPIEDAD_SUCURSAL_ESPACIO row for the logged branch: the value is updated
        /// if the row exists, otherwise it is inserted with a NULL ID_POS and EDITABLE_USUARIO set
        /// to 0.
        /// </summary>
        public void UpdateSpaceBranchProperty(decimal sp)
        {
            using (var context = this.CreateNewContext())
            {
                long sucId = this.Sucursal.IDSucursal;
                string cmdText = @"IF EXISTS(select * from Propiedades_sucursal where ID_SUCURSAL=@id_sucursal and CLAVE = 'PROPIEDAD_SUCURSAL_ESPACIO')" 
                                +"update Propiedades_sucursal set Valor = @sp where ID_SUCURSAL=@id_sucursal and CLAVE = 'PROPIEDAD_SUCURSAL_ESPACIO'"
                                +"ELSE insert into Propiedades_sucursal (ID_SUCURSAL,ID_POS,Clave,Valor,EDITABLE_USUARIO) values (@id_sucursal,NULL,'PROPIEDAD_SUCURSAL_ESPACIO',@sp,0)";
                using (var conn = context.GetSqlConnection())
                {
                    var cmd = conn.CreateCommand();
                    conn.Open();
                    cmd.CommandText = cmdText;
                    cmd.Parameters.AddWithValue("@id_sucursal", sucId);
                    cmd.Parameters.AddWithValue("@sp", sp);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns true when every entry except "Espacio" has equal strings in both items. For
        /// example, {"Factura": ("10","10"), "Espacio": ("512.5","")} yields true, and adding
        /// "Movimiento_Caja": ("7","6") makes it false.
        /// </summary>
        private Boolean SincroControlResult(Dictionary<string, Tuple<string, string>> result)
        {
            return
                !result.Keys.ToList<string>().Exists(
                        x =>
                        {
                            var precondition = !result[x].Item1.Equals(result[x].Item2);
                            // "Espacio" always has an empty second item, so it is left out of the
                            // comparison.
                            var cond = !x.Equals("Espacio");

                            return precondition && cond;
                        }
                    );
        }

        /// <summary>
        /// Writes 'OK-' or 'DIFF-' followed by the current local time as text. The update only
        /// touches an existing PROPIEDAD_SUCURSAL_VALIDATION row; if that row is missing, nothing
        /// is inserted.
        /// </summary>
        public void SincroControlSetNextStatus(Dictionary<string, Tuple<string,string>> result)
        {
            bool resultStatus = this.SincroControlResult(result);
            // An empty map, which SincroControl returns outside a branch database, leaves the
            // stored status unchanged.
            if (result.Keys.Count == 0)
                return;

            using (var context = this.CreateNewContext())
            {
                string fecha = DateTime.Now.ToString();
                string cmdText = "update Propiedades_sucursal set Valor = 'OK-' + @fecha where ID_SUCURSAL=@id_sucursal and Clave = 'PROPIEDAD_SUCURSAL_VALIDATION'";
                if (!resultStatus)
                {
                    cmdText = "update Propiedades_sucursal set Valor = 'DIFF-' + @fecha where ID_SUCURSAL=@id_sucursal and Clave = 'PROPIEDAD_SUCURSAL_VALIDATION'";
                }

                using (var conn = context.GetSqlConnection())
                {
                    var cmd = conn.CreateCommand();
                    conn.Open();
                    cmd.CommandText = cmdText;
                    cmd.Parameters.AddWithValue("@fecha", fecha);
                    cmd.Parameters.AddWithValue("@id_sucursal", this.Sucursal.IDSucursal.ToString());
                    cmd.ExecuteNonQuery();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Builds "select count(*) from &lt;table&gt; &lt;join&gt; where &lt;condition&gt;" against
        /// the branch database. For Factura this becomes "select count(*) from Factura inner join
        /// Documento on ... where ...".
        /// </summary>
        long CheckLocalSincroCount(string tableName, string condition, string parameter, string paramValue, string precond)
        {
            string[] parameterList = { "@ID_SUCURSAL_LOGUEADA", "@ID_EMPRESA_LOGUEADA", "@id_Sucursal_logueada" };

            using (var context = this.CreateNewContext())
            {
                using (var conn = context.GetSqlConnection())
                {

                    var cmd = conn.CreateCommand();
                    cmd.CommandText = "select count(*) from "+tableName+" "+precond+" where " + condition;
                    // A parameter is bound only when its name appears in this list; any other name
                    // leaves the SQL without a bound value.
                    if (parameterList.Contains(parameter))
                    {
                        cmd.Parameters.AddWithValue(parameter, paramValue);
                    }
                    
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            try
                            {
                                // Only the first row is read. A read failure, or an empty reader,
                                // produces -1.
                                return dr.GetInt32(0);
                            }

                            catch (Exception)
                            {
                                return -1;
                            }
                        }
                    }
                    conn.Close();
                }
            }

            return -1;
        }

        /// <summary>
        /// Same query as CheckLocalSincroCount, except that the context is built from the main
        /// server connection string. This is what allows the two counts to be compared table by
        /// table.
        /// </summary>
        long CheckMainSincroCount(string tableName, string condition, string parameter, string paramValue, string precond)
        {
            string[] parameterList = { "@ID_SUCURSAL_LOGUEADA", "@ID_EMPRESA_LOGUEADA", "@id_Sucursal_logueada" };

            using (var context = this.CreateNewContext(GetMainServerConnectionString()))
            {

                using (var conn = context.GetSqlConnection())
                {
                    var cmd = conn.CreateCommand();
                    cmd.CommandText = "select count(*) from " + tableName + " "+precond+" where " + condition;
                    if (parameterList.Contains(parameter))
                    {
                        cmd.Parameters.AddWithValue(parameter, paramValue);
                    }

                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            try
                            {
                                return dr.GetInt32(0);
                            }

                            catch (Exception)
                            {
                                return -1;
                            }
                        }
                    }
                    conn.Close();
                }
            }
            return -1;
        }

        /// <summary>
        /// Reads the second result set of sp_spaceused and adds the values at ordinals 1 and 2
        /// after stripping " KB". For example, "2048 KB" and "1024 KB" give (2048+1024)/1024 = 3,
        /// i.e. 3 MB.
        /// </summary>
        decimal TotalSpaceUsed()
        {
            decimal result = -1;
            using (var context = this.CreateNewContext())
            {

                using (var conn = context.GetSqlConnection())
                {
                    var cmd = conn.CreateCommand();
                    cmd.CommandText = "exec sp_spaceused";
                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        // sp_spaceused returns two result sets, so the reader moves past the first
                        // before reading.
                        dr.NextResult();
                        while (dr.Read())
                        {
                            try
                            {
                                string database = dr.GetString(1);
                                string log = dr.GetString(2);
                                database = database.Replace(" KB","");
                                log = log.Replace(" KB", "");
                                decimal d1 = decimal.Parse(database);
                                decimal d2 = decimal.Parse(log);
                                result = (d1+d2)/1024;
                            }
                            catch (Exception)
                            {
                                // A parse failure on a row sets the result back to -1. When
                                // several rows are read, the last one decides the value.
                                result = -1;
                            }
                        }
                    }
                    conn.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one CONTROL_SINCRO audit entry per table with the space figure and both counts as
        /// strings. The final string argument labels which data slot holds which value.
        /// </summary>
        void AddAuditSincroControl(long mainSincroCount, long localSincroCount, string tableName, decimal avSpace)
        {
            using (var context = this.CreateNewContext())
            {
                var mainServerName = context.GetSqlConnection().DataSource;
                var branchName = this.Sucursal.Nombre;

                AddAuiditLog(context, "CONTROL_SINCRO",
                    tableName,
                    String.Format("{0}", avSpace),
                    String.Format("{0}", mainSincroCount),
                    String.Format("{0}", localSincroCount),
                    false,
                    "Dato1 Servidor - Dato2 Sucursal - Dato4 espacio"
                    );
            }
        }

        /// <summary>
        /// Delegates to FacturacionCommonMgr, passing 0 as the second argument.
        /// </summary>
        public void GenerarVencimientosFacturaCompra(Factura Actual)
        {
            using (var context = this.CreateNewContext())
            {
                var commonFac = new FacturacionCommonMgr(context, this.CallerUser, this.Empresa, this.Sucursal);
                commonFac.GenerarVencimientosFacturaCompra(Actual, 0);
            }
        }
    
        public void SaveFacturaCompra(Factura factura, FacturaCompraParams fCompraParams)
        {
            try
            {
                // The calling user is stamped as both seller and cashier, and the current POS is
                // set, before conversion, so the FacturaCompra built below carries these ids.
                factura.IDVendedor = this.CallerUser.ID;
                factura.IDCajero = this.CallerUser.ID;
                factura.IDPOS = this.Pos.ID;
                // TipoDocumento is read from the Factura first, because GuardarFacturaCompra
                // receives it separately from the converted object.
                var tipoDocumento = factura.TipoDocumento;
                var facturaCompra = FacturaCompra.CreateFromFacturaVenta(factura, fCompraParams, false);

                using (var context = this.CreateNewContext())
                {
                    var mgr = new FacturacionMgr(context, this.CallerUser, this.Sucursal, this.Pos);
                    mgr.GuardarFacturaCompra(facturaCompra, tipoDocumento, fCompraParams.Deposito);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // The Factura is passed to the handler together with the exception, giving it the
                // document as context.
                throw BLExceptionHandler.HandleException(ex, factura);
            }
        }

        /// <summary>
        /// Compares the previous FacturaCompra with the one converted from the edited Factura.
        /// Number and observation changes go through their own facade calls before the manager
        /// applies the rest and the context is saved.
        /// </summary>
        public void MantenimientoFacturaCompra(Factura factura, FacturaCompraParams fCompraParams, FacturaCompraSelectionData factCompraAnterior)
        {
            factura.IDVendedor = this.CallerUser.ID;
            factura.IDCajero = this.CallerUser.ID;
            factura.IDPOS = this.Pos.ID;
            var tipoDocumento = factura.TipoDocumento;
            var facturaCompra = FacturaCompra.CreateFromFacturaVenta(factura, fCompraParams, false);
            using (var context = this.CreateNewContext())
            {
                // The document number is changed only when the combined series and internal number
                // differ, using the id of the previous record.
                if(factCompraAnterior.SerieYNroInterno != facturaCompra.SerieYNroInterno)
                {
                    this.ModificarNroDocumento(new EntityID<Documento>(factCompraAnterior.ID), facturaCompra.SerieInterna, factura.NumeroInterno);
                }
                if(factCompraAnterior.Observaciones != facturaCompra.Observaciones)
                {
                    this.ModificarObservacionesFacturaCompra(new EntityID<FacturaCompra>(factCompraAnterior.ID), facturaCompra.Observaciones);
                }

                var mgr = new FacturacionMgr(context, this.CallerUser, this.Sucursal, this.Pos);
                mgr.MantenimientoFacturaCompra(facturaCompra, tipoDocumento, factCompraAnterior, fCompraParams.Deposito);
                context.SaveChanges();
            }
        }

        public List<FacturaCompraLinea> GetFacturaCompraLinea(long idFacturaCompra)
        {
            using (var context = this.CreateNewContext())
            {
                // ToList materializes the lines while the context is still open, so the returned
                // list remains usable after it is disposed.
                return context.EmptyFacturaCompraLineaSet.Where(x => x.IDFacturaCompra == idFacturaCompra).ToList();
            }
        }

        public DataTable GetCertificadosElectronicos()
        {
            try
            {
                var firmador = GetFirmador();
                // If GetFirmador returns null, the result is null rather than an exception.
                return firmador?.GetCertificadosElectronicos();
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// aEnviar selects Pedido rows whose origin is this branch; otherwise it selects those
        /// whose destination is this branch. Only the given states and rows not marked Borrado are
        /// included. The result is (number of Pedido rows, total outstanding quantity). For
        /// example, lines with 10 requested, 0 not to supply and 4 supplied, plus 5 requested, 1
        /// not to supply and 4 supplied, give 6 + 0, so the result is (1, 6).
        /// </summary>
        public Tuple<int, double> GetPedidosPendientes(bool aEnviar, int[] estados)
        {
            try
            {
                using (var context = CreateEmptyContext())
                {
                    var query = context.EmptyPedidoSKUSet.Where(x => estados.Contains(x.Pedido.tEstado) && ((aEnviar && x.Pedido.IDSucursalOrigen == this.Sucursal.ID) || (!aEnviar && x.Pedido.IDSucursalDestino == this.Sucursal.ID)) && x.Pedido.Borrado == false)
                                            .GroupBy(x => x.IDPedido).Select(x => new { IDPedido = x.Key, CantidadPendiente = x.Sum(y => y.CantidadPedida - y.CantidadNoAbastecer - y.CantidadAbastecida) }).ToList();

                    // Grouping and per-order sums happen in the query; this final total is
                    // computed in memory over the grouped list. An empty list yields (0, 0).
                    var cantidadPendiente = query.Sum(x => x.CantidadPendiente);

                    return new Tuple<int, double>(query.Count, cantidadPendiente);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same shape as GetPedidosPendientes, except that the outstanding quantity is
        /// CantidadEnviar minus CantidadNoEncontrada. When aEnviar is false, the destination is
        /// matched through DepositoDestino's branch.
        /// </summary>
        public Tuple<int, double> GetRemitosPendientes(bool aEnviar, int[] estados)
        {
            try
            {
                using (var context = CreateEmptyContext())
                {
                    var query = context.EmptyRemitoLineaSet.Where(x => estados.Contains(x.Remito.tEstado) && ((aEnviar && x.Remito.IDSucursal == this.Sucursal.ID) || (!aEnviar && x.Remito.DepositoDestino.IDSucursal == this.Sucursal.ID)) && x.Remito.Borrado == false)
                                            .GroupBy(x => x.IDRemito).Select(x => new { IDRemito = x.Key, CantidadPendiente = x.Sum(y => y.CantidadEnviar - y.CantidadNoEncontrada) }).ToList();

                    var cantidadPendiente = query.Sum(x => x.CantidadPendiente);

                    return new Tuple<int, double>(query.Count, cantidadPendiente);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public int GetFacturasSuspendidas()
        {
            try
            {
                using (var context = CreateEmptyContext())
                {
                    // Counts suspended Factura rows of the logged branch only.
                    return context.EmptyFacturaSet.Where(x => x.IDSucursal == this.Sucursal.ID && x.Suspendida == true).Select(x => x.IDDocumento).Count();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        public List<Factura> GetFacturasSuspendidasFinalizar()
        {
            try
            {
                using (var context = CreateEmptyContext())
                {
                    var toFinish = new List<Factura>();
                    // MediosPago and Vencimientos are loaded eagerly, so the in-memory filter
                    // below can sum payments after the query has run.
                    var query = context.EmptyFacturaSet.Include(x => x.MediosPago).Include(x => x.Vencimientos)
                                            .Where(x => x.IDSucursal == this.Sucursal.ID && x.Suspendida == true).ToList();

                    if (query != null)
                    {
                        // Keeps non-manual documents whose payments or payment terms come within 1
                        // of the VAT-inclusive total. For example, a total of 100.00 with payments
                        // of 99.50 differs by 0.50 and is kept, while payments of 98.90 are kept
                        // only if the terms sum is within 1.
                        toFinish = query.Where(x =>
                            !x.TipoDocumentoEsManual &&
                            (Math.Abs(x.MediosPago.SumIfAny(y => y.Monto) - x.TotalFinalIVAIncl) < 1 ||
                                Math.Abs(x.TerminosPago.Sum(z => z.Monto) - x.TotalFinalIVAIncl) < 1)
                        ).ToList();
                        //dejo por fuera las facturas oms suspendidas sin finalizar
                        if (this.GetModuloDeOMSHabilitado() && !this.ParametroOMSFacturarAlInicioActivado()){                         
                            // This exclusion applies only when the OMS module is enabled and the
                            // OMS option to invoice at the start is not active; in any other
                            // configuration every matching document stays in the list.
                            var idsOmSins = this.FacturasOMSSuspendidasSinFinalizar(toFinish);
                            toFinish.RemoveAll(x => idsOmSins.Contains(x.IDDocumento));
                        }
                    }

                    return toFinish;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
    }

}
