/*
 * Invoice payments are selected in a single query. The company, the not-deleted flag and the date
 * range always apply; each other argument adds a Where only when it is given or set. The
 * projection reads the invoice, branch, till, customer, currency, card plan, financial promotion
 * and cheque bank through navigation properties. The result is one flat ConsultaMediosPagoData row
 * per payment, ordered by invoice date and marked as an invoice through EsFactura.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Invoice payments of the company between the dates (whole days), one row each, by branch,
        /// till, customer, till opening, card and payment type when given. Vouchers only with
        /// incluirVales; with promociones only card payments under a financial promotion (of the
        /// selected names, when any), and with soloPendientesDevolverIVA only those whose statement
        /// discount has no VAT refund document yet.
        /// </summary>
        internal List<ConsultaMediosPagoData> ConsultaMediosPago(DateTime fechaDesde, DateTime fechaHasta, EntityID<Sucursal> sucursal, EntityID<Caja> caja,
            EntityID<Cliente> cliente, EntityID<ArqueoCaja> aperturaID, bool incluirVales, EntityID<TarjetaCredito> tarjeta,
            List<string> selectedPromocionesFinancieras, bool soloPendientesDevolverIVA, bool promociones, EntityID<TipoMedioPago> tipoMedioPago)
        {
            long idEmpresa = Empresa.ID;
            // The dates pass through extension helpers on DateTime?, hence the casts. Their
            // results bound FechaDocumento inclusively on both ends.
            DateTime desde = ((DateTime?)fechaDesde).GetDateFloorOrMinDate(), hasta = ((DateTime?)fechaHasta).GetDateCeilingOrMaxDate();
            IQueryable<FacturaMedioPago> q = Context.EmptyFacturaMedioPagoSet
                .Where(x => x.Factura.IDEmpresa == idEmpresa && !x.Factura.Borrado && x.Factura.FechaDocumento >= desde && x.Factura.FechaDocumento <= hasta);
            if (sucursal != null) { long i = sucursal.ID; q = q.Where(x => x.Factura.IDSucursal == i); }
            // The till filter matches the cash register that the invoice's POS accumulates into
            // (IDCajaAcumula).
            if (caja != null) { long i = caja.ID; q = q.Where(x => x.Factura.POS.IDCajaAcumula == i); }
            if (cliente != null) { long i = cliente.ID; q = q.Where(x => x.Factura.IDCliente == i); }
            if (aperturaID != null) { long i = aperturaID.ID; q = q.Where(x => x.Factura.IDArqueoApertura == i); }
            if (tarjeta != null) { long i = tarjeta.ID; q = q.Where(x => x.TarjetaCreditoPlanPagos.IDTarjetaCredito == i); }
            if (tipoMedioPago != null) { long i = tipoMedioPago.ID; q = q.Where(x => x.IDTipoMedioPago == i); }
            // Voucher payments are left out unless incluirVales is set. The check compares
            // tMedioPago with the int value of TipoMPago.Vale.
            if (!incluirVales) { int v = (int)TipoMPago.Vale; q = q.Where(x => x.TipoMedioPago.tMedioPago != v); }
            if (promociones) q = q.Where(x => x.TarjetaCreditoPromocionFinanciera != null);
            // The promotion-name filter applies whenever the list has names, whether or not
            // promociones is set; a payment is kept only if its promotion's name is in the list.
            if (selectedPromocionesFinancieras != null && selectedPromocionesFinancieras.Count > 0)
                q = q.Where(x => selectedPromocionesFinancieras.Contains(x.TarjetaCreditoPromocionFinanciera.Nombre));
            // Pending means no refund document yet and a promotion with both a positive statement
            // discount and a positive PorcentajeAbosrcionPromo. For example, a promotion with a
            // statement discount but 0 in PorcentajeAbosrcionPromo is excluded.
            if (soloPendientesDevolverIVA)
                q = q.Where(x => x.IDDocDevolucionIVAPromo == null && x.TarjetaCreditoPromocionFinanciera.DescuentoEstadoCuenta > 0
                    && x.TarjetaCreditoPromocionFinanciera.PorcentajeAbosrcionPromo > 0);

            // IDMoneda and the external-authorization flag become 0 and false when the payment has
            // none. ID and IDFacturaMedioPago both carry the payment key.
            return q.OrderBy(x => x.Factura.FechaDocumento).Select(x => new ConsultaMediosPagoData
            {
                ID = x.IDFacturaMediopago,
                IDFacturaMedioPago = x.IDFacturaMediopago,
                EsFactura = true,
                IDDocumento = x.IDFactura,
                DocumentoNro = x.Factura.NumeroInterno,
                DocumentoSerie = x.Factura.SerieInterna,
                EsDevolucion = x.Factura.TipoDocumento.EsDevolucion,
                Fecha = x.Factura.FechaDocumento,
                IDSucursal = x.Factura.IDSucursal,
                Sucursal = x.Factura.Sucursal.Nombre,
                Caja = x.Factura.POS.CajaAcumula.NombreCaja,
                Cliente = x.Factura.Cliente.Nombre,
                IDMoneda = x.IDMoneda ?? 0,
                Moneda = x.Moneda.Simbolo,
                Cotizacion = x.ValorCotizacion,
                VentaSinSigno = x.Monto,
                TipoMedioPago = x.TipoMedioPago.Nombre,
                TipoMedioPagoTipo = (TipoMPago)x.TipoMedioPago.tMedioPago,
                IDTarjetaCredito = x.TarjetaCreditoPlanPagos.IDTarjetaCredito,
                TarjetaCredito = x.TarjetaCreditoPlanPagos.TarjetaCredito.Nombre,
                Cuotas = x.TarjetaCreditoPlanPagos.Cuotas,
                TarjetaCredito_Externa = x.TarjetaCreditoAutorizacionExterna ?? false,
                TarjetaCredito_Lote = x.TarjetaCreditoLote,
                TarjetaCredito_Ticket = x.TarjetaCreditoNroTicket,
                TarjetaCredito_UltDigitos = x.TarjetaCreditoNumero,
                TarjetaCredito_Autorizacion = x.TarjetaCreditoAutorizacion,
                PromocionFinanciera = x.TarjetaCreditoPromocionFinanciera.Nombre,
                Banco = x.TarjetaCreditoPromocionFinanciera.Banco.Nombre,
                DescuentoEstadoCuenta = x.TarjetaCreditoPromocionFinanciera.DescuentoEstadoCuenta,
                DescuentoEnFactura = x.TarjetaCreditoPromocionFinanciera.DescuentoEnFactura,
                TopeReinetgro = x.TarjetaCreditoPromocionFinanciera.TopeReintegro,
                PorcentajeAbosrcionPromo = x.TarjetaCreditoPromocionFinanciera.PorcentajeAbosrcionPromo,
                InteresesTotalSinSigno = x.TarjetaCreditoMontoInteres,
                InteresesBancoSinSigno = x.TarjetaCreditoMontoAbsInteresBanco,
                InteresesEmpresaSinSigno = x.TarjetaCreditoMontoAbsInteresEmpresa,
                MontoDescuentoFacturaSinSigno = x.TarjetaCreditoMontoDtoFactura,
                MontoDescuentoEstadoCtaSinSigno = x.TarjetaCreditoMontoDtoEstadoCta,
                TarjetaCreditoIDDocDevIVAPromo = x.IDDocDevolucionIVAPromo,
                ChequeNumero = x.ChequeNumero,
                ChequeSerie = x.ChequeSerie,
                ChequeTitular = x.ChequeTitular,
                ChequeVencimiento = x.ChequeFecha,
                ChequeBancoNombre = x.ChequeBanco.Nombre
            }).ToList();
        }
    }
}
