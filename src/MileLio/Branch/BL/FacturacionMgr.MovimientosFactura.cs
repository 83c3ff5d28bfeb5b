/*
 * Applies the side effects of an invoice and offers one static check on its tax. A loyalty card's
 * points can be added or subtracted, with a MovimientoFidelizacion recorded and the card's expiry
 * possibly pushed later. Stock movements are built from the invoice lines, and cash movements from
 * its payment methods. HayIvaNegativo reports whether any tax rate nets below zero once discounts
 * and voucher currency rates are applied. The instance methods share the base manager's Context,
 * Sucursal, CallerUser and Pos, and register entities through Context.ApplyChanges, StockCommonMgr
 * or CreateMovimientoCaja.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;
using MileLio.Commons.Utils;
using System.Data;
using System.Data.SqlClient;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using MileLio.Commons;
using System.Data.Entity;
using MileLio.Common.BL;


namespace MileLio.Branch.BL
{
    /// <summary>
    /// Esta clase se ocupa de todo lo relacionado con hacer factura o
    /// RE de una remisión, y las salidas de stock que implique el
    /// proceso de facturación.
    /// </summary>
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Adds puntosASumar to the card's balance, where a negative value consumes points, and
        /// records a MovimientoFidelizacion typed GENERACION or USO by esGeneracion. It may then
        /// move the card's expiry later, and finally registers the card with the context.
        /// </summary>
        private void SumarPuntosTarjetaFidelizacion(FidelizacionCliente tarjetaFidelizacionCliente, Factura Documento, decimal puntosASumar, bool esGeneracion)
        {

            // The document check comes before the zero-points return, so a null document throws
            // even when there is nothing to add.
            if (Documento == null)
                throw new ArgumentNullException("idDocumento");


            // With zero points the card is left untouched: no tracking, no movement and no change
            // to the expiry.
            if (puntosASumar == 0M)
                return;

            // Tracking starts before Puntos and Vencimiento are changed, so those edits are
            // recorded when the card is passed to ApplyChanges at the end.
            tarjetaFidelizacionCliente.StartTracking();

            // Hay un cliente que se la utilizó para que acumule, con lo cual hay que
            // updatear los puntos en su tarjeta

            tarjetaFidelizacionCliente.Puntos += puntosASumar;

            // Creamos el movimiento de fidelización

            var movimiento = new MovimientoFidelizacion
            {
                Factura = Documento,
                IDCliente = tarjetaFidelizacionCliente.IDClienteRetail,
                IDFidelizacionCliente = tarjetaFidelizacionCliente.IDFidelizacionCliente,
                Fecha = DateTime.Now,
                Puntos = puntosASumar,
                IDEmpresa = this.Sucursal.IDEmpresa,
                IDSucursal = this.Sucursal.IDSucursal,
                tTipoMovimiento = (int)(esGeneracion ? TipoMovimientoFidelizacion.GENERACION : TipoMovimientoFidelizacion.USO)
            };

            // Registers the new movement with the shared context; it is not saved here.
            Context.ApplyChanges(movimiento);

            // Generation reads DIAS_VENCIMIENTO_GENERAR_PUNTOS and acts only on positive points,
            // while use reads DIAS_VENCIMIENTO_USAR_PUNTOS and acts only on negative points. A
            // missing parameter, or one of zero or less, leaves Vencimiento as it was.
            if (esGeneracion)
            {
                var diasVencimientoGenerar = new ConfiguracionCommonMgr(this.Context, this.CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, Commons.Properties.ParametrosCodes.DIAS_VENCIMIENTO_GENERAR_PUNTOS, true);

                if (puntosASumar > 0M && diasVencimientoGenerar != null && diasVencimientoGenerar.GetInt() > 0)
                {
                    var fecha = DateTime.Today.AddDays(diasVencimientoGenerar.GetInt());
                    // Keeps the later of today plus the configured days and the current expiry, so
                    // the expiry never moves earlier. With 30 days, an expiry 10 days away becomes
                    // today+30, while one 60 days away is kept. With no expiry, today is compared
                    // instead, and because the days are above zero fecha always wins.
                    tarjetaFidelizacionCliente.Vencimiento = DateTime.Compare(fecha, (tarjetaFidelizacionCliente.Vencimiento.HasValue ? tarjetaFidelizacionCliente.Vencimiento.Value : DateTime.Today)) > 0 ? fecha : tarjetaFidelizacionCliente.Vencimiento.Value;
                }
            }
            else
            {
                var diasVencimientoUso = new ConfiguracionCommonMgr(this.Context, this.CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, Commons.Properties.ParametrosCodes.DIAS_VENCIMIENTO_USAR_PUNTOS, true);

                // Same later-of rule as for generation, driven by the use parameter and applied
                // only when points are being spent.
                if (puntosASumar < 0M && diasVencimientoUso != null && diasVencimientoUso.GetInt() > 0)
                {
                    var fecha = DateTime.Today.AddDays(diasVencimientoUso.GetInt());
                    tarjetaFidelizacionCliente.Vencimiento = DateTime.Compare(fecha, (tarjetaFidelizacionCliente.Vencimiento.HasValue ? tarjetaFidelizacionCliente.Vencimiento.Value : DateTime.Today)) > 0 ? fecha : tarjetaFidelizacionCliente.Vencimiento.Value;
                }
            }

            // Registered after the movement, carrying the new balance and any new expiry.
            Context.ApplyChanges(tarjetaFidelizacionCliente);

        }
        /// <summary>
        /// Returns true when any tax rate's net tax across the real lines rounds below zero at two
        /// decimals. Voucher lines are converted by currency rate, and the other lines are reduced
        /// by the invoice's overall discount. An invoice with no lines gets a distinct count of
        /// zero, passes the shortcut and returns false because there are no groups.
        /// </summary>
        public static bool HayIvaNegativo(IFactura factura)
        {

            // A single rate cannot split into a negative bucket, so the computation is skipped.
            var tasasDistintas = factura.LineasReales.Select(x => x.Impuesto).Distinct().Count();

            //Si las tasas son todas iguales no hay
            if (tasasDistintas == 1)
                return false;

            //Ahora si las tasas son distintas queda saber si no hay algun impuesto negativo
            //Esto se hace descontando los correspondientes % de devolución de cada tasa y agrupando

            var impuestosPorTasa = factura.LineasReales.GroupBy(l => new { Tasa = l.Impuesto, EsVale = l.IsVale || l.IsValeAutoGenerado || l.IsValeMedioPago, ValorCotizacion = l is FacturaMedioPago ? ((FacturaMedioPago)l).ValorCotizacion : factura.ValorCotizacion }).ToList()
                                       .Select(l => new
                                       {
                                           Tasa = l.Key.Tasa,
                                           Importe = l.Sum(x => x.TotalImpuesto * (l.Key.EsVale ? l.Key.ValorCotizacion / factura.ValorCotizacion : (decimal)(1 - (factura.DescuentoTotalPorcentajeSinConsiderarVales / 100))))
                                       }).ToList()
                                       .GroupBy(s => s.Tasa).ToList()
                                       .Select(g => new
                                       {
                                           Tasa = g.Key,
                                           Importe = g.Sum(x => x.Importe)
                                       });

            // The first grouping separates voucher lines (any of the three vale flags) by their
            // currency rate. A voucher's tax is scaled by its ValorCotizacion over the invoice's,
            // and every other line is scaled by one minus
            // DescuentoTotalPorcentajeSinConsiderarVales percent. The second grouping merges back
            // by rate alone. Example at one rate with ratio 1: goods tax 100 with a 10% discount
            // gives 90, a voucher tax of -95 gives -95, and the net of -5 makes the result true. A
            // net of -0.004 rounds to 0 and does not count.
            var total = impuestosPorTasa.Where(x => System.Math.Round(x.Importe, 2) < 0).ToList();

            if (total.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Does nothing unless the document type moves stock. Otherwise it builds one
        /// MovimientoStock per line not flagged IsVale and hands them all to StockCommonMgr in a
        /// single call after the loop, so an exception inside the loop passes none of them.
        /// </summary>
        private void GenerateMovimientosStockFactura(IFactura factura
                                                    , TipoDocumento tipoDocFactura
                                                    , Deposito depositoFacturacion)

        {
            if (tipoDocFactura.MueveStock)
            {
                MileLio.Common.BL.StockCommonMgr StockCommonMgr = new MileLio.Common.BL.StockCommonMgr(Context, base.CallerUser, Sucursal.Empresa, base.Sucursal);

                //crear el movimiento de stock para esta factura
                List<MovimientoStock> movimientos = new List<MovimientoStock>(factura.LineasReales.Count);
                foreach (IFacturaLinea linea in factura.LineasReales.Where(x => !x.IsVale))
                {
                    //calcular el tipo de movimiento de stock correcto
                    long idTipoMovimientoAUtilizar = 0;

                    // The entry or exit type depends on document kind, the return flag and the
                    // sign of the quantity. A positive line on a normal invoice is an exit, on a
                    // purchase an entry, and the return flag inverts both.
                    if (tipoDocFactura.Tipo == TipoDoc.FACTURA)
                    {
                        if (tipoDocFactura.EsDevolucion)
                        {
                            // Zero quantities take the non-positive branch, so here they get the
                            // exit type. Each branch reads a nullable ID with .Value, so the
                            // document type must have both entry and exit movement types
                            // configured.
                            idTipoMovimientoAUtilizar =
                                linea.Cantidad > 0
                                    ? tipoDocFactura.IDTipoMovimientoStockEntrada.Value
                                    : tipoDocFactura.IDTipoMovimientoStockSalida.Value;
                        }
                        else
                        {
                            idTipoMovimientoAUtilizar =
                                linea.Cantidad > 0
                                    ? tipoDocFactura.IDTipoMovimientoStockSalida.Value
                                    : tipoDocFactura.IDTipoMovimientoStockEntrada.Value;
                        }
                    }
                    else if (tipoDocFactura.Tipo == TipoDoc.FACTURA_COMPRA)
                    {
                        if (tipoDocFactura.EsDevolucion)
                        {
                            idTipoMovimientoAUtilizar =
                                linea.Cantidad > 0
                                    ? tipoDocFactura.IDTipoMovimientoStockSalida.Value
                                    : tipoDocFactura.IDTipoMovimientoStockEntrada.Value;
                        }
                        else
                        {
                            idTipoMovimientoAUtilizar =
                                linea.Cantidad > 0
                                    ? tipoDocFactura.IDTipoMovimientoStockEntrada.Value
                                    : tipoDocFactura.IDTipoMovimientoStockSalida.Value;
                        }
                    }

                    // Only Factura and FacturaCompra types set a movement type; any other kind
                    // stops here rather than saving a movement with ID zero.
                    if (idTipoMovimientoAUtilizar == 0)
                        throw new ErrorDeProgramacionException("No se pudo setear el idTipoMovimientoAUtilizar. El tipo de doc es: " + tipoDocFactura.Tipo.ToString());

                    var item = new MovimientoStock();

                    // Direction is carried by the movement type, so only the magnitude is stored:
                    // a line of -3 on a normal sale becomes an entry of 3.
                    item.Cantidad = (decimal)Math.Abs(linea.Cantidad);
                    item.IDTipoMovimiento = idTipoMovimientoAUtilizar;
                    item.Documento = (Documento)factura;
                    item.Fecha = DateTime.Now;
                    item.IDUsrResponsable = CallerUser.ID;
                    // The invoicing deposit must have a default location, or .Value throws.
                    item.IDUbicacion = depositoFacturacion.IDUbicacionDefault.Value;

                    // The line is cast to the line class matching the invoice class to read its
                    // SKU. An IFactura of any other class leaves IDSKUEmpresa and IDSucursal at
                    // their defaults.
                    if (factura is Factura)
                    {
                        item.IDSKUEmpresa = ((FacturaLinea)linea).IDSKUEmpresa;
                        item.IDSucursal = ((Factura)factura).IDSucursal;
                    }
                    else if (factura is FacturaCompra)
                    {
                        item.IDSKUEmpresa = ((FacturaCompraLinea)linea).IDSKUEmpresa;
                        item.IDSucursal = ((FacturaCompra)factura).IDSucursal;
                    }

                    movimientos.Add(item);
                }

                // Created together, only after every line has been turned into a movement.
                StockCommonMgr.CreateMovimientosStock(movimientos);
            }
        }
        /// <summary>
        /// Genera los movimientos de caja por los medios de pago de la factura,
        /// uno por cada medio de pago.
        /// Si la factura no tiene medios de pago, se registra un movimiento
        /// en efectivo por monto cero.
        /// </summary>
        /// <param name="factura"></param>
        /// <param name="tipoDocFactura"></param>
        private void GenerateMovimientosDeCajaFactura(IFactura factura,
                                                      TipoDocumento tipoDocFactura,
                                                      decimal vueltoMonedaLocal,
                                                      decimal vueltoMonedaUSD)
        {
            // Checked first because the next check and every movement read from this type.
            if (tipoDocFactura == null)
                throw new ArgumentNullException("tipoDocFactura");

            // Every cash movement below takes IDTipoMovimientoCaja.Value, so a type without it is
            // rejected up front with a message naming the document type.
            if (!tipoDocFactura.IDTipoMovimientoCaja.HasValue)
                throw new ErrorDeProgramacionException(string.Format("TipoDocFactura.IDTipoMovimientoCaja.HasValue!!! en GenerateMovimientosDeCajaFactura. Asegurese que el tipo de documento {0} está configurado con MUEVE CAJA = SI ",
                                                                        tipoDocFactura.Nombre));

            //Movimiento de caja para la factura

            if (!factura.IFacturaMediosPagoSinVales.Any())
            {
                // With no non-voucher payments, a single zero-amount movement is still recorded in
                // the invoice currency, but only if an Efectivo payment type exists; otherwise
                // nothing is written. IDCaja reads Pos.IDCajaAcumula.Value, so the POS must have
                // an accumulating cash box.
                var tipoMedioPago = this.Context.EmptyTipoMedioPagoSet.Where(x => x.tMedioPago == (int)TipoMPago.Efectivo).FirstOrDefault();
                if (tipoMedioPago != null)
                {
                    CreateMovimientoCaja(new MovimientoCaja()
                                {
                                    IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                                    Descripcion = "",
                                    IDCaja = Pos.IDCajaAcumula.Value,
                                    IDMoneda = IDsHelper.ReferenceID((Documento)factura, x => x.Moneda),
                                    Monto = 0M,
                                    IDTipoMedioPago = tipoMedioPago.ID,
                                    IDPlanPagos = null,
                                    Documento = (Documento)factura,
                                    FechaHora = DateTime.Now,
                                    IDTipoDocVale = null,
                                    FacturaMedioPago = null //No tiene referencia a ningun medio de pago
                                }, false, false);
                }
            }
            else
            {
                //movimientos de caja para factura, uno por cada medio de pago

                //Primero los medios de pago de EFECTIVO
                var tipoMedioPagoEfectivo = this.Context.EmptyTipoMedioPagoSet.Where(x => x.tMedioPago == (int)TipoMPago.Efectivo).FirstOrDefault();

                // Cash payments come first, and each takes the one Efectivo payment type looked up
                // above rather than its own. That lookup therefore has to find a type whenever a
                // cash payment exists. Only these calls pass the payment's ValorCotizacion to
                // CreateMovimientoCaja.
                factura.IFacturaMediosPagoSinVales.Where(x => x.TipoMPago == TipoMPago.Efectivo)
                    .ToList().ForEach(mp =>
                    {
                        var movimiento = new MovimientoCaja()
                        {
                            IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                            Descripcion = mp.Descripcion,
                            IDCaja = Pos.IDCajaAcumula.Value,
                            Monto = mp.Monto,
                            IDTipoMedioPago = tipoMedioPagoEfectivo.ID,
                            Documento = (Documento)factura,
                            FechaHora = DateTime.Now,
                            IDTipoDocVale = null,
                        };

                        // A customer payment brings its own currency, card plan and a link back to
                        // itself. A purchase payment brings only its currency. A payment of
                        // neither class leaves IDMoneda unset.
                        if (mp is FacturaMedioPago) //o es un FacturaMedioPago puro del cliente
                        {
                            movimiento.IDMoneda = IDsHelper.ReferenceID((FacturaMedioPago)mp, x => x.Moneda);
                            movimiento.IDPlanPagos = ((FacturaMedioPago)mp).IDTarjetaCreditoPlanPagos;
                            movimiento.FacturaMedioPago = (FacturaMedioPago)mp;
                        }
                        else if (mp is FacturaCompraMedioPago) //o un FacturaCompraMedioPago
                        {
                            movimiento.IDMoneda = IDsHelper.ReferenceID((FacturaCompraMedioPago)mp, x => x.Moneda);
                            movimiento.IDPlanPagos = null;
                            movimiento.FacturaMedioPago = null;
                        }

                        CreateMovimientoCaja(movimiento, false, false, mp.ValorCotizacion);
                    });

                //Luego los medios de pago que no son EFECTIVO
                var lis = factura.IFacturaMediosPagoSinVales.Where(x => x.TipoMPago != TipoMPago.None && x.TipoMPago != TipoMPago.Efectivo)
                    .ToList();


                //y los vales de la factura
                if (factura is Factura)
                    lis.AddRange(((Factura)factura).MediosPago.Where(x => x.IsVale));

                // Non-cash payments exclude None and Efectivo. For a sale invoice the voucher
                // payments from MediosPago are appended after them. Unlike the cash loop, each
                // movement keeps the payment's own payment type ID.
                lis.ForEach(mp =>
                {
                    var movimiento = new MovimientoCaja()
                    {
                        IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                        Descripcion = mp.Descripcion,
                        IDCaja = Pos.IDCajaAcumula.Value,
                        Monto = mp.Monto,
                        Documento = (Documento)factura,
                        FechaHora = DateTime.Now
                    };

                    if (mp is FacturaMedioPago) //o es un FacturaMedioPago puro del cliente
                    {
                        movimiento.IDMoneda = IDsHelper.ReferenceID((FacturaMedioPago)mp, x => x.Moneda);
                        movimiento.IDPlanPagos = ((FacturaMedioPago)mp).IDTarjetaCreditoPlanPagos;
                        // A customer payment without a payment type gets ID zero.
                        movimiento.IDTipoMedioPago = ((FacturaMedioPago)mp).IDTipoMedioPago.GetValueOrDefault();
                        // The voucher document type is set only for NoCambiaVale payments. It is
                        // taken from Vale, or from ValeTemp when Vale is null, and every other
                        // payment type gets null.
                        movimiento.IDTipoDocVale = mp.TipoMPago == TipoMPago.NoCambiaVale ? (((FacturaMedioPago)mp).Vale != null ? ((Documento)((FacturaMedioPago)mp).Vale).IDTipoDocumento : ((Documento)((FacturaMedioPago)mp).ValeTemp).IDTipoDocumento) : (long?)null;
                        // The card ticket number is copied as the voucher number, and purchase
                        // payments get none.
                        movimiento.NroComprobante = ((FacturaMedioPago)mp).TarjetaCreditoNroTicket;
                        movimiento.FacturaMedioPago = (FacturaMedioPago)mp;
                    }
                    else if (mp is FacturaCompraMedioPago) //o un FacturaCompraMedioPago
                    {
                        movimiento.IDMoneda = IDsHelper.ReferenceID((FacturaCompraMedioPago)mp, x => x.Moneda);
                        movimiento.IDPlanPagos = null;
                        movimiento.IDTipoMedioPago = ((FacturaCompraMedioPago)mp).IDTipoMedioPago;
                        movimiento.IDTipoDocVale = null;
                        movimiento.NroComprobante = null;
                        movimiento.FacturaMedioPago = null;
                    }

                    // Unlike the cash loop, no currency rate is passed here.
                    CreateMovimientoCaja(movimiento, false, false);
                });
            }
        }
    }
}
