/*
 * Deletes a purchase invoice by reversing what it did, and creates and updates vouchers (Vale).
 * EliminarFacturaCompra loads the invoice with its related data and refuses the deletion when
 * receipts were paid against its due dates or when its cash session does not match. Otherwise it
 * posts offsetting cash and stock movements, releases cheques and partial delivery orders, and
 * deletes the invoice's lines, payment methods and due dates before the invoice itself. CrearVale
 * builds one voucher with a defaulted expiry and net amount, and CrearValesPorCSV resolves each
 * row's customer and calls it. No method here calls a save; every change is only registered on the
 * shared Context.
 */
using System;
using System.Linq;
using System.Web;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Data.Entity;

using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {

        #region CRUD Compra

        /// <summary>
        /// When borrarFacturaOtraCaja is false, an invoice with payment methods may only be deleted
        /// from the cash session it was registered in.
        /// </summary>
        internal void EliminarFacturaCompra(EntityID<FacturaCompra> factura, bool borrarFacturaOtraCaja = true)
        {
            // Eager-loads every related set that is checked or deleted below. SingleOrDefault
            // throws if two invoices share the ID.
            var facturaRemove = Context.EmptyFacturaCompraSet.Include(x => x.Formularios).Include(x => x.Lineas).Include(x => x.MediosPago).Include(x => x.Termino_Pago).Include(x => x.Vencimientos).Include(x => x.Orden).Include(x => x.POS).Include(x => x.Sucursal.Empresa).Where(x => x.IDDocumento == factura.ID).SingleOrDefault();
            if (facturaRemove == null) throw new EntityNotFoundException(typeof(FacturaCompra), factura.ID);
            // A pending amount different from the final total means something was paid. For
            // example, a total of 1000 with 400 pending means 600 was paid. This only blocks the
            // deletion when the invoice has due dates.
            if (facturaRemove.ImportePendiente != facturaRemove.TotalFinalIvaIncl && facturaRemove.Vencimientos.Any())
            {
                Context.LoadCollectionPropertiesIfNull(facturaRemove.Vencimientos, x => x.RECIBO_VENCIMIENTO_PAGO);
                // Takes the receipt of the first due date that has payments. If none is found this
                // yields 0, the receipt lookup returns null, and the message shows "**" instead of
                // a receipt number.
                long idPrimerReciboAsociado = facturaRemove.Vencimientos.Where(x => x.RECIBO_VENCIMIENTO_PAGO.Any()).Select(x => x.RECIBO_VENCIMIENTO_PAGO.First().IDRecibo).FirstOrDefault();
                Recibo recibo = Context.EmptyReciboSet.Where(x => x.IDDocumento == idPrimerReciboAsociado).FirstOrDefault();
                throw new BusinessException(StringUtils.FormatString(Commons.Properties.Messages.RollbackFactura_BorrarFacturaPaga, recibo == null ? "**" : recibo.SerieYNroInterno), ExceptionType.WARNING);
            }

            POS POSFactura = facturaRemove.POS;
            // The check below only runs for invoices with payment methods. With the default
            // borrarFacturaOtraCaja of true, only the lack of an open session blocks the deletion.
            var aperturaCajaActual = GetAperturaCajaActual(POSFactura);
            if (facturaRemove.MediosPago.Any())
            {
                if (aperturaCajaActual == null || (aperturaCajaActual.Item1.ID != facturaRemove.IDArqueoApertura && !borrarFacturaOtraCaja))
                {
                    throw new BusinessException(Commons.Properties.Messages.RollbackFactura_BorrarFacturaDeOtraCaja, ExceptionType.WARNING);
                }
            }

            // Each existing cash movement of the invoice is kept, annotated and unlinked from its
            // payment method, because those payment method rows are deleted further down. A mirror
            // movement with the negated amount is then created, so 250 is followed by -250 and the
            // cash balance nets to zero.
            Context.EmptyMovimientoCajaSet.Where(x => x.IDDocumento == factura.ID).ToList()
                .ForEach(movCaja =>
                {
                    movCaja.Descripcion += StringUtils.FormatString("(* Compra {0})", facturaRemove.SerieYNroInterno);
                    movCaja.IDFacturaMedioPago = null;
                    var nuevoMovimiento = new MovimientoCaja()
                    {
                        IDTipoMovimientoCaja = movCaja.IDTipoMovimientoCaja,
                        IDCaja = movCaja.IDCaja,
                        IDMoneda = movCaja.IDMoneda,
                        IDTipoMedioPago = movCaja.IDTipoMedioPago,
                        IDDocumento = movCaja.IDDocumento,
                        IDFacturaMedioPago = null,
                        IDPlanPagos = movCaja.IDPlanPagos,
                        Monto = -movCaja.Monto,
                        Descripcion = "(Extorno Compra) " + movCaja.Descripcion,
                        FechaHora = DateTime.Now,
                        IDTipoDocVale = movCaja.IDTipoDocVale,
                        NroComprobante = movCaja.NroComprobante
                    };
                    this.CreateMovimientoCaja(nuevoMovimiento, POSFactura);
                }
                );

            var coleccion = Context.EmptyMovimientoStockSet.Where(x => x.IDDocumento == factura.ID);
            // The originals stay, annotated with the invoice number and with their Documento
            // navigation cleared. Only IDDocumento is copied to the reversals.
            List<MovimientoStock> movimientosEliminados = coleccion.ToList();
            movimientosEliminados.ForEach(x =>
            {
                x.Observaciones += StringUtils.FormatString(" (* Compra {0})", facturaRemove.SerieYNroInterno);
                x.Documento = null;
            });

            // The reversals are created through StockCommonMgr for the invoice's company and
            // branch, with negated quantities. For example, 10 units received becomes a -10
            // movement.
            new StockCommonMgr(Context, CallerUser, facturaRemove.Sucursal.Empresa, facturaRemove.Sucursal)
                .CreateMovimientosStock(movimientosEliminados.Select(movStock =>
                    new MovimientoStock()
                    {
                        Cantidad = -movStock.Cantidad,
                        IDTipoMovimiento = movStock.IDTipoMovimiento,
                        IDSKUEmpresa = movStock.IDSKUEmpresa,
                        IDDocumento = movStock.IDDocumento,
                        IDUsrResponsable = movStock.IDUsrResponsable,
                        IDUbicacion = movStock.IDUbicacion,
                        Fecha = DateTime.Now,
                        Observaciones = "(Extorno Compra) " + movStock.Observaciones,
                        IDSucursal = movStock.IDSucursal,
                    }
                ).ToList());

            // The link to the order is cleared before the invoice is deleted.
            facturaRemove.Orden = null;


            // Only payment methods with a bank are treated as cheques. A received cheque that
            // matches the number and bank goes back to undeposited and is unlinked from the
            // invoice.
            foreach (var medioPago in facturaRemove.MediosPago.Where(x => x.ChequeIDBanco.HasValue).ToList())
            {
                var cheque1 = Context.ChequesRecibidosSet.Where(x => x.ChequeNumero == medioPago.ChequeNumero && x.ChequeIDBanco == medioPago.ChequeIDBanco).FirstOrDefault();
                if (cheque1 != null)
                {
                    cheque1.FechaDeposito = null;
                    cheque1.IDFacturaCompra = null;
                    Context.ApplyChanges(cheque1);
                }
                // Issued cheques have numeric numbers, so one is looked for only when the number
                // parses.
                var cheque2 = long.TryParse(medioPago.ChequeNumero, out long numeroCheque)
                    ? Context.ChequeEmitidoSet.Where(x => x.Numero == numeroCheque && x.IDBanco == medioPago.ChequeIDBanco).FirstOrDefault() : null;
                if (cheque2 != null)
                {
                    // An issued cheque that matches goes back to the CARTERA state.
                    cheque2.Estado = EstadoChequeEmitido.CARTERA;
                    Context.ApplyChanges(cheque2);
                }
            }

            // Each collection is copied with ToList so that deleting its items does not change the
            // collection while it is being enumerated.
            foreach (var linea in facturaRemove.Lineas.ToList())
            {
                Context.DeleteObject(linea);
            }
            foreach (var medioPago in facturaRemove.MediosPago.ToList())
            {
                Context.DeleteObject(medioPago);
            }
            foreach (var vencimiento in facturaRemove.Vencimientos.ToList())
            {
                Context.DeleteObject(vencimiento);
            }
            // Partial delivery orders that point to this invoice are unlinked, not deleted.
            foreach (var op in Context.EmptyOrdenEntregaParcialSet.Where(x => x.IDFacturaCompraTerceros == facturaRemove.IDDocumento).ToList())
            {
                op.IDFacturaCompraTerceros = null;
                Context.ApplyChanges(op);
            }
            // The invoice is deleted last, after all of its dependent rows.
            Context.DeleteObject(facturaRemove);
        }
        #endregion

        #region CRUD Vale

        /// <summary>
        /// Currency and document type are required, but the customer is optional. The company
        /// lookup and the branch lookup by code both use Single, so each throws when no row or more
        /// than one row matches.
        /// </summary>
        internal void CrearVale(EntityID<Cliente> idCliente, EntityID<Moneda> idMoneda, decimal montoIVAInc, EntityID<TipoDocumento> idTipoDoc
            , string comentarios, string sucursalCodigo, string dato4, DateTime? vencimiento, long idEmpresa, string codigoGiftCard)
        {
            if (idMoneda == null) throw new ArgumentNullException("idMoneda");
            if (idTipoDoc == null) throw new ArgumentNullException("idTipoDoc");



            Vale valeNuevo = new Vale();
            if (idCliente != null)
                valeNuevo.IDCliente = idCliente.ID;

            valeNuevo.Empresa = Context.EmpresaSet.Single(x => x.IDEmpresa == idEmpresa);
            valeNuevo.IDSucursal = Context._EmptySucursalSet.Single(x => x.Codigo == sucursalCodigo).IDSucursal;
            valeNuevo.IDMoneda = idMoneda.ID;
            valeNuevo.MontoIVAInc = montoIVAInc;
            valeNuevo.IDTipoDocumento = idTipoDoc.ID;
            valeNuevo.FechaDocumento = DateTime.Today;
            valeNuevo.CodigoGiftCard = codigoGiftCard;
            valeNuevo.Comentarios = comentarios;
            valeNuevo.Dato4 = dato4;

            // An explicit expiry wins. Otherwise the document type's DiasVencimiento is used when
            // it is positive, and 30 days when it is not. For example, 0 days gives today plus 30,
            // and 15 days gives today plus 15.
            if (vencimiento != null)
                valeNuevo.Vencimiento = vencimiento;
            else
            {
                int cantidadDias = Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == idTipoDoc.ID).Select(x => x.DiasVencimiento).First();
                if (cantidadDias > 0)
                    valeNuevo.Vencimiento = DateTime.Today.AddDays(cantidadDias);
                else
                    valeNuevo.Vencimiento = DateTime.Today.AddDays(30);
            }


            // For taxed document types, the net amount is taken out of the gross. With a gross of
            // 122 and a rate of 22, the net is 122 / 1.22 = 100. The tax comes from the manager's
            // Empresa, not from the idEmpresa argument.
            if (Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == idTipoDoc.ID).Select(x => x.CalculaImpuestos).First())
            {
                valeNuevo.IDImpuestoIVA = Empresa.IDImpuestoIVA;
                valeNuevo.ImpuestoIVA = Context.EmptyImpuestoSet.Single(x => x.IDImpuesto == Empresa.IDImpuestoIVA);
                valeNuevo.MontoSinIVA = montoIVAInc / (decimal.One + (decimal)valeNuevo.ImpuestoIVA.Tasa / 100M);
            }
            else
            {
                // Untaxed types keep the net equal to the gross amount.
                valeNuevo.MontoSinIVA = montoIVAInc;
            }

            Context.ApplyChanges(valeNuevo);

        }

        internal void CrearValesPorCSV(List<ValeSelectionData> data, EntityID<Moneda> moneda, EntityID<TipoDocumento> tipoDocumento)
        {
            // Documents are deduplicated so each customer is queried once. Retail customers are
            // matched by DocumentoIdentidad and wholesale customers by NumeroRegistroImpositivo.
            // ToDictionary throws if two matching customers share a key.
            var clientesDocs = data.Select(x => x.ClienteDocumento).Distinct().ToList();

            var clientes = Context.EmptyClienteRetailSet.Where(c => clientesDocs.Contains(c.DocumentoIdentidad)).ToDictionary(x => x.DocumentoIdentidad);
            var clientesMay = Context.EmptyClienteMayoristaSet.Where(c => clientesDocs.Contains(c.NumeroRegistroImpositivo)).ToDictionary(x => x.NumeroRegistroImpositivo);

            foreach (var row in data)
            {
                ClienteRetail tmpClienteRetail = null;
                ClienteMayorista tmpClienteMayorista = null;
                // A retail match takes precedence, so wholesale customers are only looked up when
                // no retail customer has that document.
                if (!clientes.TryGetValue(row.ClienteDocumento, out tmpClienteRetail))
                    clientesMay.TryGetValue(row.ClienteDocumento, out tmpClienteMayorista);
                Cliente cliente;
                // An unknown document aborts the loop. Vouchers from earlier rows are already
                // registered on Context at that point.
                if (tmpClienteRetail == null && tmpClienteMayorista == null)
                    throw new BusinessException(StringUtils.FormatString("No se encontró el Cliente con Documento Identidad o RUT/CUIT {0}", row.ClienteDocumento));
                cliente = tmpClienteRetail;
                if (cliente == null)
                    cliente = tmpClienteMayorista;

                // Every row uses the manager's Empresa.ID and the same currency and document type.
                CrearVale(cliente.GetEntityID(),
                    moneda,
                    row.MontoIVAInc,
                    tipoDocumento,
                    row.Comentarios,
                    row.SucursalCodigo,
                    row.Dato4,
                    row.Vencimiento,
                    Empresa.ID,
                    row.CodigoGiftCard
                );

            }
        }
        /// <summary>
        /// Passing a null date clears the print date. IDs that match no voucher are skipped without
        /// error.
        /// </summary>
        internal void SetFechaImpresionVales(List<long> valesIDs, DateTime? fechaImpresion)
        {
            foreach (var vale in Context.EmptyValeSet.Where(x => valesIDs.Contains(x.IDDocumento)).ToList())
            {
                // Tracking is started before the change so that ApplyChanges records the new print
                // date.
                vale.StartTracking();
                vale.FechaImpresion = fechaImpresion;
                Context.ApplyChanges(vale);
            }
        }
        internal void AsociarGiftCardVale(EntityID<Vale> idVale, string GiftCardCod)
        {
            if (idVale == null)
                throw new ArgumentNullException("idVale");
            if (string.IsNullOrWhiteSpace(GiftCardCod))
                throw new ArgumentNullException("GiftCardCod");

            // A code may only be reused when every voucher already holding it is used or
            // cancelled.
            var prevValesWithSameGift = Context.EmptyValeSet.Where(x => x.CodigoGiftCard == GiftCardCod).ToList();
            if (prevValesWithSameGift.Any())
            {
                if (prevValesWithSameGift.Where(x => !x.Utilizado && !x.Cancelado).Any())
                    throw new BusinessException(string.Format("El Código {0} ya se encuentra asociado a otro Vale", GiftCardCod));
            }
            // Vouchers that previously held the code get a "*" appended, so only the target
            // voucher keeps the exact code.
            foreach (var item in prevValesWithSameGift)
            {
                item.CodigoGiftCard = item.CodigoGiftCard + "*";
                Context.ApplyChanges(item);
            }
            // If the target voucher does not exist, the method throws after the earlier vouchers
            // have already been renamed on Context.
            var val = Context.EmptyValeSet.Where(x => x.IDDocumento == idVale.ID).FirstOrDefault();
            if (val != null)
            {
                val.CodigoGiftCard = GiftCardCod;
                Context.ApplyChanges(val);
            }
            else
            {
                throw new EntityNotFoundException(typeof(Vale), idVale.ID);
            }

        }

        #endregion
    }
}
