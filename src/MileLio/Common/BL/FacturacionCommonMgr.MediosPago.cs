using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Payment types enabled at the branch (the manager's branch when none is given), with
        /// their company settings. First throws when the branch is not in the set.
        /// </summary>
        internal List<TipoMedioPago> GetTiposMedioPagoSucursalHabilitados(Sucursal sucursal)
        {
            long idSucursal = (sucursal ?? this.Sucursal).ID;
            return Context.EmptySucursalSet
                .Include(x => x.TiposMediosPagoHabilitados.Select(y => y.TiposMediosPagoEmpresa))
                .Where(x => x.IDSucursal == idSucursal)
                .First()
                .TiposMediosPagoHabilitados
                .ToList();
        }
    }
}
