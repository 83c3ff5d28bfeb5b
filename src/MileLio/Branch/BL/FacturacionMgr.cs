/*
 * Records cash-drawer movements (MovimientoCaja) for the point of sale this manager is bound to:
 * single movements, reversals, currency compensation and transfers between drawers. Every path
 * ends in the CreateMovimientoCaja overload that takes a ready entity, which hands it to
 * FacturacionCommonMgr together with this manager's Pos. Multi-leg operations stamp all their legs
 * with one shared BatchID string, and ExtornarMovimientoCaja relies on that string to reverse a
 * whole group at once. Received cheques are tied to a movement when it deposits them and released
 * again when that movement is reversed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MileLio.Entities;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Commons.Properties;
using System.Data.Entity.Core.Objects;
using System.Transactions;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        private const int CIFRAS_REDONDEO = 2;

        /// <summary>
        /// The debugger steps over this constructor; it only passes the context, user, branch and
        /// POS to the base manager.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public FacturacionMgr(MileLioEntities context, Usuario callerUser, Sucursal sucursal, POS pos) : base (context, callerUser, sucursal, pos)
        {
        }

        #region Public Methods


        /// <summary>
        /// Crea un << MovimientoCaja >> a partir del << MovimientoCaja >> pasado como argumento
        /// </summary>        
        internal void CreateMovimientoCaja(MovimientoCaja e, bool useIDAperturaFromMovimiento = false, bool chequearCajaAbiertaSeaDeEsteMes = false, decimal? CotizacionAUtilizar = null)
        {
            // A new FacturacionCommonMgr is built on each call over the same Context, user,
            // company and branch, so the movement is tracked in the same context as the caller's
            // other changes; this manager's Pos is passed along explicitly.
            new FacturacionCommonMgr(this.Context, this.CallerUser, base.Empresa, this.Sucursal).CreateMovimientoCaja(e, this.Pos, useIDAperturaFromMovimiento, chequearCajaAbiertaSeaDeEsteMes, CotizacionAUtilizar);
        }

        /// <summary>
        /// Loads the received cheques behind the given payment rows; an empty input list yields two
        /// empty id lists and an empty result.
        /// </summary>
        internal List<ChequeRecibido> GetChequesRecibidoADepositar(List<ConsultaMediosPagoData> chequesData)
        {
            // Receipt rows (EsFactura false) carry the receipt payment id in IDFacturaMedioPago, so
            // each id is matched only against the cheque's payment id of its own kind.
            List<long> idsChequesRec = chequesData.Where(y => y.EsFactura).Select(y => y.IDFacturaMedioPago).ToList();
            List<long> idsChequesRecibo = chequesData.Where(y => !y.EsFactura).Select(y => y.IDFacturaMedioPago).ToList();
            // Example: rows {EsFactura true, 10} and {EsFactura false, 10} match a cheque whose
            // IDFacturaMedioPago is 10 and another whose IDReciboMedioPago is 10, with no match
            // across kinds.
            return Context.ChequesRecibidosSet.Where(x => idsChequesRec.Contains(x.IDFacturaMedioPago.Value) || idsChequesRecibo.Contains(x.IDReciboMedioPago.Value)).ToList();
        }


        /// <summary>
        /// Builds a movement in this POS's accumulating drawer, records it through the entity
        /// overload and returns the entity so callers can copy its fields or BatchID into related
        /// legs.
        /// </summary>
        internal MovimientoCaja CreateMovimientoCaja(EntityID<TipoMovimientoCaja> tipoMovCajaID, EntityID<TipoMedioPago> tipoMedioPagoID, EntityID<Moneda> monedaID,
            EntityID<PlanPagos> planPagosID, decimal montoMonedaOrigen, string descripcion, string nroComprobante, bool manual, DateTime? fecha = null, EntityID<TipoDocumento> tipoDocVale = null,
            Guid? batchID = null, decimal? CotizacionAUtilizar = null, bool chequearCajaAbiertaSeaDeEsteMes = false, List<long> idsChequesADepositar = null)
        {
            // Plan, voucher document type, batch, rate and cheque list are optional; only these
            // three ids are required.
            if (tipoMovCajaID == null) throw new ArgumentNullException("tipoMovCajaID");
            if (tipoMedioPagoID == null) throw new ArgumentNullException("tipoMedioPagoID");
            if (monedaID == null) throw new ArgumentNullException("monedaID");

            // Without an accumulating drawer there is no IDCaja to book into, so this fails before
            // any cheque is touched.
            if (Pos.IDCajaAcumula == null)
                throw new BusinessException(ExceptionsMsgs.CreateMovimientoCaja_CajaPOSNull, ExceptionType.ERROR);

            var ChequesRecibidos = new TrackableCollection<ChequeRecibido>();
            // Each cheque found by id gets the current time as its deposit date and is attached to
            // the new movement; ids with no matching cheque are dropped, and null means no
            // cheques.
            if (idsChequesADepositar != null)
            {
                foreach (var item in Context.ChequesRecibidosSet.Where(x => idsChequesADepositar.Contains(x.IDChequeRecibido)).ToList())
                {
                    item.FechaDeposito = DateTime.Now;
                    ChequesRecibidos.Add(item);
                }
            }

            // A null fecha becomes the current time, and null plan or voucher ids become null
            // foreign keys.
            var e = new MovimientoCaja
            {
                IDTipoMedioPago = tipoMedioPagoID.ID,
                IDTipoMovimientoCaja = tipoMovCajaID.ID,
                Manual = manual,
                FechaHora = fecha ?? DateTime.Now,
                IDMoneda = monedaID.ID,
                Descripcion = descripcion,
                Monto = montoMonedaOrigen,
                IDCaja = Pos.IDCajaAcumula.Value,
                IDPlanPagos = planPagosID == null ? (long?)null : planPagosID.ID,
                IDTipoDocVale = tipoDocVale == null ? (long?)null : tipoDocVale.ID,
                NroComprobante = nroComprobante,
                Cheque_Recibido = ChequesRecibidos
            };

            // Callers that pass the same Guid give their legs the same BatchID string, which is
            // what later groups them for reversal.
            if (batchID != null)
                e.BatchID = batchID.Value.ToString();

            // false because no opening is set on this entity; the common manager works it out from
            // the POS.
            CreateMovimientoCaja(e,false,chequearCajaAbiertaSeaDeEsteMes, CotizacionAUtilizar);

            return e;
        }

        /// <summary>
        /// Reverses a movement, or its whole BatchID group, by flagging each one Extornado and
        /// booking a mirror movement with the opposite amount.
        /// </summary>
        internal void ExtornarMovimientoCaja(EntityID<MovimientoCaja> idMovimientoCaja, string newDescripcion = "Extorno", bool esModificacionCobranza = false)
        {
            if (idMovimientoCaja == null) throw new ArgumentNullException("idMovimientoCaja");

            var GenericMgr = new GenericCommonMgr(Context, CallerUser, this.Empresa, this.Sucursal);
            MovimientoCaja mov = GenericMgr.GetEmptyObjectByID<MovimientoCaja>(idMovimientoCaja.ID, true, x => x.TipoMovimientoCaja, x => x.Cheque_Recibido);

            if (mov == null)
                throw new EntityNotFoundException(typeof(MovimientoCaja), idMovimientoCaja.ID);

            // Outside a collection change, only manual movements or ones whose type code is
            // DIF_CAJA may be reversed.
            if (!esModificacionCobranza && (!mov.Manual && mov.TipoMovimientoCaja.Codigo != "DIF_CAJA"))
                throw new BusinessException(ExceptionsMsgs.ExtornoMovimientoCaja_NotManualODifCaja);

            if (mov.Extornado)
                throw new BusinessException(ExceptionsMsgs.ExtornoMovimientoCaja_MovimientoYaExtornado);

            // The movement must belong to the drawer opening currently open on this POS; if no
            // opening is current, this check is skipped.
            var CajaActual = GetAperturaCajaActual();
            if (!esModificacionCobranza && CajaActual != null && CajaActual.Item1.ID != mov.IDArqueoApertura)
                throw new BusinessException(ExceptionsMsgs.ExtornoMovimientoCaja_MovimientoDeOtraCaja);


            List<MovimientoCaja> movEnLote = new List<MovimientoCaja>();

            // One Guid for the whole run, so the reversal legs form their own group.
            var guid = Guid.NewGuid();
            // With no batch only this movement is reversed; otherwise every movement sharing its
            // BatchID is loaded, itself included.
            if (mov.BatchID.IsNullOrEmpty())
            {
                movEnLote.Add(mov);
            }
            else
            {
                movEnLote.AddRange(Context.EmptyMovimientoCajaSet.Where(x => x.BatchID == mov.BatchID).ToList());
            }

            foreach (var movExtornar in movEnLote)
            {
                // Tracking starts before Extornado is set so the change is recorded for
                // ApplyChanges at the end of the loop.
                movExtornar.StartTracking();
                movExtornar.Extornado = true;

                // Cheques deposited by this leg lose their movement link and deposit date.
                foreach (var ChequeRecibido in Context.ChequesRecibidosSet.Where(x => x.IDMovimientoCaja == movExtornar.IDMovimientoCaja).ToList())
                {
                    ChequeRecibido.IDMovimientoCaja = null;
                    ChequeRecibido.FechaDeposito = null;
                    Context.ApplyChanges(ChequeRecibido);
                }

                // Mirror leg: for example an original Monto of 250 gives -250, and newDescripcion
                // is prefixed to the original description with a space; it is manual only for
                // ordinary reversals.
                MovimientoCaja movCajaExtorno = new MovimientoCaja
                {
                    IDCaja = movExtornar.IDCaja,
                    IDDocumento = movExtornar.IDDocumento,
                    IDFacturaMedioPago = movExtornar.IDFacturaMedioPago,
                    Manual = !esModificacionCobranza,
                    IDMoneda = movExtornar.IDMoneda,
                    IDTipoMovimientoCaja = movExtornar.IDTipoMovimientoCaja,
                    Descripcion = newDescripcion + " " + movExtornar.Descripcion,
                    FechaHora = DateTime.Now,
                    IDTipoMedioPago = movExtornar.IDTipoMedioPago,
                    Monto = -movExtornar.Monto,
                    IDPlanPagos = movExtornar.IDPlanPagos,
                    IDTipoDocVale = movExtornar.IDTipoDocVale,
                    NroComprobante = movExtornar.NroComprobante
                };

                // A single reversed movement gets no BatchID; only multi-leg reversals are
                // grouped.
                if (movEnLote.Count() > 1)
                {
                    movCajaExtorno.BatchID = guid.ToString();
                }

                // A leg booked in another cash drawer is reversed against that drawer's current opening.
                bool usarAperturaMov = false;
                long idCajaMov = movExtornar.IDCaja;
                // A leg booked in another drawer is reversed against that drawer's current opening
                // when a POS for it exists and has one; otherwise usarAperturaMov stays false.
                if (idCajaMov != Pos.IDCajaAcumula)
                {
                    POS posOtraCaja = Context.EmptyPOSSet.Where(x => x.IDCajaAcumula == idCajaMov).FirstOrDefault();
                    var aperturaOtraCaja = posOtraCaja == null ? null : new FacturacionCommonMgr(Context, CallerUser, base.Empresa, Sucursal).GetAperturaCajaActual(posOtraCaja);
                    if (aperturaOtraCaja != null)
                    {
                        movCajaExtorno.IDArqueoApertura = aperturaOtraCaja.Item1.ID;
                        usarAperturaMov = true;
                    }
                }

                // The original leg's Cotizacion is passed as the rate to use, so the reversal is
                // valued at the same rate as the leg it cancels.
                CreateMovimientoCaja(movCajaExtorno, usarAperturaMov, false, movExtornar.Cotizacion);
                // The Extornado flag on the original is applied only after its mirror leg has been
                // created.
                Context.ApplyChanges(movExtornar);
            }
        }

        /// <summary> La cotización es el importe seleccionado por el usuario que representa un importe de 1 moneda 
        /// origen en el equivalente a la moneda destino </summary>
        internal List<MovimientoCaja> CompensarMoneda(EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> monedaOrigen, EntityID<Moneda> monedaDestino, EntityID<PlanPagos> planPagos,
            decimal montoMonedaOrigen, string descripcion, string nroComprobante, decimal? cotizacion = null, DateTime? fecha = null)
        {
            // The payment plan is optional and is copied onto both legs when given.
            if (tipoMedioPago == null) throw new ArgumentNullException("tipoMedioPago");
            if (monedaOrigen == null) throw new ArgumentNullException("monedaOrigen");
            if (monedaDestino == null) throw new ArgumentNullException("monedaDestino");

            // First throws if the system movement type COMP_MONEDA does not exist.
            TipoMovimientoCaja movCompMoneda = Context.EmptyTipoMovimientoCajaSet.Where(x => x.InternoSistema && x.Codigo == "COMP_MONEDA").First();

            // The destination amount comes from ProductoCommonMgr.ConvertPrecio with the optional
            // rate chosen by the user.
            decimal montoMonedaDestino = new ProductoCommonMgr(Context, this.CallerUser, base.Empresa, this.Sucursal).ConvertPrecio(montoMonedaOrigen, monedaOrigen,
                monedaDestino, false, null, cotizacion);

            // Both legs share this Guid, so reversing either one reverses the pair.
            Guid guid = Guid.NewGuid();
            //Genero MovimientoCaja en la Moneda Origen
            var movCajaOrigen = CreateMovimientoCaja(IDsHelper.GetEntityID(movCompMoneda), tipoMedioPago, monedaOrigen, planPagos, -montoMonedaOrigen, descripcion, nroComprobante, true, fecha,
                batchID: guid, CotizacionAUtilizar: cotizacion);

            //Genero MovimientoCaja en la Moneda Destino
            var movCajaDestino = CreateMovimientoCaja(IDsHelper.GetEntityID(movCompMoneda), tipoMedioPago, monedaDestino, planPagos, montoMonedaDestino, descripcion, nroComprobante, true, fecha,
                batchID: guid, CotizacionAUtilizar: cotizacion);

            // The origin leg (negative amount) comes first, the destination leg (positive amount)
            // second.
            return new List<MovimientoCaja> { movCajaOrigen, movCajaDestino };
        }



        /// <summary>
        /// Moves an amount of one currency from this POS's drawer to another drawer, as a paired
        /// outgoing and incoming movement.
        /// </summary>
        internal List<MovimientoCaja> TransferenciaEntreCajas(EntityID<TipoMedioPago> tipoMedioPago, EntityID<Moneda> monedaOrigen, EntityID<Caja> cajaDestino, decimal montoMonedaOrigen, string descripcion)
        {
            if (tipoMedioPago == null) throw new ArgumentNullException("tipoMedioPago");
            if (monedaOrigen == null) throw new ArgumentNullException("monedaOrigen");
            if (cajaDestino == null) throw new ArgumentNullException("cajaDestino");

            // First throws if the system movement type TRANSFER_CAJA does not exist; both legs use
            // it.
            var tipoMovCajaTransfEnviado = Context.EmptyTipoMovimientoCajaSet.Where(x => x.InternoSistema && x.Codigo == "TRANSFER_CAJA").First();
            //Genero los MovimientoCaja a la caja origen            
            Guid guid = Guid.NewGuid();

            string newDescription = StringUtils.FormatString("Transferencia a Caja: {0}. {1} ", cajaDestino, descripcion);

            // Outgoing leg: negative amount in this POS's drawer, manual, stamped with the shared
            // Guid.
            var mc1 = CreateMovimientoCaja(IDsHelper.GetEntityID(tipoMovCajaTransfEnviado), tipoMedioPago, monedaOrigen, null, -montoMonedaOrigen, newDescription + " " + descripcion, null, true, batchID: guid);

            //Genero el movimientoCaja para la caja destino

            descripcion = StringUtils.FormatString("Transferencia desde Caja: {0}. {1}", Pos.IDCajaAcumula.Value, descripcion);

            // Copied from mc1 after it is created, so both legs share type, date, currency and
            // BatchID; for 500 transferred, mc1 holds -500 and mc2 holds 500.
            MovimientoCaja mc2 = new MovimientoCaja
            {
                IDTipoMedioPago = mc1.IDTipoMedioPago,
                IDTipoMovimientoCaja = mc1.IDTipoMovimientoCaja,
                Manual = mc1.Manual,
                FechaHora = mc1.FechaHora,
                IDMoneda = mc1.IDMoneda,
                Descripcion = descripcion,
                Monto = -mc1.Monto,   //Negativo ya que se saca de una caja y se pone en otra
                IDCaja = cajaDestino.ID,
                IDPlanPagos = mc1.IDPlanPagos,
                IDTipoDocVale = mc1.IDTipoDocVale,
                NroComprobante = mc1.NroComprobante,
                BatchID = mc1.BatchID
            };

            //Obtengo el POS al que está asociada la caja, para luego obtener la apertura de caja actual
            POS pos = Context.EmptyPOSSet.Where(x => x.IDCajaAcumula == cajaDestino.ID).FirstOrDefault();
            // The destination drawer's opening is found through the POS that accumulates into it,
            // so a drawer with no such POS cannot receive.
            if (pos == null)
                throw new BusinessException(StringUtils.FormatString("No se encontró un POS asociado a la caja {0}", cajaDestino), ExceptionType.WARNING);
            
            // A null result means the destination drawer has no current opening.
            var apertura = new FacturacionCommonMgr(Context, CallerUser, base.Empresa, Sucursal).GetAperturaCajaActual(pos);

            if (apertura == null)
                throw new BusinessException(StringUtils.FormatString("La caja {0} no está abierta", cajaDestino), ExceptionType.ERROR);
            
            //La caja destino debe estar abierta - Debido a que sino da error porque no puede instanciar el movimiento
            mc2.IDArqueoApertura = apertura.Item1.ID;


            // true because mc2 already carries the destination drawer's opening rather than this
            // POS's.
            CreateMovimientoCaja(mc2,true);

            // The outgoing leg comes first, the incoming leg second.
            return new List<MovimientoCaja> { mc1, mc2 };
        }

        #endregion
    }
}
