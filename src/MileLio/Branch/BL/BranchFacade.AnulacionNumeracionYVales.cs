/*
 * Runs the branch-level operations for invoices, manual numbering, vouchers and the cash box. Each
 * public method gets an entity context, hands the real work to a manager (FacturacionMgr,
 * DocumentoCommonMgr, DocumentoMgr or ConfiguracionMgr) built on that context with the caller,
 * branch and POS, and saves the changes when it writes. Methods that write several steps open the
 * connection themselves and run one transaction, so the manager's work and any print preparation
 * commit or roll back together. For manual document types, the print document is prepared after
 * the first save and saved again. Most methods wrap failures with BLExceptionHandler; the three
 * lookups near the purchase-invoice section do not.
 */
using System;
using MileLio.Common.BL;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using MileLio.Common.BL.ParamObjects;

namespace MileLio.Branch.BL
{
    public partial class BranchFacade : CommonFacade
    {
        #region Facturas

        /// <summary>
        /// Anula la factura cuyo IDDocumento es el parámetro <paramref name="factura"/>. Retorna la nueva factura de extorno creada.
        /// </summary>
        /// <param name="factura">El IDDocumeto de la Factura a ser anulada.</param>
        /// <param name="obs">Observaciones la factura a anular.</param>
        /// <returns>La nueva Factura de extorno creada.</returns>
        public Factura AnularFactura(EntityID<Factura> factura, string obs, string serieDocumentoExtorno, long numeroDocumentomExtorno)
        {
            // Any exception, including one from the manager, goes through
            // BLExceptionHandler.HandleException, and the exception it returns is the one thrown.
            try
            {
                using (var context = CreateNewContext())
                {
                    // The connection is opened by hand so that BeginTransaction can run on it;
                    // that transaction then covers both SaveChanges calls below.
                    if (context.Connection.State != System.Data.ConnectionState.Open)
                        context.Connection.Open();

                    using (var t = context.Connection.BeginTransaction())
                    {
                        // The manager cancels the invoice and returns the new reversal invoice,
                        // which carries the series and number the caller chose.
                        var result = new FacturacionMgr(context, CallerUser, Sucursal, Pos).AnularFactura(factura, obs, serieDocumentoExtorno, numeroDocumentomExtorno);
                        // This first save runs before the reversal's ID, type and numbering are
                        // read to prepare its print document.
                        context.SaveChanges();

                        // Marks the returned reversal as unchanged, so its tracked state is clean
                        // once it has been saved.
                        result.AcceptChanges();
                        // Only manual document types get a print document. The last argument is
                        // false here, while NumerarFactura passes true.
                        if (result.TipoDocumento.Manual)
                        {
                            new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).PreparePrintDocument(new EntityID<Documento>(result.ID), result.TipoDocumento.GetEntityID(), Pos.GetEntityID(), result.CantLineas, result.FechaDocumento, result.SerieInterna, result.NumeroInterno, false);
                            context.SaveChanges();
                        }

                        // The commit comes only after every save. If anything throws before it,
                        // the transaction is disposed uncommitted, which rolls back both saves.
                        t.Commit();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows what the handler builds rather than the raw exception, so callers see
                // the business-layer exception type.
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Elimina la factura con el IDDocumento igual al parámetro <paramref name="factura"/> que se encuentre en condiciones de ser elmiminada.
        /// </summary>
        /// <param name="factura">El IDDocumeto de la Factura a ser eliminada.</param>
        /// <returns><c>true</c> si la factura se eliminó correctamente, caso contrario <c>false</c>.</returns>
        public bool EliminarFacturaSuspendida(EntityID<Factura> factura)
        {
            try
            {
                // The null check sits inside the try, so this ArgumentNullException also passes
                // through the exception handler.
                if (factura == null)
                    throw new ArgumentNullException("factura");

                using (var context = CreateNewContext())
                {
                    // Loads the sold voucher together with the invoice, so it can be deleted in
                    // the same save.
                    var factObj = context.EmptyFacturaSet
                        .Include(x => x.ValeVendido)
                        .SingleOrDefault(x => x.IDDocumento == factura.ID);
                    // Loads related data (the first line's applied promotions and the remitos)
                    // before the deletion steps below use them.
                    context.LoadPropertiesIfNull(factObj, x => x.Lineas.FirstOrDefault().PromocionesAplicadas);
                    context.LoadPropertiesIfNull(factObj, x => x.Remitos);

                    if (factObj != null)
                    {
                        // The sold voucher is deleted explicitly, and only when the invoice has
                        // one.
                        if (factObj.ValeVendido != null)
                            context.DeleteObject(factObj.ValeVendido);
                        // Clears only the invoice's links to its remitos before the invoice is
                        // deleted; the remito entities are not deleted here.
                        factObj.Remitos.Clear();
                        context.DeleteObject(factObj);
                        context.SaveChanges();
                        // Returns true only after the save succeeds. It returns false when no
                        // invoice has this IDDocumento, for example when it was already deleted.
                        return true;
                    }
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Prints change tickets for an invoice. numeroTickets defaults to 1 and is passed to the
        /// manager unchanged, null included. The save afterwards stores whatever the manager
        /// changed in the context.
        /// </summary>
        public void ImprimirTicketCambio(EntityID<Factura> factura, bool imprimir1PorArticulo, int? numeroTickets = 1)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new FacturacionMgr(context, CallerUser, Sucursal, Pos).ImprimirTicketCambio(factura, imprimir1PorArticulo, numeroTickets);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Prints the credit-card voucher for one card payment of the invoice. There is no
        /// SaveChanges, so nothing changed in this context is stored when it is disposed.
        /// </summary>
        public void ImprimirVoucherTc(IFactura factura, IFacturaMedioPagoTC medioPagoTC)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new FacturacionMgr(context, CallerUser, Sucursal, Pos).ImprimirVoucherTC(factura, medioPagoTC);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }
        /// <summary>
        /// Prints a card lot-closing report from the given data string, which is passed through
        /// unchanged. Like the voucher print, it does not save.
        /// </summary>
        public void ImprimirCierreDeLote(string data)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new FacturacionMgr(context, CallerUser, Sucursal, Pos).ImprimirCierreDeLote(data);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The context comes from GetContext with the optional qHelper. DisposeIfNeeded in finally
        /// releases it whether the lookup returns or throws, so callers can share one context
        /// across several queries.
        /// </summary>
        public FacturaMedioPago GetMedioPagoTarjetaCredito(EntityID<FacturaMedioPago> id, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionMgr(context, CallerUser, Sucursal, Pos).GetMedioPagoTarjetaCredito(id);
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
        #endregion Facturas

        /// <summary>
        /// Limits the lookup to documents of the given type created at the current POS, identified
        /// by Pos.IDPOS.
        /// </summary>
        public MileLio.Common.BL.ParamObjects.DocReimprimir GetUltimoDocumentoCreado(TipoDocumento tipoDocumento, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).GetUltimoDocumentoCreado(tipoDocumento, Pos.IDPOS);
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
        /// Finds the last invoice printed at this POS. The flag chooses between return invoices and
        /// normal ones.
        /// </summary>
        public EntityID<Factura> GetUltimaFacturaImpresaEnPos(bool facturaEsDevolucion, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).GetUltimaFacturaImpresaEnPos(facturaEsDevolucion, Pos.GetEntityID());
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
        /// Gets the series and number forms used by one document, identified by type, internal
        /// series and internal number, at the current POS.
        /// </summary>
        public List<MileLio.Common.BL.ParamObjects.SerieNumero> GetFormulariosDocumento(EntityID<TipoDocumento> tipoDoc, string serieInterna, long numeroIntenro, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).
                    GetFormulariosDocumento(tipoDoc, serieInterna, numeroIntenro, Pos.IDPOS);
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
        /// Numera una factura de tipo manual.
        /// </summary>
        /// <param name="facturaID">La factura a ser numerada.</param>
        /// <param name="newSerie">La nueva serie de la factura</param>
        /// <param name="newNumero">El nuevo número de la factura</param>
        /// <exception cref="ArgumentNullException"/>
        public void NumerarFactura(EntityID<Factura> facturaID, string newSerie, long newNumero, DateTime newFecha)
        {
            try
            {
                // All argument checks run before a context is created, so bad input never opens a
                // connection or a transaction.
                if (facturaID == null)
                    throw new ArgumentNullException("facturaID");
                if (newSerie.IsNullOrWhiteSpace())
                    throw new ArgumentNullException("newSerie");
                // A non-positive number is rejected, for example 0 or -5; 1 is the smallest number
                // accepted.
                if (newNumero <= 0)
                    throw new ArgumentNullException("newNumero");
                using (var context = CreateNewContext())
                {
                    if (context.Connection.State != System.Data.ConnectionState.Open)
                        context.Connection.Open();

                    using (var t = context.Connection.BeginTransaction())
                    {
                        // Takes the first invoice with this IDDocumento. If none exists, an
                        // EntityNotFoundException names the type and ID.
                        var factura = context.EmptyFacturaSet.Where(x => x.IDDocumento == facturaID.ID).FirstOrDefault();
                        if (factura == null)
                            throw new MileLio.Commons.Exceptions.EntityNotFoundException(typeof(Factura), facturaID.ID);

                        // The manual series, number and date check runs on the stored invoice
                        // before any field is changed.
                        new FacturacionMgr(context, CallerUser, Sucursal, Pos).CheckFacturaManualSerieNumeroFecha(factura);
      
                        // Tracking starts before the assignments, so the entity records the four
                        // property changes that the save then writes.
                        factura.StartTracking();

                        // Marks the invoice with the literal "FACTURA_MANUAL" in Dato4 as it
                        // receives its manual series and number.
                        factura.Dato4 = "FACTURA_MANUAL";
                        factura.SerieInterna = newSerie;
                        factura.NumeroInterno = newNumero;
                        factura.FechaDocumento = newFecha;

                        // The new series, number and date are saved first, so they are in place
                        // before the print document is prepared from them.
                        context.SaveChanges();

                        // The date is null here and the final argument is true, unlike the calls
                        // after creating invoices, which pass the document date and false.
                        new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).PreparePrintDocument(
                            new EntityID<Documento>(factura.ID),
                            factura.GetReferenceEntityID(x => x.TipoDocumento),
                            Pos.GetEntityID(),
                            factura.CantLineas, null, newSerie, newNumero, true);

                        // Saves the print preparation in the same transaction as the numbering, so
                        // both are committed or neither is.
                        context.SaveChanges();

                        t.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Lets the manager change the date of a manual invoice, then saves. There is no explicit
        /// transaction, so this single save is the only write.
        /// </summary>
        public void UpdateFechaFacturaManual(EntityID<Factura> facturaID, DateTime fechaDocumento)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    new FacturacionMgr(context, CallerUser, Sucursal, Pos).UpdateFechaFacturaManual(facturaID, fechaDocumento);
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Read-only check for temporary invoices in this POS's cash box. The context is disposed
        /// without saving.
        /// </summary>
        public bool AreFacturasTemporalesEnCajaDelPos()
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    return new FacturacionMgr(context, CallerUser, Sucursal, Pos).AreFacturasTemporalesEnCajaDelPos();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the latest temporary invoice ID; the true argument is what makes the lookup
        /// apply to the current POS.
        /// </summary>
        public EntityID<Factura> UltimoIDFacturaTempDePosActual()
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    return new FacturacionMgr(context, CallerUser, Sucursal, Pos).UltimoIDFacturaTemp(true);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Searches card payments by the transaction document string, using the shared-or-owned
        /// context pattern.
        /// </summary>
        public List<FacturaMedioPago> SearchMedioPagoTC(string docTransact, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionMgr(context, CallerUser, Sucursal, Pos).SearchMedioPagoTC(docTransact);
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
        /// Reports whether any suspended transaction invoices exist; read-only, with the same
        /// context handling.
        /// </summary>
        public bool AreFacturasSuspendidasTransact(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionMgr(context, CallerUser, Sucursal, Pos).AreFacturasSuspendidasTransact();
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
        /// Creates the VAT-refund documents for promotions from the payment data. Every document is
        /// created and prepared inside one transaction.
        /// </summary>
        public List<Factura> GenerarDocumentosDevolucionIVAPromo(List<ConsultaMediosPagoData> data)
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    if (context.Connection.State != System.Data.ConnectionState.Open)
                        context.Connection.Open();

                    using (var t = context.Connection.BeginTransaction())
                    {
                        // The first save stores all generated invoices before the loop reads their
                        // IDs and numbering.
                        var result = new FacturacionMgr(context, CallerUser, Sucursal, Pos).GenerarDocumentosDevolucionIVAPromo(data);
                        context.SaveChanges();

                        // Each item is marked unchanged, and only manual types get print
                        // preparation. With an empty list the loop does nothing, and the save and
                        // commit still run.
                        foreach (var item in result)
                        {
                            item.AcceptChanges();
                            if (item.TipoDocumento.Manual)
                            {
                                new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).PreparePrintDocument(new EntityID<Documento>(item.ID), item.TipoDocumento.GetEntityID(), Pos.GetEntityID(), item.CantLineas, item.FechaDocumento, item.SerieInterna, item.NumeroInterno, false);
                            }
                        }

                        // One save after the loop stores the print preparations of every manual
                        // document together.
                        context.SaveChanges();
                        t.Commit();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Creates an invoice for late-payment charges on the given due items, inside a
        /// transaction.
        /// </summary>
        public Factura CreateFacturaForMora(
            EntityID<Cliente> cliente,
            EntityID<Moneda> moneda,
            EntityID<TipoDocumento> tipoDocumento,
            EntityID<TerminoPago> terminoPago,
            EntityID<Usuario> idUsuarioVendedor,
            List<long> VencimientosIds,
            QueryHelper qHelper = null,
            TipoConexion tipoConexion = default(TipoConexion))
        {
            try
            {
                // With TipoConexion.Servidor the context uses the main server's connection string.
                // Any other value passes null, which leaves the choice to CreateNewContext.
                var connectionString = tipoConexion == TipoConexion.Servidor ? GetMainServerConnectionString() : null;
                using (var context = CreateNewContext(connectionString))
                {
                    if (context.Connection.State != System.Data.ConnectionState.Open)
                        context.Connection.Open();

                    using (var t = context.Connection.BeginTransaction())
                    {
                        // A null seller falls back to the calling user's ID.
                        var result = new FacturacionMgr(context, CallerUser, Sucursal, Pos).CreateFacturaForMora(
                            cliente, moneda, tipoDocumento, terminoPago, idUsuarioVendedor ?? CallerUser.GetEntityID(), VencimientosIds);
                        context.SaveChanges();

                        result.AcceptChanges();
                        if (result.TipoDocumento.Manual)
                        {
                            new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).PreparePrintDocument(new EntityID<Documento>(result.ID), result.TipoDocumento.GetEntityID(), Pos.GetEntityID(), result.CantLineas, result.FechaDocumento, result.SerieInterna, result.NumeroInterno, false);
                        }

                        // This second save runs whether or not the document type is manual, and
                        // the commit follows it.
                        context.SaveChanges();
                        t.Commit();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Comprueba si la factura ingresada ya existe en otra factura manual.
        /// </summary>
        /// <param name="f">Factura que va a ser usada para la comprobación.</param>
        /// <returns><c>true</c>/<c>false</c> indica si la factura existe o no.</returns>
        public bool ExisteFacturaManual(Factura f)
        {
            // There is no try/catch here, so failures reach the caller without passing through the
            // exception handler.
            using (var context = CreateNewContext())
            {
                var result = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).CheckDocumentoManualExistente(f);
                // Returns true when the manager finds an existing manual document matching this
                // invoice, that is, when it returns something other than null.
                return result != null;
            }
        }

        /// <summary>
        /// Reads the due date of the first purchase invoice with this IDDocumento. The context is
        /// disposed when the method returns.
        /// </summary>
        public DateTime GetVencimientoFacturaCompra(EntityID<FacturaCompra> entityID)
        {
            using (var context = CreateNewContext())
            {
                return context.EmptyFacturaCompraSet.Where(x => x.IDDocumento == entityID.ID).FirstOrDefault().FechaVencimiento;
            }
        }

        public EntityID<Deposito> GetDepositoFacturaCompra(EntityID<FacturaCompra> entityID)
        {
            using (var context = CreateNewContext())
            {
                // When a purchase invoice has several stock movements, the one modified most
                // recently decides the deposit.
                var movStockGenerado = context.EmptyMovimientoStockSet.Where(x => x.IDDocumento == entityID.ID).OrderByDescending(x => x.FechaModificacion).FirstOrDefault();
                // A document without stock movements has no deposit.
                if (movStockGenerado == null)
                    return null;
                // The movement's location ID is mapped through the location set to the deposit
                // that owns it.
                return new EntityID<Deposito>(context.EmptyDepositoUbicacionSet.Where(x => x.IDDepositoUbicacion == movStockGenerado.IDUbicacion).FirstOrDefault().IDDeposito);
            }
        }

        /// <summary>
        /// Lists the vouchers for an identity document. The two flags choose whether cancelled and
        /// used vouchers are included.
        /// </summary>
        public List<ValeSelectionData> GetVales(string documentoIdentidad, bool includeCancelados, bool includeUtilizados)
        {
            try
            {

                using (var context = CreateNewContext())
                {
                    return new DocumentoMgr(context, CallerUser, Sucursal, Pos).GetVales(documentoIdentidad, includeCancelados, includeUtilizados);
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// The manager takes the date after the amount, so the arguments are reordered here; the
        /// final argument is passed as null.
        /// </summary>
        public Vale CreateVale(EntityID<Cliente> idCliente, DateTime fechaDoc, EntityID<Moneda> idMoneda, decimal montoIVAInc, EntityID<TipoDocumento> idTipoDoc, QueryHelper qHelper)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new DocumentoMgr(context, CallerUser, Sucursal, Pos).CreateVale(idCliente, idMoneda, montoIVAInc, fechaDoc, idTipoDoc, null);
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
        /// Creates a voucher with a manual series and number, tied to the given invoice. Saving is
        /// left to the caller.
        /// </summary>
        public Vale CreateValeManual(Factura factura, EntityID<Moneda> idMoneda, EntityID<TipoDocumento> idTipoDoc, decimal monto, MileLio.Common.BL.ParamObjects.SerieNumero numero, QueryHelper qHelper)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new DocumentoMgr(context, CallerUser, Sucursal, Pos).CreateValeManual(factura, idMoneda, idTipoDoc, monto, numero);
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
        /// Returns the cash boxes of the current branch through the configuration manager.
        /// </summary>
        public List<MileLio.Entities.Caja> GetAllCajasDeSucursal(QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new ConfiguracionMgr(context, CallerUser, Sucursal, Pos).GetAllCajasDeSucursal();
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
        /// Genera los movimientos de caja para compensar las formas de pago para la devolución
        /// en las cajas usadas en la venta.
        /// </summary>
        /// <param name="medioPago">Id del medio de pago a devolver.</param>
        /// <param name="monto">Monto a devolver.</param>
        /// <param name="descripcion">Descripción a usar en los movimientos de caja.</param>
        public List<MovimientoCaja> CompensarMediosPago(EntityID<TipoMedioPago> medioPago, EntityID<Moneda> moneda,
            EntityID<Entities.PlanPagos> planPagos, decimal monto, string descripcion, DateTime? fechaMovimiento,
            List<MileLio.Common.BL.ParamObjects.CompensacionMedioPagoItem> items, List<long> idsChequesACompensar = null)
        {
            // Runs without an explicit transaction. The single save stores every compensating cash
            // movement the manager built for the items and any listed cheques.
            try
            {
                using (var context = CreateNewContext())
                {
                    var result = new FacturacionMgr(context, CallerUser, Sucursal, Pos).CompensarMediosPago(medioPago, moneda, planPagos, monto, descripcion, fechaMovimiento, items, idsChequesACompensar);
                    context.SaveChanges();

                    // Each movement is marked unchanged after the save, so the returned entities
                    // carry no pending changes.
                    result.ForEach(x => x.AcceptChanges());
                    return result;
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the current cash-box opening as its arqueo ID and date, read through a context
        /// that is disposed without saving.
        /// </summary>
        public Tuple<EntityID<ArqueoCaja>, DateTime> GetAperturaCajaActual()
        {
            try
            {
                using (var context = CreateNewContext())
                {
                    return new FacturacionMgr(context, CallerUser, Sucursal, Pos).GetAperturaCajaActual();
                }
            }
            catch (Exception ex)
            {
                throw BLExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds a new arqueo DTO of the requested type. Whether anything is persisted depends on
        /// the caller's context, because this method does not save.
        /// </summary>
        public ArqueoCajaDTO CreateNewArqueoCaja(TipoArqueo tipoArqueoCaja, QueryHelper qHelper = null)
        {
            MileLioEntities context = GetContext(qHelper);
            try
            {
                return new FacturacionMgr(context, CallerUser, Sucursal, Pos).CreateNewArqueoCaja(tipoArqueoCaja);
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
    }
}
