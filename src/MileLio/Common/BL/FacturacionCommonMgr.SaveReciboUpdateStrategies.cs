/*
 * Two nested strategies, one for sales invoices and one for purchase invoices, apply a receipt's
 * payments to what is still owed. Each runs one query for the invoices, with their instalments,
 * and one for the receipts whose IDs are in idsDocumentosPagos. It then walks
 * recibo.DocumentosPagos and recibo.VencimientosPagos, matching each payment to a loaded entity in
 * memory. Each payment plus its discount is checked against the pending amount before being
 * subtracted, and changes are marked with context.ApplyChanges but never saved here. If one entry
 * throws, entries handled before it keep their in-memory changes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System;
using System.Data.Entity;


using MileLio.Entities;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// Strategy for sales receipts, which settle sales invoices, their instalments or other
        /// receipts.
        /// </summary>
        private class SaveReciboVentaUpdateStrategy : SaveReciboUpdateStrategy
        {
            /// <summary>
            /// idsDocumentosPagos must hold every invoice and receipt ID the payments reference,
            /// because lookups below search only the two preloaded lists.
            /// </summary>
            public override void UpdateDocumentosYVencimientos(MileLioEntities context, Recibo recibo, List<long> idsDocumentosPagos)
            {
                // Vencimientos is included so that the instalment lookup in the second loop can
                // work on the loaded invoice.
                var itemsDocumentos = context.EmptyFacturaSet.Include(x => x.Vencimientos).Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();

                // Receipts are loaded with the same ID list so a payment can target an earlier
                // receipt's amount that is still unassigned.
                var itemsRecibos = context.EmptyReciboSet.Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();

                //Actualizo los Documentos pagados con recibo.
                foreach (ReciboDocumentoPago docPago in recibo.DocumentosPagos)
                {
                    // Tracking starts before FechaCreacion is set, so the date change is recorded
                    // on the payment line.
                    docPago.StartTracking();

                    docPago.FechaCreacion = DateTime.Now;

                    // The invoice is tried first, and the branch below falls back to a receipt
                    // only when no invoice has this ID.
                    var documento = itemsDocumentos.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();

                    if (documento != null)
                    {
                        //Se acuerda otorgar un descuestro total en el momento de cancelar el documento.
                        decimal ImportePagoMasDescuento = docPago.MontoPago + docPago.ImporteDescuento;

                        // Magnitudes are compared, so credit notes with negative balances follow
                        // the same rule: paying 120 against a balance of -100 throws.
                        if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(documento.ImportePendiente.Value))
                        {
                            throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, documento.SerieYNroInterno,
                                ImportePagoMasDescuento, documento.ImportePendiente), ExceptionType.ERROR);
                        }

                        // The absolute value is applied with the sign of the balance, so a negative
                        // balance moves toward zero as well.
                        documento.ImportePendiente -= Math.Sign(documento.ImportePendiente.Value) * Math.Abs(ImportePagoMasDescuento);
                        // Sign example: pending -100, payment -30 and discount -10 give 40, and
                        // -100 - (-1 * 40) leaves -60; a pending 100 with the same amounts gives
                        // 60.
                        context.ApplyChanges(documento);
                    }
                    else
                    {
                        // The ID matched no invoice, so it must be a receipt, otherwise
                        // EntityNotFoundException is thrown.
                        var reciboCancelado = itemsRecibos.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();

                        if (reciboCancelado == null)
                        {
                            throw new EntityNotFoundException(typeof(Recibo), docPago.IDDocumentoPago);
                        }

                        decimal ImportePagoMasDescuento = docPago.MontoPago + docPago.ImporteDescuento;

                        if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(reciboCancelado.MontoPendienteAsignar))
                        {
                            throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, reciboCancelado.SerieYNroInterno,
                                ImportePagoMasDescuento, reciboCancelado.MontoPendienteAsignar), ExceptionType.ERROR);
                        }

                        // Unlike the invoice case, the magnitude is always subtracted, so a
                        // positive unassigned amount of 50 with a payment of -20 drops to 30.
                        reciboCancelado.MontoPendienteAsignar -= Math.Abs(ImportePagoMasDescuento);
                        context.ApplyChanges(reciboCancelado);
                    }
                }

                //Actualizo los vencimientos cancelados con recibo.
                foreach (ReciboVencimientoPago vencPago in recibo.VencimientosPagos)
                {
                    // Instalment payments get the receipt's branch and a creation time, and both
                    // are tracked.
                    vencPago.StartTracking();

                    vencPago.IDSucursalEmision = recibo.IDSucursal;
                    vencPago.FechaCreacion = DateTime.Now;

                    // First() throws InvalidOperationException if the invoice named by
                    // IDFacturaTEMP was not loaded, so that ID must also be in idsDocumentosPagos.
                    var documento = itemsDocumentos.Where(x => x.IDDocumento == vencPago.IDFacturaTEMP).First();

                    decimal ImportePagoMasDescuento = vencPago.MontoPago + vencPago.ImporteDescuento;

                    if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(documento.ImportePendiente.Value))
                    {
                        throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, documento.SerieYNroInterno,
                            ImportePagoMasDescuento, documento.ImportePendiente), ExceptionType.ERROR);
                    }


                    // The invoice balance is reduced before the instalment check, so if the
                    // instalment check below fails, the invoice's in-memory balance has already
                    // changed.
                    documento.ImportePendiente -= Math.Sign(documento.ImportePendiente.Value) * Math.Abs(ImportePagoMasDescuento);
                    context.ApplyChanges(documento);


                    // The instalment must belong to the invoice just found, because only that
                    // invoice's loaded Vencimientos are searched.
                    var vencimiento = documento.Vencimientos.Where(x=>x.ID==vencPago.IDVencimiento).First();

                    if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(vencimiento.ImportePendiente))
                    {
                        throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, documento.SerieYNroInterno + " " + vencimiento,
                            ImportePagoMasDescuento, vencimiento.ImportePendiente), ExceptionType.ERROR);
                    }

                    // MontoPago always grows by the magnitude, so a negative payment of -25 adds
                    // 25.
                    vencimiento.MontoPago += Math.Abs(ImportePagoMasDescuento);
                    // This is checked after MontoPago rises, so FechaSaldado is stamped only when
                    // the pending amount reads zero after this payment.
                    if (vencimiento.ImportePendiente == decimal.Zero)
                    {
                        vencimiento.FechaSaldado = DateTime.Today;
                    }
                    context.ApplyChanges(vencimiento);
                }
            }
        }

        /// <summary>
        /// Strategy for purchase receipts. It mirrors the sales one but uses purchase invoices and
        /// IDVencimientoCompra, and does not start tracking or set FechaCreacion.
        /// </summary>
        private class SaveReciboCompraUpdateStrategy : SaveReciboUpdateStrategy
        {
            public override void UpdateDocumentosYVencimientos(MileLioEntities context, Recibo recibo, List<long> idsDocumentosPagos)
            {
                // TipoDocumento is included because the instalment loop reads EsContado to seed a
                // missing balance.
                var itemsDocumentos = context.EmptyFacturaCompraSet.Include(x => x.Vencimientos).Include(x=>x.TipoDocumento)
                    .Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();

                var itemsRecibos = context.EmptyReciboSet.Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();

                //Actualizo los Documentos pagados con recibo.
                foreach (ReciboDocumentoPago docPago in recibo.DocumentosPagos)
                {
                    // An invoice ID takes priority here too, and a receipt ID is used only when no
                    // invoice matches.
                    var documento = itemsDocumentos.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();

                    if (documento != null)
                    {
                        decimal ImportePagoMasDescuento = docPago.MontoPago + docPago.ImporteDescuento;

                        if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(documento.ImportePendiente.Value))
                        {
                            throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, documento.SerieYNroInterno,
                                ImportePagoMasDescuento, documento.ImportePendiente), ExceptionType.ERROR);
                        }

                        // The magnitude is applied against the balance's sign, so both positive
                        // and negative balances move toward zero.
                        documento.ImportePendiente -= Math.Sign(documento.ImportePendiente.Value) * Math.Abs(ImportePagoMasDescuento);
                        context.ApplyChanges(documento);
                    }
                    else
                    {
                        var reciboCancelado = itemsRecibos.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();

                        if (reciboCancelado == null)
                        {
                            throw new EntityNotFoundException(typeof(Recibo), docPago.IDDocumentoPago);
                        }

                        decimal ImportePagoMasDescuento = docPago.MontoPago + docPago.ImporteDescuento;

                        if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(reciboCancelado.MontoPendienteAsignar))
                        {
                            throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, reciboCancelado.SerieYNroInterno,
                                ImportePagoMasDescuento, reciboCancelado.MontoPendienteAsignar), ExceptionType.ERROR);
                        }

                        reciboCancelado.MontoPendienteAsignar -= Math.Abs(ImportePagoMasDescuento);
                        context.ApplyChanges(reciboCancelado);
                    }
                }

                //Actualizo los vencimientos cancelados con recibo.
                foreach (ReciboVencimientoPago vencPago in recibo.VencimientosPagos)
                {

                    // Only the branch is copied onto the instalment payment, and no creation time
                    // is set.
                    vencPago.IDSucursalEmision = recibo.IDSucursal;

                    var documento = itemsDocumentos.Where(x => x.IDDocumento == vencPago.IDFacturaTEMP).First();

                    // A purchase invoice whose balance was never set, and that is not a cash type,
                    // starts from its VAT-inclusive total, so total 500 with payment 200 leaves
                    // 300.
                    if (documento.ImportePendiente == null && !documento.TipoDocumento.EsContado)
                    {
                        documento.ImportePendiente = documento.TotalFinalIVAIncl;
                    }

                    decimal ImportePagoMasDescuento = vencPago.MontoPago + vencPago.ImporteDescuento;

                    if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(documento.ImportePendiente.Value))
                    {
                        throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, documento.SerieYNroInterno,
                            ImportePagoMasDescuento, documento.ImportePendiente), ExceptionType.ERROR);
                    }

                    documento.ImportePendiente -= Math.Sign(documento.ImportePendiente.Value) * Math.Abs(ImportePagoMasDescuento);
                    context.ApplyChanges(documento);


                    // IDVencimientoCompra selects the purchase instalment, and First() throws if
                    // the instalment is not in this invoice's collection.
                    var vencimiento = documento.Vencimientos.Where(x => x.ID == vencPago.IDVencimientoCompra).First();

                    if (Math.Abs(ImportePagoMasDescuento) > Math.Abs(vencimiento.ImportePendiente))
                    {
                        throw new BusinessException(StringUtils.FormatString(MileLio.Commons.Properties.Messages.Recibos_ImporteMayorAlPendiente, documento.SerieYNroInterno + " " + vencimiento,
                            ImportePagoMasDescuento, vencimiento.ImportePendiente), ExceptionType.ERROR);
                    }

                    vencimiento.MontoPago += Math.Abs(ImportePagoMasDescuento);
                    if (vencimiento.ImportePendiente == decimal.Zero)
                    {
                        vencimiento.FechaSaldado = DateTime.Today;
                    }
                    // The instalment is applied even when it is not yet fully paid, so partial
                    // payments are recorded too.
                    context.ApplyChanges(vencimiento);
                }
            }

        }
    }
}
