using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr
    {
        /// <summary>The stock movement types that are not deleted, by name.</summary>
        internal List<TipoMovimientoStock> GetAllTipoMovimientoStock()
        {
            return Context.EmptyTipoMovimientoStockSet.OrderBy(x => x.Nombre).ToList();
        }
    }
}
