/*
 * Business-layer entry points for merchandise loans, credit validation, product image association,
 * payment plans and financial promotions, interface logging, order editing, client balances, and
 * updates to sale shipments and invoices. Most methods open a context and pass the work to a
 * manager class (StockCommonMgr, DocumentoCommonMgr, FacturacionCommonMgr or ClienteCommonMgr),
 * then return the manager's result. Each manager is built with the facade's caller user, company
 * and branch. That context is either new, built on the main server connection string, or obtained
 * through an optional QueryHelper. The remaining methods query or update entities directly, or
 * insert a log row through plain ADO.NET. Every method except CreateCreditValidator catches any
 * exception and throws what BLExceptionHandler.HandleException returns.
 */
using MileLio.Commons;
using MileLio.Common.BL.Utils;
using MileLio.Commons.CreditValidations;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Data.Entity;
namespace MileLio.Common.BL
{
    public partial class CommonFacade
    {
        #region Prestamos

        /// <summary>
        /// Sends the whole filter to StockCommonMgr inside a fresh context that is disposed once
        /// the list is returned. Null IDs and dates are passed through unchanged. The optional
        /// sucursal argument goes to the filter, while the facade's own Sucursal only configures
        /// the manager.
        /// </summary>
        public List<PrestamoMercaderiaSelectionData> GetPrestamosByFilter(EntityID<PrestamoMercaderia> idPrestamo, EntityID<Cliente> clienteID, DateTime? FechaDesde, DateTime? FechaHasta, bool soloPendientes,
            bool usarFechaHoraExacta = false, // true para usar las fechas de navegador inalterada, false si se deben agregar 999 milisegundos a la fecha hasta
            EntityID<Sucursal> sucursal = null)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    StockCommonMgr stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return stockMgr.GetPrestamosByFilter(idPrestamo, clienteID, FechaDesde, FechaHasta, soloPendientes, usarFechaHoraExacta, sucursal);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Registers a loan of the given articles to the client through StockCommonMgr and returns
        /// the ID the manager produces. Responsible user, branch, warehouse, location, comments and
        /// currency are passed through unchanged, and the context lives only for this call.
        /// </summary>
        public EntityID<PrestamoMercaderia> RealizarPrestamo(List<PrestamoMercaderiaSelectionData> articulos, EntityID<Cliente> IDCliente, EntityID<Usuario> IDUsuarioResponsable, EntityID<Sucursal> IDSucursal, EntityID<Deposito> IDDeposito, EntityID<DepositoUbicacion> IDDepositoUbicacion, string Comentarios, EntityID<Moneda> moneda)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    StockCommonMgr stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return stockMgr.RealizarPrestamo(articulos, IDCliente, IDUsuarioResponsable, IDSucursal, IDDeposito, IDDepositoUbicacion, Comentarios, moneda);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the loans listed by ID through StockCommonMgr in one call on a single fresh
        /// context. The IDSucursal argument is forwarded separately from the facade's own branch.
        /// </summary>
        public void DevolverPrestamo(List<EntityID<PrestamoMercaderia>> prestamos, EntityID<Sucursal> IDSucursal)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    StockCommonMgr stockMgr = new StockCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    stockMgr.DevolverPrestamo(prestamos, IDSucursal);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Printing goes through DocumentoCommonMgr rather than the stock manager. idPos may be
        /// null, and printCopy defaults to true; both are forwarded unchanged.
        /// </summary>
        public void PrintPrestamo(List<PrestamoMercaderiaSelectionData> LstPrestamo, long? idPos, bool printCopy = true)
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    DocumentoCommonMgr docMgr = new DocumentoCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    docMgr.PrintPrestamo(LstPrestamo, idPos, printCopy);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Validador TX Credito
        /// <summary>
        /// On CommonFacade itself this always throws NotImplementedException. The throw sits
        /// outside any try block, so it reaches callers without passing through BLExceptionHandler.
        /// Only a subclass override makes the method usable.
        /// </summary>
        public virtual CreditValidator CreateCreditValidator(ParametroInst Param_VALIDADOR_TX_CREDITO, bool editable = false)
        {
            throw new NotImplementedException("Se debe implementar en las sub-clases");
        }
        #endregion

