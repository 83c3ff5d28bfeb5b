/*
 * Records a manual purchase invoice. It first stores any missing supplier prices for the invoice's
 * products and binds the invoice to the point of sale's open cash-register session. It then
 * creates cash movements from the payments and, if the document type moves stock, stock movements
 * from the lines, and finally registers the invoice graph with the context. The supplier prices
 * are committed with their own SaveChanges before anything else. The two public generators accept
 * any IFactura and branch on Factura versus FacturaCompra to fill line- and payment-specific
 * fields.
 */
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {

        /// <summary>
        /// Requires an open cash session for pPOS, or it throws. Stock moves against the branch's
        /// sales deposit. The invoice is only applied to the context here and not saved, so
        /// persisting it is left to the caller. Zero is passed for both change amounts.
        /// </summary>
        internal void GuardarFacturaCompra(FacturaCompra fCompra, TipoDocumento tipoDoc, Sucursal sucursal, POS pPOS)
        {
            // Tracking starts before any assignment so that IDArqueoApertura, Dato4 and the
            // movements linked below are picked up by Context.ApplyChanges at the end.
            fCompra.StartTracking();

            //Verifico que estén grabados los precios de proveedor de los productos. Si no están los grabo.
            GuardarPreciosProveedorDeFactura(fCompra);



            // A null result means no open session. Item1 is the session ID stored on the invoice;
            // the date in Item2 is not used here.
            Tuple<EntityID<ArqueoCaja>, DateTime> aperturaCajaInfo = GetAperturaCajaActual(pPOS);
            if (aperturaCajaInfo == null)
                throw new ErrorDeProgramacionException("La Caja está cerrada");
            fCompra.IDArqueoApertura = aperturaCajaInfo.Item1.ID;
            fCompra.Dato4 = "FACTURA_MANUAL";

            Deposito depositoFacturacion = sucursal.DepositoVentas;

            // Throws unless tipoDoc has IDTipoMovimientoCaja set.
            GenerateMovimientosDeCajaFactura(fCompra, pPOS, tipoDoc, 0, 0);

            GenerateMovimientosStockFactura(fCompra, tipoDoc, depositoFacturacion);

            Context.ApplyChanges(fCompra);
        }

        /// <summary>
        /// Creates one PrecioProveedor per product on the invoice that has none yet for this
        /// supplier, using the line's unit price as cost and today's date. Invoices without a
        /// supplier are skipped. New IDs are appended to the existing list, so repeated lines for
        /// one product create a single price: lines for product 7 at 10 and then at 12, with none
        /// stored, yield one price of 10. IDMoneda.Value throws if a price must be created and the
        /// invoice has no currency.
        /// </summary>
        private void GuardarPreciosProveedorDeFactura(FacturaCompra fCompra)
        {
            if (!fCompra.IDProveedor.HasValue)
                return;


            List<Int64> IDsProductosDistintosEmpresa =
                fCompra.Lineas.Select(x => x.IDSKUProductoTMP).Distinct().ToList();


            // Contains over the in-memory ID list limits the query to this invoice's products for
            // this supplier.
            List<long> IDsProductosExistentes = (from x in Context.EmptyPrecioProveedorSet
                                                 where x.IDProveedor == fCompra.IDProveedor &&
                                                 IDsProductosDistintosEmpresa.Contains(x.IDProductoEmpresa)
                                                 select x.IDProductoEmpresa).ToList();

            foreach (var linea in fCompra.Lineas)
            {
                if (!IDsProductosExistentes.Contains(linea.IDSKUProductoTMP))
                {
                    var pp = new PrecioProveedor
                    {
                        IDProveedor = fCompra.IDProveedor.Value,
                        IDSKUEmpresa = linea.IDSKUEmpresa,
                        IDMoneda = fCompra.IDMoneda.Value,
                        Costo = linea.PrecioUnitario,
                        Fecha = DateTime.Today.Date,
                        IDProductoEmpresa = linea.IDSKUProductoTMP
                    };

                    Context.ApplyChanges(pp);
                    IDsProductosExistentes.Add(linea.IDSKUProductoTMP);
                }
            }

            // Commits the new prices at once, independently of the invoice, which is saved later
            // by the caller.
            Context.SaveChanges();
        }

        /// <summary>
        /// Builds one stock movement per real line that is not a vale, only when the document type
        /// moves stock. The quantity is stored as its absolute value, and direction is carried by
        /// the movement type. For FACTURA_COMPRA, a quantity above zero picks the Salida type,
        /// flipped on returns. For PEDIDO, it picks Entrada, flipped on returns. Zero counts as not
        /// above zero. Example: a non-return FACTURA_COMPRA line with Cantidad -3 gives the Entrada
        /// type and Cantidad 3.
        /// </summary>
        public void GenerateMovimientosStockFactura(IFactura factura, TipoDocumento tipoDocFactura, Deposito depositoFacturacion)
        {
            if (tipoDocFactura.MueveStock)
            {
                StockCommonMgr stockMgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);


                // The capacity is an upper bound, since vale lines are filtered out.
                List<MovimientoStock> listMovimientosStock = new List<MovimientoStock>(factura.LineasReales.Count);

                foreach (IFacturaLinea lineaCaptura in factura.LineasReales.Where(x => !x.IsVale))
                {

                    long idTipoMovimientoAUtilizar = 0;

                    if (tipoDocFactura.Tipo == TipoDoc.FACTURA_COMPRA)
                    {
                        if (tipoDocFactura.EsDevolucion)
                        {
                            idTipoMovimientoAUtilizar = lineaCaptura.Cantidad > 0 ? tipoDocFactura.IDTipoMovimientoStockEntrada.Value : tipoDocFactura.IDTipoMovimientoStockSalida.Value;
                        }
                        else
                        {
                            idTipoMovimientoAUtilizar = lineaCaptura.Cantidad > 0 ? tipoDocFactura.IDTipoMovimientoStockSalida.Value : tipoDocFactura.IDTipoMovimientoStockEntrada.Value;
                        }
                    }
                    else if (tipoDocFactura.Tipo == TipoDoc.PEDIDO)
                    {
                        if (tipoDocFactura.EsDevolucion)
                        {
                            idTipoMovimientoAUtilizar = lineaCaptura.Cantidad > 0 ? tipoDocFactura.IDTipoMovimientoStockSalida.Value : tipoDocFactura.IDTipoMovimientoStockEntrada.Value;
                        }
                        else
                        {
                            idTipoMovimientoAUtilizar = lineaCaptura.Cantidad > 0 ? tipoDocFactura.IDTipoMovimientoStockEntrada.Value : tipoDocFactura.IDTipoMovimientoStockSalida.Value;
                        }
                    }

                    // Reached for any other document type, or when the configured movement type ID
                    // is 0; a null configured ID throws earlier on .Value.
                    if (idTipoMovimientoAUtilizar == 0)
                    {
                        throw new ErrorDeProgramacionException("No se pudo setear el idTipoMovimientoAUtilizar. El tipo de doc es: " + tipoDocFactura.Tipo.ToString());
                    }

                    // The location is the deposit's default one, which must be set.
                    MovimientoStock ms = new MovimientoStock
                    {
                        Cantidad = Math.Abs((decimal)lineaCaptura.Cantidad),
                        IDTipoMovimiento = idTipoMovimientoAUtilizar,
                        Documento = (Documento)factura,   //Factura es un Documento.
                        Fecha = DateTime.Now,
                        IDUsrResponsable = this.CallerUser.ID,
                        IDUbicacion = depositoFacturacion.IDUbicacionDefault.Value
                    };

                    //el valor de IDSKUEmpresa depende del tipo de documento (Factura o FacturaCompra)
                    if (factura is Factura)
                    {
                        // The casts assume that Factura lines are FacturaLinea and FacturaCompra
                        // lines are FacturaCompraLinea; other IFactura types leave the SKU and
                        // branch unset.
                        ms.IDSKUEmpresa = ((FacturaLinea)lineaCaptura).IDSKUEmpresa;
                        ms.IDSucursal = ((Factura)factura).IDSucursal;
                    }
                    else if (factura is FacturaCompra)
                    {
                        ms.IDSKUEmpresa = ((FacturaCompraLinea)lineaCaptura).IDSKUEmpresa;
                        ms.IDSucursal = ((FacturaCompra)factura).IDSucursal;
                    }

                    listMovimientosStock.Add(ms);

                }
                // All movements go to the stock manager in one call, even if the list is empty.
                stockMgr.CreateMovimientosStock(listMovimientosStock);

            }
        }


        /// <summary>
        /// Creates the cash movements for a document in up to three passes. If there are no
        /// payments, it records one zero-amount movement using the cash payment type, if that type
        /// exists. Otherwise it records one movement per cash payment, then one per payment that is
        /// neither cash nor None. For a Factura, the vale payments are added to that last pass.
        /// Payments of type None produce no movement.
        /// </summary>
        public void GenerateMovimientosDeCajaFactura(IFactura factura, POS Pos, TipoDocumento tipoDocFactura, decimal vueltoMonedaLocal, decimal vueltoMonedaUSD)
        {
            #region Parameters Validation

            if (tipoDocFactura == null)
            {
                throw new ArgumentNullException("tipoDocFactura");
            }


            #endregion

            // Every movement created below uses this type, so a document type configured without
            // cash movement is rejected up front.
            if (!tipoDocFactura.IDTipoMovimientoCaja.HasValue)
            {
                throw new ErrorDeProgramacionException(StringUtils.FormatString("TipoDocFactura.IDTipoMovimientoCaja.HasValue!!! en GenerateMovimientosDeCajaFactura. Asegurese que el tipo de documento {0} está configurado con MUEVE CAJA = SI ", tipoDocFactura.Nombre));
            }

            if (!factura.IFacturaMediosPagoSinVales.Any())
            {
                // Even with nothing paid, a zero-amount cash movement still links the document to
                // the register, provided a cash payment type is defined.
                TipoMedioPago tipoMedioPagoSinPagos = Context.EmptyTipoMedioPagoSet.FirstOrDefault(x => x.tMedioPago == (int)TipoMPago.Efectivo);

                if (tipoMedioPagoSinPagos != null)
                {
                    MovimientoCaja mcSinPagos = new MovimientoCaja
                    {
                        IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                        Descripcion = "",
                        IDCaja = Pos.IDCajaAcumula.Value,
                        IDMoneda = IDsHelper.ReferenceID<Documento, Moneda>((Documento)factura, x => x.Moneda),
                        Monto = 0,
                        IDTipoMedioPago = tipoMedioPagoSinPagos.ID,
                        IDPlanPagos = null,
                        Documento = (Documento)factura,
                        FechaHora = DateTime.Now,
                        IDTipoDocVale = null,
                        FacturaMedioPago = null
                    };

                    this.CreateMovimientoCaja(mcSinPagos, Pos, false, false, null);
                }

                return;
            }

            // Every cash payment is recorded with this single cash payment type row, whatever type
            // the payment row itself carries.
            TipoMedioPago tipoMedioPagoEfectivo = Context.EmptyTipoMedioPagoSet.FirstOrDefault(x => x.tMedioPago == (int)TipoMPago.Efectivo);

            factura.IFacturaMediosPagoSinVales.Where(x => x.TipoMPago == TipoMPago.Efectivo).ToList().ForEach(mp =>
            {
                MovimientoCaja mc;

                mc = new MovimientoCaja
                {
                    IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                    Descripcion = mp.Descripcion,
                    IDCaja = Pos.IDCajaAcumula.Value,
                    Monto = mp.Monto,
                    IDTipoMedioPago = tipoMedioPagoEfectivo.ID,
                    Documento = (Documento)factura,
                    FechaHora = DateTime.Now,
                    IDTipoDocVale = null
                };

                // Only sales payments carry the payment link and the card plan; purchase payments
                // contribute just their currency.
                if (mp is FacturaMedioPago)
                {
                    mc.IDMoneda = IDsHelper.ReferenceID<FacturaMedioPago, Moneda>((FacturaMedioPago)mp, x => x.Moneda);
                    mc.IDPlanPagos = ((FacturaMedioPago)mp).IDTarjetaCreditoPlanPagos;
                    mc.FacturaMedioPago = (FacturaMedioPago)mp;
                }
                else if (mp is FacturaCompraMedioPago)
                {
                    mc.IDMoneda = IDsHelper.ReferenceID<FacturaCompraMedioPago, Moneda>((FacturaCompraMedioPago)mp, x => x.Moneda);
                    mc.IDPlanPagos = null;
                    mc.FacturaMedioPago = null;

                }

                // Only cash movements pass the payment's exchange rate; the other calls below pass
                // null.
                this.CreateMovimientoCaja(mc, Pos, false, false, mp.ValorCotizacion);


            });



            //  Hago tambien los movimientos de cajas para los otros medios de pago distinto de efectivo ( Voucher o cheque ) pero los Vales.

            List<IFacturaMedioPago> iFacMps = factura.IFacturaMediosPagoSinVales.Where(x => x.TipoMPago != TipoMPago.Efectivo && x.TipoMPago != TipoMPago.None).ToList();


            // Vale payments are read straight from the Factura's MediosPago, so purchase invoices
            // get no vale movements.
            if (factura is Factura)
            {
                iFacMps.AddRange((from x in ((Factura)factura).MediosPago
                                  where x.IsVale == true
                                  select x).ToList());
            }


            iFacMps.ForEach(mp =>
            {
                MovimientoCaja mc;
                mc = new MovimientoCaja
                {
                    IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                    Descripcion = mp.Descripcion,
                    IDCaja = Pos.IDCajaAcumula.Value,
                    Monto = mp.Monto,
                    Documento = (Documento)factura,
                    FechaHora = DateTime.Now
                };

                if (mp is FacturaMedioPago)
                {
                    mc.IDMoneda = IDsHelper.ReferenceID<FacturaMedioPago, Moneda>((FacturaMedioPago)mp, x => x.Moneda);
                    mc.IDPlanPagos = ((FacturaMedioPago)mp).IDTarjetaCreditoPlanPagos;
                    // A missing payment type on a sales payment is stored as 0.
                    mc.IDTipoMedioPago = ((FacturaMedioPago)mp).IDTipoMedioPago ?? 0;
                    // For vale payments, the vale document type comes from the saved Vale if it is
                    // loaded, and otherwise from ValeTemp.
                    mc.IDTipoDocVale = mp.TipoMPago == TipoMPago.Vale ? (long?)(((FacturaMedioPago)mp).Vale == null ? ((FacturaMedioPago)mp).ValeTemp.IDTipoDocumento : ((FacturaMedioPago)mp).Vale.IDTipoDocumento) : (long?)null;
                    mc.NroComprobante = ((FacturaMedioPago)mp).TarjetaCreditoNroTicket;
                    mc.FacturaMedioPago = (FacturaMedioPago)mp;
                }
                else if (mp is FacturaCompraMedioPago)
                {
                    mc.IDMoneda = IDsHelper.ReferenceID<FacturaCompraMedioPago, Moneda>((FacturaCompraMedioPago)mp, x => x.Moneda);
                    mc.IDPlanPagos = null;
                    mc.IDTipoMedioPago = ((FacturaCompraMedioPago)mp).IDTipoMedioPago;
                    mc.IDTipoDocVale = null;
                    mc.NroComprobante = null;
                    mc.FacturaMedioPago = null;
                }

                this.CreateMovimientoCaja(mc, Pos, false, false, null);
            });


        }

    }
}
