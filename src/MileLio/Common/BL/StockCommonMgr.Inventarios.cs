using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr
    {
        /// <summary>
        /// Stock counts of the company, newest first: of the branch and deposit when given, of the
        /// responsible users whose user name contains the text, only the open ones (no end date)
        /// when asked; with the expected and counted totals of their SKUs.
        /// </summary>
        public List<InventarioSelectionData> GetInventariosByFilter(string usuario, EntityID<Sucursal> idSucursal, EntityID<Deposito> idDeposito, bool soloNoFinalizados)
        {
            long idEmpresa = Empresa.ID;
            var q = Context.EmptyInventarioSet.Where(x => x.Deposito.Sucursal.IDEmpresa == idEmpresa);
            if (idSucursal != null) { long id = idSucursal.ID; q = q.Where(x => x.Deposito.IDSucursal == id); }
            if (idDeposito != null) { long id = idDeposito.ID; q = q.Where(x => x.IDDeposito == id); }
            if (!string.IsNullOrWhiteSpace(usuario)) q = q.Where(x => x.UsuarioResponsable.NombreUsuario.Contains(usuario));
            if (soloNoFinalizados) q = q.Where(x => x.FechaFin == null);

            return q.OrderByDescending(x => x.FechaInicio).Select(x => new InventarioSelectionData
            {
                ID = x.IDInventario,
                FechaInicio = x.FechaInicio,
                FechaFin = x.FechaFin,
                FechaCreacion = x.FechaCreacion,
                NombreUsuario = x.UsuarioResponsable.NombreUsuario,
                NombreDeposito = x.Deposito.Nombre,
                Sucursal = x.Deposito.Sucursal.Nombre,
                Dato6 = x.Dato6,
                CantidadTeorica = x.SKUs.Sum(s => (double?)s.CantidadTeorica) ?? 0,
                CantidadContada = x.SKUs.Sum(s => (double?)s.CantidadContada) ?? 0
            }).ToList();
        }

        /// <summary>The SKUs of a stock count with their expected and counted quantities.</summary>
        public List<InventarioSKUSelectionData> GetInventarioSKUs(EntityID<Inventario> idInventario)
        {
            long id = idInventario.ID;
            return Context.EmptyInventarioSKUSet.Where(x => x.IDInventario == id).Select(x => new InventarioSKUSelectionData
            {
                ID = x.IDInventarioSKU,
                IDSKUEmpresa = x.IDSKUempresa,
                CodigoBarras = x.SKUEmpresa.CodigosBarras.Where(c => c.EsInterno).Select(c => c.CodigoBarras).FirstOrDefault(),
                CantidadTeorica = x.CantidadTeorica,
                CantidadContada = x.CantidadContada,
                Inventario = new InventarioSelectionData { ID = x.IDInventario }
            }).ToList();
        }
    }
}
