/*
 * Exposes cash-box, remittance, POS and invoicing operations by delegating each one to a manager
 * class (FacturacionMgr, DocumentoMgr, SucursalCommonMgr, CuponesMgr and others) that is built
 * over an Entity Framework context. Read methods take their context from GetContext with an
 * optional QueryHelper, so several calls can share one context, and hand it back through
 * DisposeIfNeeded. Write methods open a fresh context, save it, and only then call AcceptChanges
 * on the entities they return. Most methods pass any failure through BLExceptionHandler before
 * rethrowing it. CreateFactura runs every invoice-related write inside one explicit database
 * transaction and commits only at the very end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Common.BL.ParamObjects;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using System.Data.Common;

namespace MileLio.Branch.BL
{
    public partial class BranchFacade : CommonFacade
    {
        #region "Pantalla Tipo Documento"
        /// <summary>
        /// Gets the document type that the manager relates to the given one. Because the context
        /// may belong to the caller's QueryHelper, disposal is left to DisposeIfNeeded in the
        /// finally block, which runs on both success and failure.
        /// </summary>
        public TipoDocumento GetTipoDocumentoContraDocumento(EntityID<TipoDocumento> tipoDoc, QueryHelper qHelper = null)
        {
            var context = this.GetContext(qHelper);
            try
            {
                return new FacturacionMgr(context, CallerUser, Sucursal, Pos).
                    GetTipoDocumentoContraDocumento(tipoDoc);
            }
            catch (Exception e)
            {
                // HandleException returns the exception to raise, and the throw here rethrows it,
                // so callers never see the raw exception.
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                base.DisposeIfNeeded(qHelper, context);
            }
        }
        #endregion

        #region "Caja / Remesa"
        /// <summary>
        /// Crea un movimiento de caja manual segun los parametros, no lo decuenta de saldo en caja
        /// Usar en casos donde se quiera registrar una transaccion fuera de la caja (ej: se le paga salario a un emplado)
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public MovimientoCaja CreateMovimientoCajaManual(EntityID<TipoMovimientoCaja> tipoMovCajaID, EntityID<TipoMedioPago> tipoMedioPagoID, EntityID<Moneda> monedaID, EntityID<PlanPagos> planPagos
            , decimal montoEnMonedaOrigen, string descripcion, string nroComprobante, DateTime? fecha = null,  List<long> idsChequesADepositar = null)
        {
            // Uses a private context that the using block disposes on exit, so no QueryHelper
            // context is shared with this write.
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    var facMgr = new FacturacionMgr(context, CallerUser, Sucursal, Pos);
                    // Cheque ids are passed by name and may be null. The literal true takes the
                    // positional slot right after nroComprobante.
                    var movCaja = facMgr.CreateMovimientoCaja(tipoMovCajaID, tipoMedioPagoID, monedaID, planPagos, montoEnMonedaOrigen, descripcion, nroComprobante, true, fecha, idsChequesADepositar: idsChequesADepositar);
                    context.SaveChanges();
                    // AcceptChanges runs only after SaveChanges succeeds. If the save throws, the
                    // returned entity is never reached and keeps its pending change state.
                    movCaja.AcceptChanges();
                    return movCaja;
                }
            }
            catch (Exception e)
            {
                // The entity type name "MovimientoCaja" is passed to the handler as context for
                // the error.
                throw BLExceptionHandler.HandleException(e, typeof(MovimientoCaja).Name);
            }
        }

        /// <summary>
        /// Recibe una lista de chequeData y los convierte en cheques recibidos del cliente. Se usa para devolver cheques decuentos con decuentos de pago o para setear el deposito posteriormente
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public List<ChequeRecibido> GetChequesRecibidoADepositar(List<ConsultaMediosPagoData> chequesData)
        {
            try
            {
                // A null list returns an empty result without opening a context. An empty but
                // non-null list still goes to the manager.
                if (chequesData == null)
                    return new List<ChequeRecibido>();

                using (MileLioEntities context = this.CreateNewContext())
                {
                    var facMgr = new FacturacionMgr(context, CallerUser, Sucursal, Pos);
                    return facMgr.GetChequesRecibidoADepositar(chequesData);
                }
            }
            catch (Exception e)
            {
                // Reports failures under the MovimientoCaja type name, even though this method
                // returns cheques.
                throw BLExceptionHandler.HandleException(e, typeof(MovimientoCaja).Name);
            }
        }

        /// <summary>
        /// Realiza el extorno de un movimiento de caja ya existente, creando un movimiento de extorno por la caja.
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public void ExtornarMovimientoCaja(EntityID<MovimientoCaja> idMovimientoCaja)
        {
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    var facMgr = new FacturacionMgr(context, CallerUser, Sucursal, Pos);

                    // Passes the fixed description "Extorno" and a false flag. The manager only
                    // stages changes, and nothing is written until the SaveChanges that follows.
                    facMgr.ExtornarMovimientoCaja(idMovimientoCaja, "Extorno", false);

                    context.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Realiza el proceso de compensacion de cambio de moneda retornado los dos movimientos de caja generados. El primero de devolucion de la moneda a devolver en la moneda a devolver,
        /// el segundo de recepcion de la moneda a devolver en la moneda en la que fue recibido
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public List<MovimientoCaja> CompensarMoneda(EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> monedaOrigen, EntityID<Moneda> monedaDestino, EntityID<PlanPagos> planPagos
           , decimal montoMonedaOrigen, string descripcion, string nroComprobante, decimal? cotizacion = null, DateTime? fecha = null)
        {
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    var facMgr = new FacturacionMgr(context, CallerUser, Sucursal, Pos);

                    // Optional cotizacion and fecha are forwarded as given, null included, so the
                    // manager decides their defaults.
                    var movCajaList = facMgr.CompensarMoneda(tipoMedioPago, monedaOrigen, monedaDestino, planPagos, montoMonedaOrigen, descripcion, nroComprobante, cotizacion, fecha);
                    
                    context.SaveChanges();

                    // Each returned movement is marked unchanged only after both movements have
                    // been saved together in one SaveChanges.
                    movCajaList.ForEach(x => x.AcceptChanges());

                    return movCajaList;
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Realiza el proceso de transferencia entre cajas retornado los dos movimientos de caja generados. El primero de devolucion de la caja de origen en la que tiene registrado el movimiento de caja
        /// el segundo de recepcion de la caja de destino. En caso de que se necesite transferencia interna en la misma casa se deberia realizar sobre la misma caja. A los mvimientos no se le estan seteando plan de pago,
        /// montos en moneda 2, cotizaciones de moneda 2, desgloses.
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public List<MovimientoCaja> TransferenciaEntreCajas(EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> monedaOrigen, EntityID<Caja> cajaDestino
            , decimal montoMonedaOrigen, string descripcion)
        {
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    var facMgr = new FacturacionMgr(context, CallerUser, Sucursal, Pos);

                    // Takes no plan de pagos and no destination currency. The manager builds the
                    // two movements from the source currency and the target Caja alone.
                    var movCajaList = facMgr.TransferenciaEntreCajas(tipoMedioPago, monedaOrigen, cajaDestino, montoMonedaOrigen, descripcion);

                    context.SaveChanges();

                    movCajaList.ForEach(x => x.AcceptChanges());

                    return movCajaList;
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Retorna una lista de objetos de de tipo ArqueoValorCajaDTO con los valores correspondientes para la remesa
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public List<ArqueoValorCajaDTO> GetValoresParaRemesa(ArqueoCajaDTO arqueo = null)
        {
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    // A null arqueo is forwarded unchanged, and the manager builds the result list
                    // inside the disposed context's lifetime.
                    return new FacturacionMgr(context, CallerUser, Sucursal, Pos).GetValoresParaRemesa(arqueo);
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Crea los movimientos de caja correspondientes a partir de los valores retornados al seleccionar los que correspondeen por el metodo GetValoresParaRemesa
        /// Con los movimientos de cajas creados y esta remesa se debera crear un arqueo ya existente
        /// En UI se llama metodo en Facturador, desde la pantalla de Remesa
        /// </summary>
        public void CreateMovimientosCajaRemesa(List<ArqueoValorCajaDTO> valores, string comentarios)
        {
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    // Creates every movement for the selected values and saves them in a single
                    // SaveChanges, so a failure while saving stores none of them. The false flag
                    // is passed positionally.
                    new FacturacionMgr(context, CallerUser, Sucursal, Pos).CreateMovimientosCajaRemesa(valores, comentarios, false);
                    context.SaveChanges();
                }
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
        }
        #endregion
        #region Miscelaneos"
        /// <summary>
        ///   Indica el ultimo Documento Impreso por todos los POSs
        /// </summary>
        public TipoDocumento GetLastTipoDocumentoImpreso(List<TipoDocumento> tiposDoc, QueryHelper qHelper = null)
        {
            var context = this.GetContext(qHelper);
            try
            {
                // Queries through DocumentoMgr with the caller's types list, sharing the
                // QueryHelper context when one is given.
                return new DocumentoMgr(context, CallerUser, Sucursal, Pos).
                    GetLastTipoDocumentoImpreso(tiposDoc);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                base.DisposeIfNeeded(qHelper, context);
            }
        }

     
        #endregion

        #region Sucursal Common
        /// <summary>
        /// Verifica si está configurado el deposito de ventas en cada sucursal
        /// </summary>
        public bool IsDepositoVentasConfigurado(QueryHelper qHelper = null)
        {
            var context = this.GetContext(qHelper);
            try
            {
                // Checks only the facade's current Sucursal, whose entity id is passed explicitly
                // even though the manager also receives Sucursal.
                return new SucursalCommonMgr(context, CallerUser, Empresa, Sucursal).
                    IsDepositoVentasConfigurado(Sucursal.GetEntityID());
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                base.DisposeIfNeeded(qHelper, context);
            }
        }
        #endregion

        #region POS'
        /// <summary>
        /// Saves a POS and renumbers its document-type entries to a contiguous 1..n sequence in
        /// their existing Orden order. For example, Orden values 2, 5 and 9 become 1, 2 and 3.
        /// Tracking on the collection starts before any Orden is rewritten, and only entries whose
        /// value actually differs are assigned.
        /// </summary>
        public void SavePOS(POS pos)
        {
            try
            {
                using (MileLioEntities context = this.CreateNewContext())
                {
                    context.ApplyChanges(pos);
                    pos.StartTrackings(x => x.TiposDocumentoUsuarios);
                    // OrderBy is a stable sort, so entries with equal Orden keep their collection
                    // order when they are numbered.
                    var posDocumentoUsuario = pos.TiposDocumentoUsuarios.OrderBy(x => x.Orden).ToList();

                    for (var i = 0; i < posDocumentoUsuario.Count; i++)
                    {
                        var conf = posDocumentoUsuario[i];
                        if (conf.Orden != i + 1)
                        {
                            conf.Orden = i + 1;
                        }
                    }
                    context.SaveChanges();
                    pos.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                // The handler receives the facade's Pos property, not the pos argument being
                // saved.
                throw BLExceptionHandler.HandleException(ex, Pos);
            }
        }
        #endregion

        /// <summary>
        /// Delegates to the manager's GetTipoDocumentoValeAutoGenerado to find the voucher document
        /// type linked to tipoDoc.
        /// </summary>
        public TipoDocumento GetTipoDocumentoVale(TipoDocumento tipoDoc, QueryHelper qHelper = null)
        {
            var context = this.GetContext(qHelper);
            try
            {
                return new FacturacionMgr(context, CallerUser, Sucursal, Pos).
                    GetTipoDocumentoValeAutoGenerado(tipoDoc);
            }
            catch (Exception e)
            {
                throw BLExceptionHandler.HandleException(e);
            }
            finally
            {
                base.DisposeIfNeeded(qHelper, context);
            }
        }

        /// <summary>
        /// Creates an invoice and all its side effects (coupons, manual voucher, remitos,
        /// authorizations, credit note, print preparation) within one transaction. It returns the
        /// manager's result together with the invoice instance that was saved. Any exception before
        /// Commit leaves the transaction uncommitted, so the intermediate SaveChanges calls are not
        /// kept.
        /// </summary>
        public override Tuple<ReturnFacturacion, Factura> CreateFactura(Factura factura, Vale valeManual, FidelizacionCliente tarjetaFidelizacion, decimal vueltoMonedaLocal
            , decimal vueltoMonedaUSD, EntityID<Deposito> idDepositoFacturacion, decimal? PagoContado, bool UseFacturaFromDatabase = false
            , bool mantenerSucursal = false)
        {
            try
            {
                // A manual voucher is accepted only when the invoice's document type is manual.
                // Otherwise it is rejected before any context is created.
                if (valeManual != null &&  !factura.TipoDocumento.Manual)
                {
                    throw new ErrorDeProgramacionException("No se puede asignar un VALE MANUAL a una factura Impresa");
                }

                using (MileLioEntities context = this.CreateNewContext())
                {
                    // The connection is opened explicitly so that a transaction can be started on
                    // it, and every SaveChanges below then runs inside that same transaction.
                    if(context.Connection.State != System.Data.ConnectionState.Open)
                        context.Connection.Open();
                    using (DbTransaction transaction = context.Connection.BeginTransaction())
                    {
                        Factura factTemp = null;
                        // When UseFacturaFromDatabase is set, the invoice is reloaded by
                        // IDDocumento, and First throws if nothing is found. The factura parameter
                        // is also replaced, so later reads of TipoDocumento, SerieInterna,
                        // NumeroInterno and POS use the loaded copy. Otherwise factura stays the
                        // caller's object while factTemp is a clone.
                        if (UseFacturaFromDatabase)
                        {
                            var factDb = new FacturacionCommonMgr(context, CallerUser, Empresa, Sucursal).
                                GetFacturasForFacturacion(new List<Int64> { factura.IDDocumento }).First();
                            factTemp = factDb;
                            factura = factDb;
                        }
                        else
                        {
                            factTemp = factura.Clone(false);
                        }
                        // The manual voucher is cloned as well, so the manager works on valeTemp
                        // rather than on the caller's instance.
                        var valeTemp = (valeManual != null) ? valeManual.Clone(false) : null;

                        var facMgr = new FacturacionMgr(context, CallerUser, Sucursal, Pos);
                        var returnFacturacion = facMgr.CreateFactura(factTemp, valeTemp, tarjetaFidelizacion.GetEntityID(), vueltoMonedaLocal, vueltoMonedaUSD, false, idDepositoFacturacion, PagoContado, mantenerSucursal);

                        context.SaveChanges();
                        factTemp.AcceptChanges();
                        if (valeTemp != null)
                            valeTemp.AcceptChanges();

                        // The coupon check runs after the invoice is saved but before Commit.
                        // Throwing here abandons the transaction, and the message names only the
                        // first coupon returned.
                        var cupones = new CuponesMgr(context, CallerUser, Empresa, Sucursal).CheckVigenciaCuponesReservados();

                        if (cupones != null && cupones.Any())
                            throw new BusinessException(string.Format("Los cupones {0} ya fueron utilizados", cupones.First().ToString()));

                        // Coupons are marked with factTemp's id, which is only known after the
                        // SaveChanges above.
                        new CuponesMgr(context, CallerUser, Empresa, Sucursal).MarcarCuponesUsados(factTemp.GetEntityID());

                        // Links the manual voucher back to the payment line that used it, then
                        // saves that link separately.
                        var fmpManual = factTemp.GetMedioPagoValeManual();
                        if (fmpManual != null)
                        {
                            fmpManual.Vale.FacturaMedioPagoUso = fmpManual;
                            context.ApplyChanges(fmpManual);
                            context.SaveChanges();
                            fmpManual.AcceptChanges();
                        }


                        // Remito linking is skipped when VersionApp equals "FenicioAPI". Otherwise
                        // Dato5 holds remito ids separated by ';'. For example, "12;40" links
                        // remitos 12 and 40 to this invoice.
                        if (factTemp.VersionApp != "FenicioAPI")
                        {
                            var remitosUtilizadosPendientes = factTemp.Dato5;

                            if (!remitosUtilizadosPendientes.IsNullOrWhiteSpace())
                            {
                                foreach (var item in remitosUtilizadosPendientes.Split(';'))
                                {
                                    // Int64.Parse throws on any item that is not a number,
                                    // including the empty item produced by a trailing ';', and
                                    // that aborts the whole invoice.
                                    long refID = Int64.Parse(item);
                                    Remito rem = context.EmptyRemitoSet.Where(x => x.IDDocumento == refID).FirstOrDefault();
                                    // An id with no matching remito is skipped, and the remaining
                                    // ids are still processed.
                                    if (rem != null)
                                    {
                                        rem.StartTracking();
                                        rem.IDFactura = factTemp.ID;
                                        context.ApplyChanges(rem);
                                    }
                                }

                                context.SaveChanges();
                            }
                        }

                        // Pending authorizations with IDEntidad <= 0 get the new invoice id, while
                        // positive ids are kept. Null entries are skipped. These changes are only
                        // applied here and are written by a later SaveChanges.
                        foreach (var autorizacion in factTemp.AutorizacionesPendientes)
                        {
                            if( autorizacion != null )
                            {
                                if (autorizacion.IDEntidad <= 0)
                                {
                                    autorizacion.IDEntidad = factTemp.ID;
                                }
                                context.ApplyChanges(autorizacion);
                            }
                        }

                        // Same rule at line level: each unassigned authorization takes the id of
                        // the line it belongs to.
                        foreach (var linea in factTemp.Lineas)
                        {
                            foreach (var autorizacion in linea.AutorizacionesPendientes)
                            {
                                if (autorizacion != null)
                                {
                                    if (autorizacion.IDEntidad <= 0)
                                    {
                                        autorizacion.IDEntidad = linea.ID;
                                    }
                                    context.ApplyChanges(autorizacion);
                                }
                            }
                        }

                        // When the manager produced a credit note for negative lines, that note is
                        // tied to this invoice as FacturaAnulacion and its line authorizations get
                        // line ids.
                        if (returnFacturacion.NotaDeCreditoAutoGeneradaPorNegativos != null)
                        {
                            returnFacturacion.NotaDeCreditoAutoGeneradaPorNegativos.FacturaAnulacion = factTemp;

                            foreach (var nsLinea in returnFacturacion.NotaDeCreditoAutoGeneradaPorNegativos.Lineas)
                            {
                                foreach (var autorizacion in nsLinea.AutorizacionesPendientes)
                                {
                                    if (autorizacion != null)
                                    {
                                        if (autorizacion.IDEntidad <= 0)
                                        {
                                            autorizacion.IDEntidad = nsLinea.ID;
                                        }
                                        context.ApplyChanges(autorizacion);
                                    }
                                }
                            }

                            context.SaveChanges();
                        }

                        // Print preparation happens only for manual document types, after a save
                        // so that the ids and line count are persisted. When the invoice was not
                        // reloaded, this test reads the caller's factura, not the clone.
                        if (factura.TipoDocumento.Manual)
                        {
                            context.SaveChanges();
                            // Without mantenerSucursal the facade's own Pos is used. With it, the
                            // invoice's POS is used instead.
                            if (!mantenerSucursal)
                            {
                                new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).PreparePrintDocument(
                                        new EntityID<Documento>(factTemp.ID)
                                    , factTemp.GetReferenceEntityID(x => x.TipoDocumento)
                                    , Pos.GetEntityID()
                                    , factTemp.CantLineas
                                    , factTemp.FechaDocumento
                                    , factura.SerieInterna
                                    , factura.NumeroInterno
                                    );
                            }
                            else
                            {
                                new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal).PreparePrintDocument(
                                           new EntityID<Documento>(factTemp.ID)
                                       , factTemp.GetReferenceEntityID(x => x.TipoDocumento)
                                       , factura.POS.GetEntityID()
                                       , factTemp.CantLineas
                                       , factTemp.FechaDocumento
                                       , factura.SerieInterna
                                       , factura.NumeroInterno
                                       );
                            }
                        }

                        // The final save writes whatever the branches above only applied, such as
                        // the invoice-level authorizations when no credit note exists.
                        context.SaveChanges();

                        // Nothing becomes permanent before this Commit. The tuple is built only
                        // after it succeeds.
                        transaction.Commit();

                        return new Tuple<ReturnFacturacion, Factura>(returnFacturacion, factTemp);
                    }
                }
            }
            catch (Exception ex)
            {
                // After a reload, factura refers to the database copy, so that copy is what the
                // handler receives.
                throw BLExceptionHandler.HandleException(ex, factura);
            }
        }


        #region Ordenes parciales de terceros
        /// <summary>
        /// Sets the third-party purchase invoice id on a partial delivery order. This method has no
        /// catch, so errors reach the caller without passing through BLExceptionHandler.
        /// </summary>
        public void ActualizarOrdenParcialTercerosID(long ordenParcialID, long idFactura, QueryHelper qHelper = null)
        {
            var context = this.GetContext(qHelper);
            try
            {
                var ordenParcial = context.EmptyOrdenEntregaParcialSet.Where(x => x.IDOrdenEntregaParcial == ordenParcialID).FirstOrDefault();
                // If no order matches ordenParcialID, ordenParcial is null and this assignment
                // throws before anything is saved.
                ordenParcial.IDFacturaCompraTerceros = idFactura;
                context.SaveChanges();
            }
            finally
            {
                base.DisposeIfNeeded(qHelper, context);
            }
        }
        #endregion

    }
}
