/*
 * Computes, for one client within the current Empresa, a local-currency balance and a total of
 * post-dated cheques. The balance starts from the pending amounts of unsuspended invoices, scaled
 * by each invoice's exchange rate and negated for return documents. It is then reduced by
 * receipts' unassigned amounts, summed per currency and converted to local currency through
 * ProductoCommonMgr.ConvertPrecio. The cheque total adds invoice and receipt payment lines dated
 * after today, converted the same way.
 */
using System;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        /// <summary>
        /// Retorna saldo y saldo de cheques
        /// para el cilente
        /// </summary>
        /// <param name="idCliente"></param>
        /// <returns></returns>
		public Tuple<decimal, decimal> GetSaldoClienteML(EntityID<Cliente> idCliente)
		{
            if (idCliente == null) throw new ArgumentNullException("idCliente");
            // Example: pending 100 at rate 2 gives 200, and a return with pending 50 at rate 1
            // gives -50, so the sum is 150; with no matching rows the nullable Sum yields null and
            // becomes 0.
            var pendFacts = Context.EmptyFacturaSet
                .Where(x => x.ImportePendiente != default(decimal) && x.IDCliente == idCliente.ID
                    && x.Suspendida == false && (x.IDEmpresa == Empresa.ID))
                .Sum(f => f.ImportePendiente * f.ValorCotizacion *
                    (f.TipoDocumento.EsDevolucion ? -1 : 1)) ?? 0m;

            var pendRecs = Context.EmptyReciboSet
                .Where(x => x.MontoPendienteAsignar != 0 && x.IDCliente == idCliente.ID
                    && x.IDEmpresa == Empresa.ID)
                .Select(x => new
                {
                    IDMoneda = x.IDMoneda,
                    MontoPendienteAsignar = x.MontoPendienteAsignar
                });

            // Grouping by currency means ConvertPrecio is called once per currency rather than
            // once per receipt.
            var pendMonedas = pendRecs.GroupBy(x => x.IDMoneda)
                .Select(x => new
                {
                    IDMoneda = x.Key,
                    MontoPendienteAsignar = x.Sum(f => f.MontoPendienteAsignar)
                }).ToList();

            var monLocal = Empresa.IDMonedaLocal;
            var productoMgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);
            // Without a Sucursal, the branch of the first MonedaCotizacion row is used for
            // conversions; First throws if that set is empty.
            var sucId = Sucursal != null ? Sucursal.ID : Context.EmptyMonedaCotizacionSet.Select(x => x.IDSucursal).First();
            foreach (var item in pendMonedas)
            {
                pendFacts -= productoMgr.ConvertPrecio(item.MontoPendienteAsignar, new EntityID<Moneda>((long)item.IDMoneda), new EntityID<Moneda>((long)monLocal), false, new EntityID<Sucursal>(sucId));
            }

            var chequesEnCartera = Context.EmptyFacturaMedioPagoSet
                .Where(x => x.Factura.IDCliente == idCliente.ID && x.ChequeFecha != null
                    && x.ChequeFecha > DateTime.Today && x.Factura.IDEmpresa == Empresa.ID).Select(x => new
                    {
                        Monto = x.Monto,
                        IDMoneda = x.IDMoneda
                    });
            var reciboMedioPagos = Context.EmptyReciboMedioPagoSet
                .Where(x => x.Recibo.IDCliente == idCliente.ID && x.ChequeFecha != null
                    && x.ChequeFecha > DateTime.Today && x.Recibo.IDEmpresa == Empresa.ID).Select(x => new
                    {
                        Monto = x.Monto,
                        IDMoneda = x.IDMoneda
                    });
            decimal ch = 0;
            // ToList runs both queries before any ConvertPrecio call is made.
            foreach (var item in chequesEnCartera.Concat(reciboMedioPagos).ToList())
            {
                ch += productoMgr.ConvertPrecio(item.Monto, new EntityID<Moneda>((long)item.IDMoneda), new EntityID<Moneda>((long)monLocal), false, new EntityID<Sucursal>(sucId));
            }
            // Item1 is the net balance and Item2 is the cheque total, both in local currency.
            return new Tuple<decimal, decimal>(pendFacts, ch);
		} 
    }
}
