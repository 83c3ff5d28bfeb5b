/*
 * Returns the IDs of invoices dated within a range that have no CFE data and are not suspended,
 * narrowed to either manual contingency/offline document modes or CFE/electronic-export modes.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {

        internal List<long> GetFacturasSinFirma(DateTime? fechaDesde, DateTime? fechaHasta, bool facturasDeContingencia)
        {
            // A missing bound falls back to the minimum or maximum date, so the range is open on
            // that side; both ends are inclusive.
            fechaDesde = fechaDesde ?? DateTimeUtil.GetMinDate();
            fechaHasta = fechaHasta ?? DateTimeUtil.GetMaxDate();
            var query = Context.EmptyFacturaSet.Where(f =>
                        f.FechaDocumento >= fechaDesde && f.FechaDocumento <= fechaHasta
                        && f.CFEData == null && f.Suspendida == false);
            // The flag picks one of two mode pairs, so invoices of any other mode are never
            // returned.
            if (facturasDeContingencia)
            {
                query = query.Where(f => f.TipoDocumento.tModo == (int)ModoTipoDocumento.ManualContingencia 
                || f.TipoDocumento.tModo == (int)ModoTipoDocumento.ManualOffLine);
            } else
            {
                query = query.Where(f => f.TipoDocumento.tModo == (int)ModoTipoDocumento.CFE
                || f.TipoDocumento.tModo == (int)ModoTipoDocumento.ModoExportacionElectronica);
            }
            // Projects to IDs and runs the query here, giving an empty list when nothing matches.
            return query.Select(f => f.IDDocumento).ToList();
        }

    }
}
