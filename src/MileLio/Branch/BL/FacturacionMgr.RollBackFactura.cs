/*
 * Reverses a recorded invoice and then deletes it, undoing each side effect it left behind. The
 * effects undone are employee monthly allowances, loyalty points, cash and stock movements,
 * vouchers it sold, generated or consumed, and links to invoices it annulled or was annulled by.
 * Every change is only registered on the shared Context through ApplyChanges, DeleteObject,
 * CreateMovimientoCaja or CreateMovimientosStock, and nothing here saves, so the caller persists
 * the whole rollback in one save. A smaller helper resolves the counter-document type configured
 * for a document type.
 */
using System;
using System.Data;
using System.Linq;
using System.Transactions;
using System.Data.Entity;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Entities;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Throws EntityNotFoundException when the ID matches no invoice. Throws BusinessException
        /// when the invoice is printed and not manual, when it belongs to another register opening
        /// and borrarFacturaOtraCaja is false, or when a voucher it sold or generated is already
        /// used. The voucher checks run only after the cash, stock, points and voucher reversals
        /// have been registered on the Context.
        /// </summary>
        internal void RollBackFactura(EntityID<Factura> factura, bool borrarFacturaOtraCaja = false)
        {
            // Customer, vouchers and forms are loaded eagerly in the same query because later
            // steps test Cliente's type and read both vouchers; SingleOrDefault throws if more
            // than one invoice matches the ID.
            var facturaRemove = Context.EmptyFacturaSet
                                       .Include(x => x.Cliente)
                                       .Include(x => x.ValeAutoGenerado)
                                       .Include(x => x.ValeVendido)
                                       .Include(x => x.Formularios)
                                       .SingleOrDefault(x => x.IDDocumento == factura.ID);

            if (facturaRemove == null)
            {
                throw new EntityNotFoundException(typeof(Factura), factura.ID);
            }

            // Lines with their applied promotions are loaded only when not already present; the
            // employee branch below reads Lineas and depends on this load.
            Context.LoadPropertiesIfNull(facturaRemove, x => x.Lineas[0].PromocionesAplicadas);

            // These collections are read or cleared further down (FacturasContraDocumento and
            // Remitos), so they must be loaded before those steps run.
            Context.LoadPropertiesIfNull(facturaRemove, x => x.FacturasContraDocumento);
            Context.LoadPropertiesIfNull(facturaRemove, x => x.Remitos);
            Context.LoadPropertiesIfNull(facturaRemove, x => x.MediosPagoDevuelveIVA);

            // Only manually entered invoices, or invoices whose preprinted series and number is
            // null, empty or whitespace, may be rolled back.
            if (!facturaRemove.IngresoManual && !StringUtils.IsNullOrWhiteSpace(facturaRemove.SerieYNroPreimpreso))
            {
                throw new BusinessException(Messages.RollBackFactura_SoloManualesONoImpresas);
            }

            // The current register opening is compared with the invoice's own opening to decide
            // whether it was issued in this register session.
            var arqueoApertura = GetAperturaCajaActual();
            // && binds tighter than ||, so having no open register always throws, even with the
            // flag. Example: current opening 10, invoice opening 7, flag false throws; the same
            // with flag true continues.
            if (arqueoApertura == null || arqueoApertura.Item1.ID != facturaRemove.IDArqueoApertura && !borrarFacturaOtraCaja)
            {
                throw new BusinessException(Messages.RollbackFactura_BorrarFacturaDeOtraCaja);
            }

            //si es una cta cte le devuelvo las unidades y el monto al empleado
            if (facturaRemove.Cliente is Empleado)
            {
                // For an employee on current account, the invoiced units go back to the monthly
                // unit allowance, and the invoice total is converted from the invoice currency to
                // the company currency and added back to the monthly amount allowance.
                var emple = new GenericCommonMgr(Context, CallerUser, Empresa, Sucursal).GetEmpleadoByID(facturaRemove.Cliente.IDCliente);
                emple.UnidadesRestantesMes += facturaRemove.TotalArticulos;
                var prodMgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);
                emple.MontoRestanteMes += prodMgr.ConvertPrecio(facturaRemove.TotalFinalIVAIncl,
                    IDsHelper.GetReferenceEntityID(facturaRemove, x => x.Moneda), IDsHelper.GetEntityID(Empresa.Moneda));

                // Each line's product is loaded so the per-management-unit sums below can read
                // IDUnidadGestion.
                foreach (var linea in facturaRemove.Lineas)
                {
                    Context.LoadPropertiesIfNull(linea, x => x.SKUEmpresa.ProductoEmpresa.Producto);
                }

                foreach (var lim in emple.EMPLEADO_LIMITES_UG)
                {
                    // Each limit gets back the quantities of the lines whose product is in its
                    // management unit. Example: lines of 2 and 3 in unit U add 5 to U's limit, and
                    // a limit with no matching lines adds 0.
                    lim.UnidadesRestantesMes += facturaRemove.Lineas.Where(x => x.SKUEmpresa.ProductoEmpresa.Producto.IDUnidadGestion == lim.IDUnidadGestion).Sum(x => x.Cantidad);
                    Context.ApplyChanges(lim);
                }

                Context.ApplyChanges(emple);
            }

            // ToList materializes the loyalty movements before iterating, so the movements created
            // inside the loop are not part of the loop.
            Context.EmptyMovimientoFidelizacionSet.Where(x => x.IDDocumento == factura.ID).ToList().ForEach(
                delegate (MovimientoFidelizacion movFidelizacion)
                {
                    // The original movement is tagged with the invoice's internal number and
                    // detached. A compensating movement with negated points is dated now and has
                    // no document, so 50 earned points produce a -50 movement.
                    movFidelizacion.Observaciones += StringUtils.FormatString("(*{0})", facturaRemove.SerieYNroInterno);
                    movFidelizacion.IDDocumento = null; //desvinculo de la factura anterior
                    MovimientoFidelizacion movFidelizacionNew = new MovimientoFidelizacion
                                                                    {
                                                                        IDCliente = movFidelizacion.IDCliente,
                                                                        IDFidelizacionCliente = movFidelizacion.IDFidelizacionCliente,
                                                                        Fecha = DateTime.Now,
                                                                        Puntos =  -1 * movFidelizacion.Puntos,
                                                                        IDEmpresa = Sucursal.IDEmpresa,
                                                                        IDSucursal = Sucursal.IDSucursal,
                                                                        IDDocumento = null
                                                                    };

                    Context.ApplyChanges(movFidelizacionNew);
                });

            //extorno el/los movimiento/s de caja asociado/s a la factura
            Context.EmptyMovimientoCajaSet.Where(x => x.IDDocumento == factura.ID).ToList().ForEach(
                delegate (MovimientoCaja movCaja)
                {
                    // The tag is appended before the reversal copies the description. Example:
                    // "Venta" becomes "Venta(*F1)" on the original and "(Extorno) Venta(*F1)" on
                    // the reversal.
                    movCaja.Descripcion += StringUtils.FormatString("(*{0})", facturaRemove.SerieYNroInterno);
                    movCaja.IDFacturaMedioPago = null; //desvinculo de la factura anterior
                    // The reversal copies type, register, currency, payment method, document, plan
                    // and receipt number, and negates Monto so the register total for this invoice
                    // nets to zero.
                    MovimientoCaja newMovCaja = new MovimientoCaja
                    {
                        IDTipoMovimientoCaja = movCaja.IDTipoMovimientoCaja,
                        IDCaja = movCaja.IDCaja,
                        IDMoneda = movCaja.IDMoneda,
                        IDTipoMedioPago = movCaja.IDTipoMedioPago,
                        IDDocumento = movCaja.IDDocumento,
                        IDFacturaMedioPago = null,
                        IDPlanPagos = movCaja.IDPlanPagos,
                        Monto = -movCaja.Monto,
                        Descripcion = "(Extorno) " + movCaja.Descripcion,
                        FechaHora = DateTime.Now,
                        IDTipoDocVale = movCaja.IDTipoDocVale,
                        NroComprobante = movCaja.NroComprobante
                    };

                    CreateMovimientoCaja(newMovCaja);
                });

            //aca hacer anulacion de stock provocada por factura
            var movs = Context.EmptyMovimientoStockSet.Where(x => x.IDDocumento == factura.ID).ToList();
            // Stock movements are tagged before their copies are built, so each reversal's
            // Observaciones carries the same tag after the "(Extorno) " prefix.
            movs.ForEach(x => x.Observaciones += StringUtils.FormatString(" (*{0})", facturaRemove.SerieYNroInterno));

            // One reversal per original stock movement is passed to CreateMovimientosStock in a
            // single call, each with its quantity negated and the date set to now.
            var smgr = new StockCommonMgr(Context, CallerUser, Sucursal.Empresa, Sucursal);
            smgr.CreateMovimientosStock(movs.Select(movStock => new MovimientoStock
            {
                Cantidad = -movStock.Cantidad,
                IDTipoMovimiento = movStock.IDTipoMovimiento,
                IDSKUEmpresa = movStock.IDSKUEmpresa,
                IDDocumento = movStock.IDDocumento,
                IDUsrResponsable = movStock.IDUsrResponsable,
                IDUbicacion = movStock.IDUbicacion,
                Fecha = DateTime.Now,
                Observaciones = "(Extorno) " + movStock.Observaciones,
                IDSucursal = movStock.IDSucursal
            }).ToList());
            //fin de hacer anulacion de stock provocada por factura

            //si se devolvio un vale se corrige el movimiento de caja
            if (facturaRemove.ValeVendido != null)
            {
                //actualizo descripcion del movimiento para reflejar que se devolvio el vale
                var movCajaValeVendido = Context.EmptyMovimientoCajaSet.SingleOrDefault(x => x.IDDocumento == facturaRemove.ValeVendido.ID);
                // Only the sold voucher's own cash movement is reversed here, with its amount
                // negated. SingleOrDefault throws if several movements reference the voucher's ID,
                // and nothing happens if none does.
                if (movCajaValeVendido != null)
                {
                    movCajaValeVendido.Descripcion += StringUtils.FormatString("(*{0})", facturaRemove.SerieYNroInterno);

                    MovimientoCaja newMovCaja = new MovimientoCaja()
                    {
                        IDTipoMovimientoCaja = movCajaValeVendido.IDTipoMovimientoCaja,
                        IDCaja = movCajaValeVendido.IDCaja,
                        IDMoneda = movCajaValeVendido.IDMoneda,
                        IDTipoMedioPago = movCajaValeVendido.IDTipoMedioPago,
                        IDDocumento = movCajaValeVendido.IDDocumento,
                        IDFacturaMedioPago = null,
                        Monto = -movCajaValeVendido.Monto,
                        Descripcion = "(Extorno) " + movCajaValeVendido.Descripcion,
                        FechaHora = DateTime.Now,
                        IDTipoDocVale = movCajaValeVendido.IDTipoDocVale,
                        NroComprobante = movCajaValeVendido.NroComprobante
                    };

                    CreateMovimientoCaja(newMovCaja);
                }
            }

            //si se devolvio un vale autogenerado se corrige el movimiento de caja (relacionado con el mp del vale)
            if (facturaRemove.ValeAutoGenerado != null)
            {
                //actualizo descripcion del movimiento para reflejar que se devolvio el vale
                MovimientoCaja movCajaVale = Context.EmptyMovimientoCajaSet.SingleOrDefault(x => x.IDDocumento == facturaRemove.ValeAutoGenerado.ID);
                if (movCajaVale != null)
                {
                    movCajaVale.Descripcion += StringUtils.FormatString("(*{0})", facturaRemove.SerieYNroInterno);

                    MovimientoCaja newMovCaja = new MovimientoCaja()
                    {
                        IDTipoMovimientoCaja = movCajaVale.IDTipoMovimientoCaja,
                        IDCaja = movCajaVale.IDCaja,
                        IDMoneda = movCajaVale.IDMoneda,
                        IDTipoMedioPago = movCajaVale.IDTipoMedioPago,
                        IDDocumento = movCajaVale.IDDocumento,
                        IDFacturaMedioPago = null,
                        Monto = -movCajaVale.Monto,
                        Descripcion = "(Extorno) " + movCajaVale.Descripcion,
                        FechaHora = DateTime.Now,
                        IDTipoDocVale = movCajaVale.IDTipoDocVale
                    };

                    CreateMovimientoCaja(newMovCaja);
                }
            }

            //actualizo TODOS los vales que hayan sido vinculados a la factura a borrar para reflejar que ya no fueron utilizados
            foreach (var vale in Context.EmptyFacturaMedioPagoSet.Where(x => x.IDFactura == factura.ID && x.TipoMedioPago.tMedioPago == (int)TipoMPago.Vale).Select(x => x.Vale).ToList())
            {
                // Tracking starts before the edits so ApplyChanges records them. Clearing the use
                // date and the payment link returns each voucher spent on this invoice to unused.
                vale.StartTracking();
                vale.FechaUso = null;
                vale.IDFacturaMedioPagoUso = null;
                Context.ApplyChanges(vale);
            }

            // The customer's loyalty record is loaded together with its card, because the card
            // drives the currency-to-points conversion.
            var fidelizacion = Context.EmptyFidelizacionClienteSet.Include(x => x.TarjetaFidelizacion).Where(x => x.IDFidelizacionCliente == facturaRemove.IDFidelizacionCliente).FirstOrDefault();
            if (fidelizacion != null)
                {
                fidelizacion.StartTracking();
                Moneda factMoneda = Context.EmptyMonedaSet.Where(x => x.IDMoneda == facturaRemove.IDMoneda).FirstOrDefault();
                // The points for discount plus final total are removed (last argument true), then
                // the points for the discount alone are added back (false).
                // DescuentoTotalPuntosIVAInc must have a value, and the invoice currency must
                // exist.
                fidelizacion.Puntos = fidelizacion.Puntos - new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertMonedaToPuntos(facturaRemove.DescuentoTotalPuntosIVAInc.Value + facturaRemove.TotalFinalIVAIncl, factMoneda.GetEntityID(), fidelizacion.TarjetaFidelizacion, true);
                fidelizacion.Puntos = fidelizacion.Puntos + new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).ConvertMonedaToPuntos(facturaRemove.DescuentoTotalPuntosIVAInc.Value, factMoneda.GetEntityID(), fidelizacion.TarjetaFidelizacion, false);
                Context.ApplyChanges(fidelizacion);
            }

            //actualizo el campo IDFacturaAnulacion en aquellas facturas asociadas (por una contramarcha) a la factura a borrar
            foreach (var fact in facturaRemove.FacturasContraDocumento.ToList())
            {
                // Invoices that recorded this one as their annulment lose that link before it is
                // deleted.
                fact.StartTracking();
                fact.IDFacturaAnulacion = null;
                Context.ApplyChanges(fact);
            }

            // A sold voucher already used cannot be undone; an unused one is deleted with the
            // invoice.
            if (facturaRemove.ValeVendido != null)
            {
                //si el vale esta utilizado => tiro error
                if (facturaRemove.ValeVendido.Utilizado)
                {
                    throw new BusinessException(Messages.RollbackFactura_ValeVendidoUtilizado);
                }

                //elimino vale vendido
                Context.DeleteObject(facturaRemove.ValeVendido);
            }

            if (facturaRemove.ValeAutoGenerado != null)
            {
                //si el vale esta utilizado => tiro error
                if (facturaRemove.ValeAutoGenerado.Utilizado)
                {
                    throw new BusinessException(Messages.RollbackFactura_ValeAutogeneradoUtilizado);
                }

                //elimino vale autogenerado
                Context.DeleteObject(facturaRemove.ValeAutoGenerado);
            }

            //desasocio los remitos asociados a la factura y la borro del dbset
            facturaRemove.Remitos.Clear();

            // If this invoice annulled another one, that invoice's Extornada flag is reset, but
            // only when it is currently true.
            if (facturaRemove.IDFacturaAnulacion != null)
            {
                var facturaAnulacion = Context.EmptyFacturaSet.Where(x => x.IDDocumento == facturaRemove.IDFacturaAnulacion.Value && x.Extornada == true).FirstOrDefault();
                if (facturaAnulacion != null)
                {
                    facturaAnulacion.Extornada = false;
                    Context.ApplyChanges(facturaAnulacion);
                }
            }

            // The invoice is deleted last, after every related record has been detached, reversed
            // or deleted above.
            Context.DeleteObject(facturaRemove);
        }

        /// <summary>
        /// Returns the counter-document type with its authorized roles loaded, and throws
        /// ArgumentNullException for a null argument. BusinessException is thrown only when no
        /// document type has the given ID; a type that exists but has no counter-document returns
        /// null.
        /// </summary>
        internal TipoDocumento GetTipoDocumentoContraDocumento(EntityID<TipoDocumento> tipoDoc)
        {
            if (tipoDoc == null)
            {
                throw new ArgumentNullException("tipoDoc");
            }

            var contraDocumento = Context.EmptyTipoDocumentoSet
                                         .Include(x => x.TipoDocContraDoc)
                                         .Include(x => x.TipoDocContraDoc.RolesAutorizados)
                                         .SingleOrDefault(x => x.IDTipoDocumento == tipoDoc.ID);

            if (contraDocumento == null)
            {
                throw new BusinessException("!!!El tipo de documento no tiene un contradocumento asociado");
            }

            return contraDocumento.TipoDocContraDoc;
        }
    }
}
