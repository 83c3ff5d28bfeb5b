#region File Metadata

//$Workfile: FacturacionCommonMgr.cs $
//$Revision: 2 $

#endregion File Metadata

#region Using Directives

using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL.Model;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Common.Utils;

#endregion Using Directives

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// Returns how many days the oldest unpaid installment across all of the client's invoices
        /// is overdue, or 0 when no installment is unpaid. An installment counts as unpaid while
        /// FechaSaldado is null. The count is today minus the earliest due date. For example, an
        /// earliest due date ten days ago gives 10. A due date still in the future gives a negative
        /// number. TimeSpan.Days drops any partial day.
        /// </summary>
        internal int GetDiasAtrasoMaximoCliente(EntityID<Cliente> idCliente)
        {
            IQueryable<FacturaVencimiento> qry = Context.EmptyFacturaVencimientoSet.Where(x => x.FechaSaldado == null && x.Factura.IDCliente == idCliente.ID);

            // The Any check is needed because Min over an empty sequence of a non-nullable
            // DateTime throws instead of returning a value.
            if (qry.Any())
            {
                DateTime fechaVenc = qry.Min(x => x.FechaVencimiento);
                TimeSpan diasMaxAtraso = DateTime.Today.Subtract(fechaVenc);

                return diasMaxAtraso.Days;
            }

            return 0;

        }

        /// <summary>
        /// Reassigns a suspended invoice to another branch and/or POS. A null sucursal or pos
        /// leaves that field unchanged. Observaciones is always overwritten, so passing null clears
        /// it.
        /// </summary>
        internal void AsignarSucursalPOSFactura(EntityID<Factura> factura, EntityID<Sucursal> sucursal, EntityID<POS> pos, string observaciones)
        {
            var facturaDB = Context.EmptyFacturaSet.Where(x => x.IDDocumento == factura.ID).FirstOrDefault();

            if (!facturaDB.Suspendida)
            {
                throw new BusinessException(StringUtils.FormatString("La factura ref:{0} no está suspendida", facturaDB.ID), ExceptionType.WARNING);
            }

            // The branch ID is written to both branch fields together so the two stay equal.
            if (sucursal != null)
            {
                facturaDB.IDSucursal = sucursal.ID;
                facturaDB.IDSucursalFactura = sucursal.ID;
            }

            if (pos != null)
            {
                facturaDB.IDPOS = pos.ID;
            }

            facturaDB.Observaciones = observaciones;

            Context.ApplyChanges(facturaDB);
        }


        /// <summary>
        /// Prints a card payment voucher on the printer mapped to the POS. A custom printing
        /// mapping delegates the whole job to an extension's Imprimible. Otherwise the built-in
        /// report is printed twice from the same data, once as the customer copy and once as the
        /// merchant copy.
        /// </summary>
        internal void ImprimirVoucherTC(IFactura factura, IFacturaMedioPagoTC medioPagoTC, long IDPos)
        {
            MapeoImpresoraLocal mapeoImptesora = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetMapeoImpresoraVouchersTC(IDPos);

            if (mapeoImptesora.IsImpresionCustomizada)
            {
                MileLio.Commons.Interfaces.Imprimible imprimible = new DocumentoCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetImprimible(mapeoImptesora.ImplImprimible.Value);
                // A missing Imprimible notifies support by mail before the error is raised to the
                // user.
                if (imprimible == null)
                {
                    MailUtils.SendMailToSupport("No se encontró el IMPRIMIBLE para el " + mapeoImptesora.ImplImprimible.Value, StringUtils.FormatString("Imprimible not found {0}", this.Sucursal.Nombre),true);
                    throw new BusinessException("Error al cargar la impresión customizada: " + mapeoImptesora.ImplImprimible.Value + ". Actualice las extensiones y reinicie la aplicación.\n" +
                        "Si el error persiste comuníquese con soporte", ExceptionType.ERROR);
                }

                imprimible.PrintVoucherTC(factura, medioPagoTC, mapeoImptesora.GetParamsImpresora());

                // Returning here keeps the built-in report from also printing after the custom
                // one.
                return;
            }
                                  
            var voucherData = new VoucherData(factura, medioPagoTC);

            VoucherTCReport report = new VoucherTCReport();
            report.ShowPrintMarginsWarning = false;
            report.DataSource = new List<VoucherData> { voucherData };

            //CLIENTE
            report.EsCliente.Value = true;
            // The document is regenerated after EsCliente changes so each print shows the copy
            // type that was just set. Without it, the second print would repeat the customer copy.
            report.CreateDocument();
            report.Print(mapeoImptesora.NombreImpresoraSistema);

            //COMERCIO
            report.EsCliente.Value = false;
            report.CreateDocument();
            report.Print(mapeoImptesora.NombreImpresoraSistema);
        }

        /// <summary>
        /// Replaces all payment methods of an invoice with LstFmp. It adds clones of the new
        /// methods, then reverses the cash movements tied to the old ones. It then deletes the old
        /// methods, attaches the new ones, and generates fresh cash movements from them.
        /// </summary>
        internal void ModificarCobranza(POS Pos, EntityID<Factura> facturaID, List<FacturaMedioPago> LstFmp)
        {

            // First throws if the invoice does not exist. The includes load the payment types and
            // cash movements that the later steps read.
            Factura factura = Context.EmptyFacturaSet.Include(x => x.MediosPago)
                                .Include(x => x.TipoDocumento)
                                .Include(x => x.MovimientosCaja)
                                .Include(x => x.MediosPago[0].TipoMedioPago).Where(x => x.IDDocumento == facturaID.ID).First();

            //Si el medio de pago es el mismo, es pago en cta cte y no se pueden modificar los montos la cotizacion ventana ni nada
            if (factura.MediosPago.First().TipoMedioPago.Codigo == TipoMedioPago.CTACTECLI_PAGO)
            {
                // For a customer current-account payment, only the first new amount is compared
                // with the first existing amount, and any difference is rejected.
                if (LstFmp.First().Monto != factura.MediosPago.First().Monto)
                {
                    throw new BusinessException("El medio de pago seleccionado para comprobantes es Cta Cte Cliente. No se puede modificar el monto", ExceptionType.ERROR_TECNICO);
                }

            }

            //Validar que no tenga distintas monedas
            if (factura.MediosPago.Select(x => x.IDMoneda).Distinct().Count() > 1)
            {
                // Invoices whose existing payments mix currencies are refused.
                throw new BusinessException("!!! Solo es posible modificar cobranzas donde los pagos sean en la misma moneda", ExceptionType.WARNING);
            }


            var monedaPago = factura.MediosPago.First();

            var addedMedios = new List<FacturaMedioPago>();

            //1) Creamos nuevos y los atachamos a la factura
            foreach (var item in LstFmp)
            {
                var newFMP = item.Clone(false);
                // The payment type is loaded from the context so the clone refers to a tracked
                // entity rather than the caller's instance.
                newFMP.TipoMedioPago = Context.TipoMedioPagoSet.Where(x => x.IDTipoMedioPago == newFMP.IDTipoMedioPago).First();

                newFMP.IDMoneda = item.IDMoneda;
                newFMP.ValorCotizacion = item.ValorCotizacion;


                // Each clone is registered with the context here but is attached to the invoice
                // only after the old payments are removed.
                Context.ApplyChanges(newFMP);

                addedMedios.Add(newFMP);

               
            }


            //3) Extornamos los movs del cajon de los FMP viejos
            var movsCajonViejos = factura.MovimientosCaja.Where(x => x.IDFacturaMedioPago.HasValue).ToList();
            // The set holds batch IDs already reversed. HashSet.Add returns false for a repeat. If
            // three movements share batch B, the first triggers the reversal of all three and the
            // other two skip the call.
            var batchesExtornados = new HashSet<string>();
            foreach (var mov in movsCajonViejos)
            {
                // A batch is reversed whole by its first member, so the other members are skipped.
                if (StringUtils.IsNullOrEmpty(mov.BatchID) || batchesExtornados.Add(mov.BatchID))
                {
                    // Passing true bypasses the manual/cash-difference restriction in
                    // ExtornarMovimientoCaja, because these movements were generated
                    // automatically.
                    this.ExtornarMovimientoCaja(Pos, mov.GetEntityID(), "Modificación de Cobranza",true);
                }
                // The link to the old payment is cleared before that payment is deleted below.
                mov.IDFacturaMedioPago = default(long?);
                mov.FacturaMedioPago = null;
            }

            //4) Eliminamos los anteriores
            foreach (var item in factura.MediosPago.ToList())
            {
                // The loop runs over a ToList copy because items are removed from MediosPago while
                // iterating. Each payment is unlinked from the invoice and its movements before it
                // is deleted.
                item.Factura = null;

                item.MovimientoCaja.Clear();

                factura.MediosPago.Remove(item);
                Context.DeleteObject(item);
            }

            //4) atachamos la factura al new, como saben que son nuevos se hace el insert
            foreach (var newMedioPago in addedMedios)
            {
                // New payments are added only after the old ones are gone. The movement generation
                // that follows then sees only the new set.
                factura.MediosPago.Add(newMedioPago);
            }


            //5) Generamos los Nuevos movimientos
            this.GenerateMovimientosDeCajaFactura(factura, Pos, factura.TipoDocumento, 0, 0);
            

        }

        /// <summary>
        /// Reverses a cash movement by setting Extornado and creating a mirror entry with the
        /// opposite amount. If the movement belongs to a batch, every movement of that batch is
        /// reversed together.
        /// </summary>
        internal void ExtornarMovimientoCaja(POS Pos, EntityID<MovimientoCaja> idMovimientoCaja, string newDescripcion = "Extorno", bool esModificacionCobranza = false)
        {
            if (idMovimientoCaja == null)
            {
                throw new ArgumentNullException("idMovimientoCaja");
            }

            MovimientoCaja mov = new GenericCommonMgr(this.Context, this.CallerUser, this.Empresa, this.Sucursal).GetEmptyObjectByID<MovimientoCaja>(idMovimientoCaja.ID, true, x => x.TipoMovimientoCaja);

            if (mov == null)
            {
                throw new EntityNotFoundException(typeof(MovimientoCaja), idMovimientoCaja.ID);
            }

            // Outside a collection change, only manual movements or cash-difference movements may
            // be reversed.
            if ((!esModificacionCobranza) && !mov.Manual && mov.TipoMovimientoCaja.Codigo != FacturacionCommonMgr.TipoMovimientoCaja_DIF_CAJA)
            {
                throw new BusinessException(ExceptionsMsgs.ExtornoMovimientoCaja_NotManualODifCaja, ExceptionType.WARNING);
            }

            if (mov.Extornado)
            {
                throw new BusinessException(ExceptionsMsgs.ExtornoMovimientoCaja_MovimientoYaExtornado, ExceptionType.WARNING);
            }

            // When the POS has an open cash register, the movement must belong to that opening.
            // When none is open, this check is skipped.
            Tuple<EntityID<ArqueoCaja>, DateTime> aperturaCajaActual = GetAperturaCajaActual(Pos);

            if (aperturaCajaActual != null && aperturaCajaActual.Item1.ID != mov.IDArqueoApertura)
            {
                throw new BusinessException(ExceptionsMsgs.ExtornoMovimientoCaja_MovimientoDeOtraCaja, ExceptionType.WARNING);
            }

            List<MovimientoCaja> movs = new List<MovimientoCaja>();
            // One GUID is shared by all reversals created in this call.
            Guid batch = Guid.NewGuid();

            if (StringUtils.IsNullOrEmpty(mov.BatchID))
            {
                movs.Add(mov);
            }
            else
            {
                // The query returns every member of the batch, including the movement passed in.
                movs.AddRange(Context.EmptyMovimientoCajaSet.Where(x => x.BatchID == mov.BatchID).ToList());
            }

            foreach (MovimientoCaja item in movs)
            {
                // Tracking starts before Extornado changes so the change is recorded when
                // ApplyChanges runs.
                item.StartTracking();
                item.Extornado = true;

                // The mirror copies the original's references and negates the amount, so 150
                // becomes -150. It is marked manual only when this is not a collection change.
                MovimientoCaja movExtorno = new MovimientoCaja()
                {
                    IDCaja = item.IDCaja,
                    IDDocumento = item.IDDocumento,
                    IDFacturaMedioPago = item.IDFacturaMedioPago,
                    Manual = !esModificacionCobranza,
                    IDMoneda = item.IDMoneda,
                    IDTipoMovimientoCaja = item.IDTipoMovimientoCaja,
                    Descripcion = newDescripcion + " " + item.Descripcion,
                    FechaHora = DateTime.Now,
                    IDTipoMedioPago = item.IDTipoMedioPago,
                    Monto = -item.Monto,
                    IDPlanPagos = item.IDPlanPagos,
                    IDTipoDocVale = item.IDTipoDocVale,
                    NroComprobante = item.NroComprobante
                };

                // A single reversal gets no batch ID. Several reversals share the new GUID so they
                // can later be handled as one group.
                if (movs.Count > 1)
                {
                    movExtorno.BatchID = batch.ToString();
                }

                // The original movement's exchange rate is passed on so the reversal is valued at
                // the same rate.
                this.CreateMovimientoCaja(movExtorno, Pos, false, false, item.Cotizacion);

                // Persists the Extornado flag on the original movement.
                this.Context.ApplyChanges(item);
            }

        }


        
    }
}
