/*
 * Rewrites a stored purchase invoice from an edited copy. MantenimientoFacturaCompra loads the
 * stored record by the selection ID, checks that a cash register opening exists, and saves
 * supplier prices. It then copies the header fields and calls helpers in a fixed order: reverse
 * stock, replace lines, due dates and payment methods, rebuild cash movements, then generate new
 * stock movements. Child rows are deleted by querying on factData.ID and re-attached from the
 * edited invoice. Nearly all changes are queued through Context.ApplyChanges; only
 * GuardarPreciosProveedorDeFactura calls SaveChanges itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// fCompra carries the edited values and is never persisted directly; current, the tracked
        /// stored row, receives them. deposito is optional and falls back to the branch sales
        /// depot.
        /// </summary>
        internal void MantenimientoFacturaCompra(FacturaCompra fCompra, TipoDocumento tipoDoc, FacturaCompraSelectionData factData, Deposito deposito = null)
        {
            var current = Context.EmptyFacturaCompraSet.Where(x => x.IDDocumento == factData.ID).FirstOrDefault();

            fCompra.TipoDocumento = tipoDoc;

            // Item1 of the returned pair supplies the opening ID that is stamped on the invoice
            // and on new cash movements. A null result aborts the edit before any price, stock or
            // cash change is made.
            var aCaja = GetAperturaCajaActual();

            if (aCaja == null)
                throw new ErrorDeProgramacionException("La Caja está cerrada");

            // The supplier price update runs and calls SaveChanges before the header is touched.
            // Its changes are committed even if a later step throws.
            GuardarPreciosProveedorDeFactura(fCompra);

            current.IDArqueoApertura = aCaja.Item1.ID;
            current.Dato4 = "FACTURA_MANUAL";

            // Example: with deposito null, the new stock movements go to Sucursal.DepositoVentas.
            var depositoEfectivo = deposito ?? Sucursal.DepositoVentas;

            var chequesFactura = new TrackableCollection<ChequeRecibido>();
            // Only payment methods that have a bank ID are treated as cheques. Each one is matched
            // to a received cheque by bank ID and cheque number.
            foreach (var cheque in fCompra.MediosPago.Where(x => x.ChequeIDBanco.HasValue).ToList())
            {
                var chequeEnElCaso = Context.ChequesRecibidosSet.Where(x => x.ChequeIDBanco == cheque.ChequeIDBanco && x.ChequeNumero == cheque.ChequeNumero).FirstOrDefault();
                chequeEnElCaso.FechaDeposito = DateTime.Now;
                // Every cheque is gathered into one collection, so all of them stay linked to the
                // invoice and all get a deposit date.
                chequesFactura.Add(chequeEnElCaso);
                current.Cheque_Recibido = chequesFactura;
            }

            // Header values are copied field by field onto the tracked entity, so its ID and
            // existing tracking stay in place.
            current.RatioCostoPlaza = fCompra.RatioCostoPlaza;
            current.Descuento1 = fCompra.Descuento1;
            current.Descuento2 = fCompra.Descuento2;
            current.IDProveedor = fCompra.IDProveedor;
            current.EmisorEmpresa = fCompra.EmisorEmpresa;
            current.EmisorNumRegImpositivo = fCompra.EmisorNumRegImpositivo;
            current.EmisorDireccion = fCompra.EmisorDireccion;
            current.FechaVencimiento = fCompra.FechaVencimiento;
            current.FechaDocumento = fCompra.FechaDocumento;
            current.ValorCotizacion = fCompra.ValorCotizacion;
            current.Monto = fCompra.Monto;
            current.TotalImpuestos = fCompra.TotalImpuestos;
            current.TotalDescuentos = fCompra.TotalDescuentos;
            current.TotalFinalIvaIncl = fCompra.TotalFinalIvaIncl;
            current.ImportePendiente = fCompra.ImportePendiente;
            current.IDTerminoPago = fCompra.IDTerminoPago;
            current.IDMoneda = fCompra.IDMoneda;
            current.IDTipoDocumento = fCompra.IDTipoDocumento;

            // Snapshot of the edited payment methods. It is taken before the helpers run and is
            // the list EditarFacturaMovimientoCaja builds new cash movements from.
            var nuevosMP = fCompra.MediosPago.ToList();

            // This step must run before ModificarFacturaCompraLineas. It reads the stored lines to
            // reverse their stock, and the next call deletes those lines.
            ModificarStockAnteriorFacturaCompra(current, fCompra, factData);
            ModificarFacturaCompraLineas(current, fCompra, factData);
            ModificarVencimientosFacturaCompra(current, fCompra, factData);
            ModificarMedioPagoFacturaCompra(current, fCompra, factData);
            EditarFacturaMovimientoCaja(fCompra, factData, nuevosMP);
            GenerateMovimientosStockFactura(current, tipoDoc, depositoEfectivo);

            Context.ApplyChanges(current);
        }

        /// <summary>
        /// Old lines are found by querying on the selection ID rather than through
        /// factAnterior.Lineas. That collection is then cleared so the deleted rows do not stay
        /// attached.
        /// </summary>
        private void ModificarFacturaCompraLineas(FacturaCompra factAnterior, FacturaCompra factNueva, FacturaCompraSelectionData factData)
        {
            foreach (var linea in Context.EmptyFacturaCompraLineaSet.Where(x => x.IDFacturaCompra == factData.ID).ToList())
            {
                Context.DeleteObject(linea);
            }

            factAnterior.Lineas.Clear();

            foreach (var linea in factNueva.Lineas.ToList())
            {
                // New lines are tied to the stored invoice's ID, so they replace the deleted ones
                // under the same parent.
                linea.IDFacturaCompra = factAnterior.ID;
                Context.ApplyChanges(linea);
            }
        }

        /// <summary>
        /// Works the same way as the line replacement, but keys the new due dates on factData.ID
        /// instead of factAnterior.ID.
        /// </summary>
        private void ModificarVencimientosFacturaCompra(FacturaCompra factAnterior, FacturaCompra factNueva, FacturaCompraSelectionData factData)
        {

            foreach (var v in Context.EmptyFacturaCompraVencimientoSet.Where(x => x.IDFacturaCompra == factData.ID).ToList())
            {
                Context.DeleteObject(v);
            }

            factAnterior.Vencimientos.Clear();

            foreach (var v in factNueva.Vencimientos.ToList())
            {
                v.IDFacturaCompra = factData.ID;
                Context.ApplyChanges(v);
            }
        }

        /// <summary>
        /// Reverses the stock effect of the previous version using the stored lines and movements
        /// before they are replaced.
        /// </summary>
        private void ModificarStockAnteriorFacturaCompra(FacturaCompra factAnterior, FacturaCompra factNueva, FacturaCompraSelectionData factData)
        {
            var stockMgr = new StockCommonMgr(Context, CallerUser, Sucursal.Empresa, Sucursal);
            var lineas = Context.EmptyFacturaCompraLineaSet.Where(x => x.IDFacturaCompra == factData.ID).ToList();
            var listaMov = new List<MovimientoStock>(factNueva.LineasReales.Count);
            var dictiUbicaciones = new Dictionary<long, long>();

            var movsStock = Context.EmptyMovimientoStockSet.Where(x => x.IDDocumento == factData.ID).ToList();


            foreach (MovimientoStock movStock in movsStock)
            {
                // Each old movement keeps a note naming its document and is then detached from it.
                // The movements remain as history without belonging to the invoice.
                movStock.Observaciones = "(* " + movStock.Documento.Nombre + ")";
                movStock.Documento = null;
                // Only the first location seen per SKU is kept. Example: movements for SKU 7 at
                // locations 3 and then 5 leave 7 mapped to 3.
                if (!dictiUbicaciones.ContainsKey(movStock.IDSKUEmpresa))
                {
                    dictiUbicaciones.Add(movStock.IDSKUEmpresa, movStock.IDUbicacion);
                }

                Context.ApplyChanges(movStock);
            }

            foreach (var linea in lineas)
            {
                long idSKUEmpresa = linea.IDSKUEmpresa;
                // Lines whose SKU had no previous movement get no reversal. Example: a stored line
                // with SKU 7 and quantity 4 creates an exit of 4 at location 3, using the document
                // type's outgoing stock movement type.
                if (dictiUbicaciones.ContainsKey(idSKUEmpresa))
                {
                    stockMgr.CreateMovimientosStock(
                        new EntityID<SKUEmpresa>(idSKUEmpresa),
                        new EntityID<TipoMovimientoStock>(factNueva.TipoDocumento.IDTipoMovimientoStockSalida.Value),
                        new EntityID<DepositoUbicacion>(dictiUbicaciones[idSKUEmpresa]),
                        (decimal)linea.Cantidad,
                        null,
                        DateTime.Now
                        , "(Extorno Compra) (* Compra " + factNueva.SerieYNroInterno + ")");
                }
            }
        }

        /// <summary>
        /// All stored payment methods for the invoice are deleted. The edited ones are then
        /// re-keyed to the same invoice ID and applied.
        /// </summary>
        private void ModificarMedioPagoFacturaCompra(FacturaCompra factAnterior, FacturaCompra factNueva, FacturaCompraSelectionData factData)
        {
            foreach (var o in Context.EmptyFacturaCompraMedioPagoSet.Where(x => x.IDFacturaCompra == factData.ID).ToList())
            {
                Context.DeleteObject(o);
            }

            var medPagos = new TrackableCollection<FacturaCompraMedioPago>();
            foreach (var a in factNueva.MediosPago.ToList())
            {
                medPagos.Add(a);
            }
            foreach (var a in medPagos)
            {
                a.IDFacturaCompra = factData.ID;
                Context.ApplyChanges(a);
            }
        }

        public void EditarFacturaMovimientoCaja(FacturaCompra factNueva, FacturaCompraSelectionData factData, List<FacturaCompraMedioPago> nuevosMP)
        {
            // The query is not materialized. It is enumerated only in the reversal loop below.
            var facturas = Context.EmptyMovimientoCajaSet.Where(x => x.IDDocumento == factData.ID);

            var tipoDocFactura = factNueva.TipoDocumento;

            if (tipoDocFactura == null)
                throw new ArgumentNullException("tipoDocFactura");

            // The document type must name a cash movement type, because every new cash movement
            // uses it.
            if (!tipoDocFactura.IDTipoMovimientoCaja.HasValue)
                throw new ErrorDeProgramacionException(StringUtils.FormatString("TipoDocFactura.IDTipoMovimientoCaja.HasValue!!! en GenerateMovimientosDeCajaFactura. Asegurese que el tipo de documento {0} está configurado con MUEVE CAJA = SI ", tipoDocFactura.Nombre));

            // Cash movements are rebuilt only when IFacturaMediosPagoSinVales is empty. Otherwise
            // existing movements are left untouched and none are added.
            if (!factNueva.IFacturaMediosPagoSinVales.Any())
            {
                foreach (var movCaja in facturas)
                {
                    //movimiento positivo
                    if (!movCaja.Extornado && movCaja.Monto > 0)
                    {
                        ExtornarMovimientoCaja(new MileLio.Commons.Utils.EntityID<MovimientoCaja>(movCaja.ID), "(Extorno Compra)(* Compra " + factNueva.SerieYNroInterno + ")", true);
                        movCaja.Extornado = true;
                        movCaja.IDDocumento = null;
                        movCaja.Descripcion = "(*" + factData.SerieYNroInterno + ")";
                        Context.ApplyChanges(movCaja);
                    }
                }

                // One cash movement is created per payment method in the snapshot. Each takes its
                // amount, currency, type and exchange rate from that payment method and is booked
                // to the POS accumulating register.
                foreach (var medioPago in nuevosMP)
                {
                    var movCaja = new MovimientoCaja()
                    {
                        IDTipoMovimientoCaja = tipoDocFactura.IDTipoMovimientoCaja.Value,
                        IDDocumento = factData.ID,
                        Descripcion = "Compra " + factNueva.SerieYNroInterno,
                        IDCaja = Pos.IDCajaAcumula.Value,
                        IDArqueoApertura = GetAperturaCajaActual().Item1.ID,
                        IDMoneda = medioPago.ReferenceID((x) => x.Moneda),
                        Monto = medioPago.Monto,
                        IDTipoMedioPago = medioPago.IDTipoMedioPago,
                        FechaHora = DateTime.Now,
                        Extornado = false,
                        Manual = false,
                        Cotizacion = medioPago.ValorCotizacion
                    };
                    Context.ApplyChanges(movCaja);
                }
            }
        }

        /// <summary>
        /// Does nothing for invoices without a supplier. Missing prices are created and changed
        /// ones are updated; nothing is deleted.
        /// </summary>
        private void GuardarPreciosProveedorDeFactura(FacturaCompra fCompra)
        {
            if (!fCompra.IDProveedor.HasValue)
                return;

            // These are product IDs, matched against IDProductoEmpresa. Prices are fetched in one
            // query for the supplier and the invoice currency.
            var idsSKUEmpresa = fCompra.Lineas.Select(x => x.IDSKUProductoTMP).Distinct().ToList();

            // se buscan todos los precios de una.
            var preciosProveedor = Context.EmptyPrecioProveedorSet
                .Where(x => x.IDProveedor == fCompra.IDProveedor
                    && idsSKUEmpresa.Contains(x.IDProductoEmpresa)
                    && x.IDMoneda == fCompra.IDMoneda).ToList();

            foreach (var linea in fCompra.Lineas)
            {
                // The per-line match uses the SKU ID, narrowing the batch fetched by product ID.
                var preciosProveedorLinea = preciosProveedor.Where(x => x.IDSKUEmpresa == linea.IDSKUEmpresa).ToList();
                if (!preciosProveedorLinea.Any())
                {
                    // se creó un sku o productoempresa que no existia, se crea precioproveedor (se crean precioproveedor para los que no tienen y no para los que cambiaron de costo.-
                    var pNuevo = new PrecioProveedor()
                    {
                        IDProveedor = fCompra.IDProveedor.Value,
                        IDSKUEmpresa = linea.IDSKUEmpresa,
                        IDMoneda = fCompra.IDMoneda.Value,
                        Costo = linea.PrecioUnitario,
                        Fecha = DateTime.Today.Date,
                        IDProductoEmpresa = linea.IDSKUProductoTMP
                    };
                    Context.ApplyChanges(pNuevo);
                }
                else
                    if (linea.PrecioUnitario != preciosProveedorLinea.First().Costo)
                {
                    var pExistente = preciosProveedorLinea.First();
                    pExistente.Costo = linea.PrecioUnitario;
                    Context.ApplyChanges(pExistente);
                }
            }

            // Commits the price changes right away, independently of the invoice edit that
            // follows.
            Context.SaveChanges();
        }
    }

}
