/*
 * Cancels a sales ticket's side effects and summarises its card payments. For each loyalty
 * movement and each cash movement on the ticket, the original is tagged with the ticket's series
 * and internal number, unlinked from the ticket, and matched by a new movement with the opposite
 * sign. Stock movements are only tagged. GetDescripcionMP lists non-externally-authorised
 * credit-card payments, then marks the invoice for deletion in Context.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Runtime;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons;

namespace MileLio.Branch.BL
{
    public partial class FacturacionMgr:BranchBLManager
    {
        /// <summary>
        /// Works on facturaRemove's already-loaded movement collections; new records go through
        /// Context.ApplyChanges or CreateMovimientoCaja.
        /// </summary>
        private void AnularTicket(Factura facturaRemove, long? idFacturaAnulacion)
        {
            var factura = facturaRemove.GetEntityID();

            //Extorno de fidelización
            foreach (var movFidelizacion in facturaRemove.MovimientosFidelizacion)
            {
                // Appends the ticket's series and internal number as "(*value)" so the original
                // entry shows which ticket it came from.
                movFidelizacion.Observaciones += StringUtils.FormatString("(*{0})", facturaRemove.SerieYNroInterno);
                movFidelizacion.IDDocumento = null;

                // The counter-entry negates the points (120 becomes -120), is dated now, and
                // belongs to the current branch and company.
                var movFidelizacionExt = new MovimientoFidelizacion
                {
                    IDCliente = movFidelizacion.IDCliente,
                    IDFidelizacionCliente = movFidelizacion.IDFidelizacionCliente,
                    Fecha = DateTime.Now,
                    Puntos = -1 * movFidelizacion.Puntos,
                    IDEmpresa = Sucursal.IDEmpresa,
                    IDSucursal = Sucursal.IDSucursal,
                    IDDocumento = null
                };

                Context.ApplyChanges(movFidelizacionExt); // Grabo extorno de movimiento fidelización
            }

            //Extorno de medio de pago
            foreach (var movCaja in facturaRemove.MovimientosCaja)
            {
                // Tagged before the copy below, so the reversal's description also carries the
                // tag.
                movCaja.Descripcion += StringUtils.FormatString("(*{0})", facturaRemove.SerieYNroInterno);
                movCaja.IDFacturaMedioPago = null;

                // Copies the original's fields but negates Monto (50 becomes -50) and prefixes the
                // description with "(Extorno) ".
                var movCajaExt = new MovimientoCaja
                {
                    IDTipoMovimientoCaja = movCaja.IDTipoMovimientoCaja,
                    IDCaja = movCaja.IDCaja,
                    IDMoneda = movCaja.IDMoneda,
                    IDTipoMedioPago = movCaja.IDTipoMedioPago,
                    IDDocumento = movCaja.IDDocumento,
                    IDFacturaMedioPago =null,
                    IDPlanPagos = movCaja.IDPlanPagos,
                    Monto = movCaja.Monto * -1,
                    Descripcion = "(Extorno) " + movCaja.Descripcion,
                    FechaHora = DateTime.Now,
                    IDTipoDocVale = movCaja.IDTipoDocVale,
                    NroComprobante = movCaja.NroComprobante
                };
                CreateMovimientoCaja(movCajaExt);
            }

            // Extorno de stock 
            foreach (var stockMov in facturaRemove.MovimientosStock)
            {
                // Stock gets no counter-movement here, only the tag, with a leading space unlike
                // the other two.
                stockMov.Observaciones += StringUtils.FormatString(" (*{0})", facturaRemove.SerieYNroInterno);
            }
        }

        private string GetDescripcionMP(Factura x)
        {
            string descripcionMP = "";
            // Loads the lines' applied promotions if still null, before the invoice is deleted
            // below.
            Context.LoadPropertiesIfNull(x, y => y.Lineas[0].PromocionesAplicadas);
            //Recorro la descripción de los medios de pago.
            foreach (var fmp in x.MediosPago.Where(p =>p.TipoMPago == TipoMPago.TarjetaCredito && p.TarjetaCreditoAutorizacionExterna== false))
            {
                // Each qualifying payment adds one line "symbol amount - description".
                descripcionMP += fmp.MonedaSimbolo + " " + fmp.Monto.ToString() + " - " + fmp.Descripcion + Environment.NewLine;
            }
            // The text is built before the delete, so the returned text is unaffected by removing
            // x.
            Context.DeleteObject(x);
            return descripcionMP;
        }
    }
}
