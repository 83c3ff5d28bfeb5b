/*
 * Hands out table readers bound to one context; each read of SKUEmpresaDAO builds a new reader
 * over that same context.
 */
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>The table readers over a manager's context (StockCommonMgr.DAOFactory).</summary>
    public class DAOFactory
    {
        private readonly MileLioEntities context;

        public DAOFactory(MileLioEntities context)
        {
            this.context = context;
        }

        public SKUEmpresaDAO SKUEmpresaDAO { get { return new SKUEmpresaDAO(context); } }
    }
}