        #region AsociarImagenesProductos

        public void AsociarImagenesProductos()
        {
            try
            {
                using (var ctx = CreateNewContext())
                {
                    // No parameters are sent and no result is read, so callers learn only whether
                    // the procedure finished or raised an exception, which is then translated
                    // below.
                    ctx.ExecuteStoreProcedure("ASOCIAR_IMAGENES_PRODUCTOS_POR_NOMBRE" //nombre de SP
                        , 200 //timeout
                        );
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Facturación Electrónica
        #region PlanPagos
        /// <summary>
        /// Obtiene el plan de pagos de la forma de pago indicada
        /// </summary>
        public PlanPagos GetPlanPagos(string codigoTarjeta, int cuotas, QueryHelper qHelper = null)
        {
            // The context comes from GetContext with the optional qHelper, and both are handed to
            // DisposeIfNeededStatic in the finally block.
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                // Restricts to the current company and eagerly loads the card and the interest VAT
                // tax. It then requires both the card code and the exact installment count to
                // match. For example, code "X1" with cuotas 3 returns the first company plan for
                // card X1 with exactly 3 installments, or null if none exists.
                var result = ctx.EmptyPlanPagosSet.FilterEmpresa(Empresa).Include(x => x.TarjetaCredito).Include(x => x.ImpuestoIvaInteres)
                    .Where(x => x.TarjetaCredito.Codigo == codigoTarjeta && cuotas == x.Cuotas)
                    .FirstOrDefault();
                return result;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs on both the normal return and the rethrow path, so the context is always
                // passed for disposal.
                DisposeIfNeededStatic(qHelper, ctx);
            }
        }
        #endregion

        /// <summary>
        /// Retorna las promociones financieras habilitadas dado el plan de pagos, opcionalmente se indica aquellas que pueden mostrarse 
        /// impresa (DescuentoEnFacturaArticulo == true), además se puede filtrar por código de banco que se deberá coincidir con sus categorías.
        /// </summary>
        public List<PromocionFinanciera> GetPromosFinancierasHabilitadas(EntityID<PlanPagos> idPlanPagos, double? descuentoEnFactura, string codigoBanco, bool filtrarHabilitadaSucursalActual, DateTime? Fecha, QueryHelper qHelper = null)
        {
            // Same context pattern as GetPlanPagos, but cleanup here goes through the instance
            // DisposeIfNeeded.
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                // All filtering is done by FacturacionCommonMgr: plan, optional printed-discount
                // value, bank code, current-branch restriction and optional date.
                FacturacionCommonMgr factMgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                return factMgr.GetPromosFinancierasHabilitadas(idPlanPagos, descuentoEnFactura, codigoBanco, filtrarHabilitadaSucursalActual, Fecha);
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }

        #endregion

        #region Integraciones
        /// <summary>
        /// Escribe un evento en los log de interfaces.
        /// </summary>
        public void WriteInterfaceLog(string interfaceName, string LOG_CODE, string Entidad, string Referencia, string LOG_MESSAGE, string xmlData = null, bool async = true)
        {
            // A parameterized insert; the optional xmlData ends up in column Dato1.
            string sql = @"INSERT INTO LOG_INTERFACES  (        INTERFAZ      ,LOG_CODE      ,Entidad      ,Referencia      ,LOG_MESSAGE ,Dato1 )
                                                            VALUES(@interfaz, @LOG_CODE      ,@Entidad      ,@Referencia      ,@LOG_MESSAGE,@Dato1  )";

            try
            {
                // Truncation applies only to non-blank payloads. For example, a 5000-character
                // payload is cut to at most 4000 before binding. Null stays null and is stored as
                // DBNull, and a whitespace-only value is stored unchanged.
                if (!StringUtils.IsNullOrWhiteSpace(xmlData))
                {
                    //cortamos para que no de error
                    xmlData = xmlData.LimitMaxLength(4000, true);
                }

                // A dedicated SqlConnection is opened and disposed on every call, separate from
                // the entity contexts used by the other methods.
                using (SqlConnection connection = GetSqlConnection())
                {
                    connection.Open();
                    using (SqlCommand command = new SqlCommand(sql, connection))
                    {
                        command.Parameters.AddWithValue("@interfaz", interfaceName);
                        // Null optional fields are bound as DBNull.Value because AddWithValue
                        // needs a non-null object to send a SQL NULL. interfaceName is bound as
                        // given.
                        command.Parameters.AddWithValue("@LOG_CODE", LOG_CODE ?? (object)DBNull.Value);
                        command.Parameters.AddWithValue("@Entidad", Entidad ?? (object)DBNull.Value);
                        command.Parameters.AddWithValue("@Referencia", Referencia ?? (object)DBNull.Value);
                        command.Parameters.AddWithValue("@LOG_MESSAGE", LOG_MESSAGE ?? (object)DBNull.Value);
                        // Both branches bind @Dato1 the same way. They differ only in whether the
                        // insert runs through ExecuteNonQuery or through ExecuteNonQueryAsync,
                        // which completes before the command and connection are disposed.
                        if (async)
                        {
                            command.Parameters.AddWithValue("@Dato1", xmlData ?? (object)DBNull.Value);
                            command.ExecuteNonQueryAsync(CancellationToken.None).GetAwaiter().GetResult();
                        }
                        else
                        {
                            command.Parameters.AddWithValue("@Dato1", xmlData ?? (object)DBNull.Value);
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Ordenes
        /// <summary>
        /// Loads one order with its partial deliveries (each with supplier and SKUs), reception
        /// branch, client, SKUs and supplier. If no order has the ID, it throws
        /// EntityNotFoundException with the requested ID.
        /// </summary>
        public Orden GetOrdenForEdit(long idOrden, QueryHelper qHelper = null)
        {
            MileLioEntities ctx = this.GetContext(qHelper);
            try
            {
                var orden = ctx.EmptyOrdenSet.Include(x => x.EntregasParciales[0].Proveedor).Include(x => x.EntregasParciales[0].SKUs).Include(x => x.SucursalRecepcion).Include(x => x.Cliente).Include(x => x.SKUs).Include(x => x.Proveedor).Where(x => x.IDOrden == idOrden).FirstOrDefault();

                if (orden == null)
                {
                    throw new EntityNotFoundException(typeof(Orden), idOrden);
                }

                // Collects the ingress location ID of each partial delivery, which is nullable,
                // and the company SKU IDs of the order. The location and SKU queries below filter
                // on these lists with Contains.
                List<long?> idsDU = orden.EntregasParciales.Select(x => x.IDDepositoUbicacionIngreso).ToList();
                List<long> idsSKUsEmpresa = orden.SKUs.Select(x => x.IDSKUEmpresa).ToList();
                var listaImpuestos = ctx.EmptyImpuestoSet.ToList();
                var calidades = ctx.EmptyCalidadSet.ToList();
                var talles = ctx.EmptyTalleSet.ToList();
                var dus = ctx.DepositoUbicacionSet.Where(x => idsDU.Contains(x.IDDepositoUbicacion)).ToList();
                var uds = ctx.EmptySKUEmpresaSet.Include(x => x.CodigosBarras).Include(x => x.SKU.Valores)
                    .Include(x => x.ProductoEmpresa.Producto).Where(x => idsSKUsEmpresa.Contains(x.IDSKUEmpresa)).ToList();

                return orden;
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
            finally
            {
                this.DisposeIfNeeded(qHelper, ctx);
            }
        }
        #endregion
        #region Cliente
        /// <summary>
        /// The context is built on the main server connection string rather than the default one,
        /// so balances are read from that server. fechaSaldos may be null and is passed through.
        /// </summary>
        public List<GET_SALDOS_CLIENTE_Result> GetSaldosCliente(EntityID<Cliente> idCliente, DateTime? fechaSaldos)
        {
            try
            {
                string connString = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(connString))
                {
                    ClienteCommonMgr clCommMgr = new ClienteCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return clCommMgr.GetSaldosCliente(idCliente, fechaSaldos);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        
        /// <summary>
        /// Also reads from the main server connection. Both range bounds are nullable and forwarded
        /// as given to ClienteCommonMgr.
        /// </summary>
        public List<GET_RESUMEN_VENTAS_CLIENTE_Result> GetResumenVentasCliente(EntityID<Cliente> idCliente, DateTime? desde, DateTime? hasta)
        {
            try
            {
                string connString = this.GetMainServerConnectionString();
                using (var ctx = this.CreateNewContext(connString))
                {
                    ClienteCommonMgr clCommMgr = new ClienteCommonMgr(ctx, CallerUser, Empresa, Sucursal);
                    return clCommMgr.GetResumenVentasCliente(idCliente, desde, hasta);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Envio de venta

        /// <summary>
        /// Loads the shipment by ID and throws EntityNotFoundException if it is missing. It then
        /// sets the new state and optionally the notes, and saves in the same context.
        /// </summary>
        public void MarcarEnvioVenta(long idEnvioVenta, EstadoEnvioVenta estadoEnvioVenta, string notas)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    var envio = ctx.EnvioVentaSet.Where(x => x.IDEnvio == idEnvioVenta).FirstOrDefault();
                    if (envio == null)
                    {
                        throw new EntityNotFoundException(typeof(EnvioVenta), idEnvioVenta);
                    }
                    // Tracking starts before any assignment so the state and notes changes below
                    // are recorded for SaveChanges.
                    envio.StartTracking();
                    envio.EstadoEnvioVenta = estadoEnvioVenta;
                    // A null notes argument keeps the existing notes. An empty string replaces
                    // them with an empty value.
                    if (notas != null)
                    {
                        envio.Notas = notas;
                    }
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Throws EntityNotFoundException when the invoice ID does not exist. Otherwise it links
        /// the invoice to the sales channel found by name and saves.
        /// </summary>
        public void SetFacturaCanalVenta(long idFactura, string canalVenta)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    var factura = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == idFactura).FirstOrDefault();
                    if (factura == null)
                    {
                        throw new EntityNotFoundException(typeof(Factura), idFactura);
                    }
                    factura.StartTracking();
                    // The channel is looked up by name with FirstOrDefault. If no channel has that
                    // name, the invoice's CanalVenta is set to null instead of raising an error.
                    factura.CanalVenta = ctx.CanalesVentaSet.Where(x => x.Nombre.Equals(canalVenta)).FirstOrDefault();
                    ctx.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// metodo para asignar el periodo de facturación de una factura
        /// </summary>
        public void SetFacturaPeriodoFacturacion(long idFactura, DateTime PeriodoFacturacion)
        {
            try
            {
                using (var ctx = this.CreateNewContext())
                {
                    // The lookup is by IDDocumento, the same key SetFacturaCanalVenta uses for
                    // invoices.
                    var factura = ctx.EmptyFacturaSet.Where(x => x.IDDocumento == idFactura).FirstOrDefault();
                    if (factura == null)
                    {
                        throw new EntityNotFoundException(typeof(Factura), idFactura);
                    }
                    factura.StartTracking();
                    // The full DateTime is stored exactly as received, with no normalization to a
                    // period boundary.
                    factura.PeriodoFacturacion = PeriodoFacturacion;
                    ctx.SaveChanges();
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
