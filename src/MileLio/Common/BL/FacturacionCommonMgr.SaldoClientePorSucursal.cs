/*
 * Builds a customer's outstanding balance for each branch and currency in the current company.
 * Pending invoice amounts are summed per pair, with return documents counted as negative. Receipt
 * amounts not yet assigned are then subtracted per pair. Each pair is keyed by the branch and
 * currency objects loaded from the configuration managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        public Dictionary<Tuple<SucursalSelectionData, MonedaSelectionData>, decimal> GetSaldoClientePorSucursal(EntityID<Cliente> idCliente)
        {
            // Precondiciones
            if (idCliente == null) throw new ArgumentNullException("idCliente");

            // Calcular el saldo en documentos pendientes
            var q1 = (from x in Context.EmptyFacturaSet
                      where
                          x.ImportePendiente != (decimal)0
                          && x.IDCliente == idCliente.ID
                          && x.Suspendida == false
                          && x.IDEmpresa == Empresa.IDEmpresa
                      select new { x.IDMoneda, x.IDSucursal, x.ImportePendiente, x.TipoDocumento.EsDevolucion });
            var q1p = (from x in q1
                       group x by new { x.IDMoneda, x.IDSucursal } into g
                       select new
                       {
                           g.Key.IDMoneda,
                           g.Key.IDSucursal,
                           TotalPendiente = g.Sum(f => f.ImportePendiente * (f.EsDevolucion ? -1 : 1))
                       })
                      .ToList();

            // Calcular el saldo en recibos pendientes de asignación
            var q2 = (from x in Context.EmptyReciboSet
                      where x.MontoPendienteAsignar != (decimal)0
                      && x.IDCliente == idCliente.ID
                      && x.IDEmpresa == Empresa.IDEmpresa
                      select new { x.IDMoneda, x.IDSucursal, x.MontoPendienteAsignar });
            var q2p = (from x in q2
                       group x by new { x.IDMoneda, x.IDSucursal } into g
                       select new
                       {
                           g.Key.IDMoneda,
                           g.Key.IDSucursal,
                           MontoPendienteAsignar = g.Sum(f => f.MontoPendienteAsignar)
                       })
                      .ToList();

            // Cargar las monedas y sucursales
            var monedas = (new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal)).GetMonedasByFilters(null, null);
            var sucursales = (new SucursalCommonMgr(Context, CallerUser, Empresa, Sucursal)).SearchSucursales(null, null, null, null, null, false, true);

            // Armar la respuesta
            var result = new Dictionary<Tuple<SucursalSelectionData, MonedaSelectionData>, decimal>();

            foreach (var f in q1p)
            {
                // First throws if a branch or currency id from the documents is not in the loaded
                // lists.
                var idSucursal  = sucursales.First(x => x.IDSucursal == f.IDSucursal);
                var idMoneda    = monedas.First(x => x.IDMoneda == f.IDMoneda);

                // Both loops take key components from the same lists, so one pair always reuses
                // the same instances, and the lookup on receipts matches the invoice key.
                var key         = new Tuple<SucursalSelectionData, MonedaSelectionData>(idSucursal, idMoneda);
                // Add cannot hit a duplicate here because grouping yields each pair once, and a
                // null sum becomes 0.
                result.Add(key, f.TotalPendiente.GetValueOrDefault());
            }

            foreach (var r in q2p)
            {
                var idSucursal = sucursales.First(x => x.IDSucursal == r.IDSucursal);
                var idMoneda = monedas.First(x => x.IDMoneda == r.IDMoneda);

                var key = new Tuple<SucursalSelectionData, MonedaSelectionData>(idSucursal, idMoneda);

                decimal monto;
                if (result.TryGetValue(key, out monto))
                {
                    // With 70 pending on invoices and 20 unassigned on receipts, the balance
                    // becomes 50.
                    result[key] = monto - r.MontoPendienteAsignar;
                }
                else
                {
                    // A pair that has receipts but no pending invoices gets a negative balance,
                    // such as -20.
                    result.Add(key, -r.MontoPendienteAsignar);
                }
            }

            // Pairs with no pending documents are left out, and a pair whose amounts cancel still
            // appears with 0.
            return result;
        }
    }
}
