/*
 * Reverses a receipt. It loads the receipt with its paid documents, due-date payments, document
 * type, on-account uses and payment methods, then writes a header snapshot to XML. It refuses to
 * go on if another receipt used the on-account amount, if the payments don't add up to the total,
 * or if the POS is missing. Otherwise it returns loyalty points and puts cheques back. It adds the
 * paid amounts back to every paid invoice, purchase invoice or receipt and deletes the payment
 * rows. It marks the cash movements and adds reversing ones, then marks the receipt deleted. Every
 * change goes through Context and nothing here saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using System.Data;

using System.IO;
using System.Data.Entity;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// Eliminar el recibo y luego poner en 0 los cheques asociados a este recibo, o eliminar Cheques si corresponde
        /// </summary>                                                         
        internal void DeleteRecibo(EntityID<Recibo> idRecibo, EntityID<POS> posID)
        {

            // A null id is rejected before any query runs.
            if (idRecibo == null)
                throw new ArgumentNullException("idRecibo");

            //Obtengo el recibo
            var recibo = Context.EmptyReciboSet
                .Include(x => x.DocumentosPagos)
                .Include(x => x.VencimientosPagos.ElementAt(0).Vencimiento)
                .Include(x => x.VencimientosPagos.ElementAt(0).VencimientoCompra)
                .Include(x => x.TipoDocumento)
                .Include(x => x.PagoEnRecibos)
                .Include(x => x.MediosPago)
                .FirstOrDefault(x => x.IDDocumento == idRecibo.ID);
            // An unknown id throws rather than returning quietly.
            if (recibo == null)
                throw new EntityNotFoundException(typeof(Recibo), idRecibo.ID);
            // True only for purchase receipts. It chooses whether the due-date payments are read
            // through VencimientoCompra, for purchase invoices, or through Vencimiento, for sales
            // invoices.
            bool add = recibo.TipoDocumento.Tipo == TipoDoc.RECIBO_COMPRA;


            // The header snapshot uses zero when the receipt has no client or currency.
            ReciboXML xml = new ReciboXML()
            {
                IDCliente = recibo.IDCliente ?? 0,
                IDMoneda = recibo.IDMoneda ?? 0,
                SerieInterna = recibo.SerieInterna,
                NumeroInterno = recibo.NumeroInterno,
                MontoTotal = recibo.MontoTotal
            };

            // The snapshot is serialized once, and its text is stored in Dato6 of every cash
            // movement that is marked or created below.
            XmlSerializer serializador = new XmlSerializer(typeof(ReciboXML));//necesita un sin argumentos!;
            StringWriter writer = new StringWriter();

            serializador.Serialize(writer, xml);






            // One id list holds both the paid documents and the invoices behind the due-date
            // payments, so each of the three queries below can use a single Contains. Distinct is
            // applied only to the added invoice ids.
            var idsDocumentosPagos = recibo.DocumentosPagos.Select(x => x.IDDocumentoPago).ToList();
            if (add)
            {
                idsDocumentosPagos.AddRange(recibo.VencimientosPagos.Select(x => x.VencimientoCompra.IDFacturaCompra).Distinct().ToList());
            }
            else
            {
                idsDocumentosPagos.AddRange(recibo.VencimientosPagos.Select(x => x.Vencimiento.IDFactura).Distinct().ToList());
            }


            //busco la existencia de los documentos de pago en la base local en vez de las sucursales
            var facturasPago = Context.EmptyFacturaSet.Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();

            // Purchase invoices paid by this receipt; their pending amount is raised again below.
            var facturasCompraPago = Context.EmptyFacturaCompraSet.Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();

            // Receipts paid by this one; their unassigned amount is raised again below.
            var recibosPago = Context.EmptyReciboSet.Where(x => idsDocumentosPagos.Contains(x.IDDocumento)).ToList();



            // Tracking starts before any related rows are changed or deleted below.
            recibo.StartTracking();

            // Tengo que aumentar todos los importes pendientes de todos los documentos
            var POSPago = Context.EmptyPOSSet.Where(x => x.IDPOS == posID.ID).FirstOrDefault();
            // The POS is needed because the reversing cash movements are created against it.
            if (POSPago == null)
                throw new EntityNotFoundException(typeof(POS), posID.ID);

            // If another receipt used this receipt's on-account amount, deleting it would leave
            // that use without a source.
            if (recibo.PagoEnRecibos.Any())
                throw new BusinessException(String.Format("No se puede eliminar el Recibo {0}, el importe A Cuenta fue utilizado", recibo.SerieYNroInterno));

            decimal montoDocPagosOrigen = recibo.DocumentosPagos.SumIfAny(x => x.MontoPago * x.ValorCotizacion);
            decimal montoVencPagosOrigen = recibo.VencimientosPagos.SumIfAny(x => x.MontoPago * x.ValorCotizacion);

            // Every paid part must be loaded. For example, documents 600, due dates 300 and
            // unassigned 100 against a total of 1000.1 differ by 0.1 and pass. A total of 1000.5
            // differs by 0.5, which is over the 0.2 tolerance, and throws.
            if (Math.Abs(montoDocPagosOrigen + montoVencPagosOrigen + recibo.MontoPendienteAsignar - recibo.MontoTotal) > new decimal(0.2))
                throw new BusinessException(String.Format("No se dispone de todos los documentos asociados para eliminar el Recibo {0}, realice esta operación desde mileLio Manager", recibo.SerieYNroInterno));
            {
                // Each loyalty payment method gives back the points it took.
                foreach (var medioPago in recibo.MediosPago)
                {
                    // The card is looked up by the receipt's client, not by the payment method's
                    // own card field.
                    if (medioPago.TarjetaFidIDFidelizacionCliente != null)
                    {
                        //devuelvo los puntos consumidos a la tarjeta de fidelizacion del cliente
                        FidelizacionCliente tarjetaFid = Context.EmptyFidelizacionClienteSet.Include(x => x.TarjetaFidelizacion).Where(x => x.IDClienteRetail == recibo.IDCliente).FirstOrDefault();
                        // Points returned are this payment method's amount divided by the card's
                        // conversion rate, as SaveRecibo took them off, e.g. 500 at a rate of 10
                        // gives back 50 points.
                        tarjetaFid.Puntos += medioPago.Monto / tarjetaFid.TarjetaFidelizacion.TasaConversionPuntosML;
                        Context.ApplyChanges(tarjetaFid);
                    }
                }
            }

            //restablecer los cheques emitidos y eliminar o desbloquear los cheques recibidos
            foreach (var item in recibo.MediosPago.Where(x => x.IDChequeBanco.HasValue).ToList())
            {
                //no se debe buscar en el recibo el valor sino en la tabla
                // The cheque state is looked up in the table by number and bank; a match means it
                // was issued by us and is put back to pending delivery. Issued cheques have numeric
                // numbers, so one is looked for only when the number parses.
                var chequeEmitido = long.TryParse(item.ChequeNumero, out long numeroCheque)
                    ? Context.ChequeEmitidoSet.Where(x => x.Numero == numeroCheque && x.IDBanco == item.IDChequeBanco).FirstOrDefault() : null;

                // A matching issued cheque goes back to CARTERA and is not deleted.
                if (chequeEmitido != null)
                {
                    chequeEmitido.Estado = EstadoChequeEmitido.CARTERA;
                    Context.ApplyChanges(chequeEmitido);
                }
                else
                {
                    // If no issued cheque matches, received cheques are matched by number text and
                    // bank, and there may be several.
                    var chequesRecibidos = Context.ChequesRecibidosSet.Where(x => x.ChequeNumero == item.ChequeNumero && x.ChequeIDBanco == item.IDChequeBanco).ToList();
                    if (chequesRecibidos != null)
                    {

                        foreach (var chequeRecibido in chequesRecibidos)
                        {
                            //si el cheque viene de recibo de compra, simplemente lo rebloqueo
                            if (chequeRecibido.Dato4 != null && (chequeRecibido.Dato4.Equals("RECIBO_COMPRA")))
                            {
                                chequeRecibido.Dato4 = null;
                                chequeRecibido.FechaDeposito = null;
                                Context.ApplyChanges(chequeRecibido);
                            }
                            else
                            {
                                Context.DeleteObject(chequeRecibido);
                            }

                        }

                    }
                }
            }

            //tengo que eliminar los documentos pagos del recibo
            foreach (var docPago in recibo.DocumentosPagos.ToList())
            {
                // Each paid document row is tracked before it is changed and deleted.
                docPago.StartTracking();

                // Tengo que aumentar el ImportePendiente de la Factura/Recibo/Compra pagada

                Factura factura = facturasPago.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();

                FacturaCompra facturaCompra = facturasCompraPago.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();

                // The paid document is checked as a sales invoice and as a purchase invoice. If it
                // is neither, it must be a loaded receipt, or the deletion stops.
                if (factura == null && facturaCompra == null)
                {
                    Recibo recibosPagos = recibosPago.Where(x => x.IDDocumento == docPago.IDDocumentoPago).FirstOrDefault();
                    if (recibosPagos == null)
                        throw new EntityNotFoundException(typeof(Recibo), docPago.IDDocumentoPago);
                    recibosPagos.StartTracking();
                    // Math.Abs makes the restored amount positive whatever the signs, e.g. payment
                    // -80 with discount -20 restores 100.
                    recibosPagos.MontoPendienteAsignar += Math.Abs(docPago.MontoPago + docPago.ImporteDescuento);//aumento
                    Context.ApplyChanges(recibosPagos);
                }
                else if (facturaCompra != null)
                {
                    facturaCompra.StartTracking();
                    // The purchase invoice gets back the payment plus the discount it took.
                    facturaCompra.ImportePendiente += Math.Abs(docPago.MontoPago + docPago.ImporteDescuento);//aumento
                    Context.ApplyChanges(facturaCompra);
                }
                else
                {
                    if (factura == null)
                    {
                        throw new ErrorDeProgramacionException("Factura, FacturaCompra y Recibo no pueden ser null");
                    }
                    factura.StartTracking();
                    // The sales invoice gets back the payment plus the discount it took.
                    factura.ImportePendiente += Math.Abs(docPago.MontoPago + docPago.ImporteDescuento);//aumento
                    Context.ApplyChanges(factura);
                }


                docPago.DocumentoPago = null;
                docPago.Recibo = null;
                // The paid document and receipt links are cleared first, then the row is marked
                // deleted.
                Context.DeleteObject(docPago);
            }
            //tengo que eliminar los Vencimiento Pagos del recibo
            foreach (var vencPago in recibo.VencimientosPagos.ToList())
            {
                // Each due-date payment row is tracked before it is changed and deleted.
                vencPago.StartTracking();
                // Tengo que aumentar el ImportePendiente de la Vencimiento/VencimientoCompra pagada

                FacturaCompra facturaCom = facturasCompraPago.Where(x => x.IDDocumento == vencPago.VencimientoCompra.IDFacturaCompra).FirstOrDefault();
                Factura facturaVen = facturasPago.Where(x => x.IDDocumento == vencPago.Vencimiento.IDFactura).FirstOrDefault();

                // If neither invoice was found locally, the invoice belongs to another branch and
                // the deletion stops.
                if (facturaVen == null && facturaCom == null)
                {
                    throw new BusinessException(String.Format("No es posible eliminar un recibo que afecta facturas de otras sucursales conectado a la base local. Factura no encontrada Ref: {0}", vencPago.Vencimiento.IDFactura));
                }
                else if (facturaCom != null)
                {
                    facturaCom.StartTracking();
                    // The invoice's pending amount goes up by the same sum that the instalment's
                    // paid amount goes down. For example, pending 0 with instalment paid 250
                    // becomes pending 250 with paid 0. The settled date is cleared so the
                    // instalment is open again.
                    facturaCom.ImportePendiente += Math.Abs(vencPago.MontoPago + vencPago.ImporteDescuento);//aumento
                    vencPago.VencimientoCompra.MontoPago -= Math.Abs(vencPago.MontoPago + vencPago.ImporteDescuento);
                    vencPago.VencimientoCompra.FechaSaldado = null;
                    Context.ApplyChanges(facturaCom);
                    // The instalment link is cleared only after its amounts were changed through
                    // it.
                    vencPago.VencimientoCompra = null;
                }
                else if (facturaVen != null)
                {
                    facturaVen.StartTracking();
                    facturaVen.ImportePendiente += Math.Abs(vencPago.MontoPago + vencPago.ImporteDescuento);//aumento
                    // The sales instalment is reopened in the same way as the purchase one.
                    vencPago.Vencimiento.MontoPago -= Math.Abs(vencPago.MontoPago + vencPago.ImporteDescuento);
                    vencPago.Vencimiento.FechaSaldado = null;
                    Context.ApplyChanges(facturaVen);
                    vencPago.Vencimiento = null;
                }
                vencPago.Recibo = null;
                // The receipt link is cleared, then the due-date payment row is marked deleted.
                Context.DeleteObject(vencPago);
            }

            //tengo que eliminar los Movimientos de Caja correspondientes
            var movsCaja = Context.EmptyMovimientoCajaSet.Where(x => x.IDDocumento == recibo.ID).ToList();
            foreach (var movimientoCaja in movsCaja)
            {
                // The original movement is kept and tagged with the receipt's series and number.
                // It is unlinked from its payment method and given the XML snapshot.
                movimientoCaja.Descripcion += MileLio.Commons.Utils.StringUtils.FormatString("(*{0})", recibo.SerieYNroInterno);
                movimientoCaja.IDFacturaMedioPago = null;
                movimientoCaja.Dato6 = writer.ToString();
                // The reversing movement copies the original's fields with the amount negated,
                // e.g. 500 becomes -500. It takes the current time and an "(Extorno)" prefix added
                // to the description, which already carries the tag.
                MovimientoCaja movimiento =
                     new MovimientoCaja()
                     {
                         IDTipoMovimientoCaja = movimientoCaja.IDTipoMovimientoCaja,
                         IDCaja = movimientoCaja.IDCaja,
                         IDMoneda = movimientoCaja.IDMoneda,
                         IDTipoMedioPago = movimientoCaja.IDTipoMedioPago,
                         IDPlanPagos = movimientoCaja.IDPlanPagos,
                         Monto = -movimientoCaja.Monto,
                         Descripcion = "(Extorno) " + movimientoCaja.Descripcion,
                         FechaHora = DateTime.Now,
                         IDTipoDocVale = movimientoCaja.IDTipoDocVale,
                         NroComprobante = movimientoCaja.NroComprobante,
                         Dato6 = writer.ToString()
                     };
                CreateMovimientoCaja(movimiento, POSPago, false);
            }

            // The receipt is marked deleted last, after every dependent row has been changed or
            // marked deleted.
            Context.DeleteObject(recibo);
        }




    }
}
