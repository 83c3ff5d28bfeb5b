using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using MileLio.Common.BL.Model;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>Members the branch stock lookup (StockCommonMgr.StockSucursalesYReservas) works with.</summary>
    public partial class StockCommonMgr
    {
        /// <summary>The logged-in employee (the caller's user).</summary>
        private EntityID<Empleado> Employee { get { return new EntityID<Empleado>(CallerUser.IDEmpleado); } }

        private DAOFactory DAOFactory { get { return new DAOFactory(Context); } }

        private List<Sucursal> _sucursales;
        /// <summary>The company's branches with their deposits, read once.</summary>
        private List<Sucursal> sucursales
        {
            get
            {
                if (_sucursales == null)
                {
                    long idEmpresa = Empresa != null ? Empresa.ID : Sucursal.IDEmpresa;
                    _sucursales = Context.EmptySucursalSet.Include(x => x.Depositos).Where(x => x.IDEmpresa == idEmpresa).ToList();
                }
                return _sucursales;
            }
        }

        private static double Parse(object valor)
        {
            return Convert.ToDouble(valor, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The other branches that carry the SKU (SKUSucursal), each with its stock of it in the
        /// deposits the employee may use (no keeper, or this employee).
        /// </summary>
        private List<SucursalAlternativa> GetSubSucursalAlternativas(long idEmpleado, long idSucursal, long idSkuEmpresa)
        {
            return Context.EmptySKUSucursalSet.Where(x => x.IDSKUEmpresa == idSkuEmpresa && x.IDSucursal != idSucursal).Select(x => x.IDSucursal).ToList()
                .Select(id => new SucursalAlternativa
                {
                    IDSucursal = id,
                    StockEmpresa = Context.EmptySKUEmpresaUbicacionSet.Where(u => u.IDSKUEmpresa == idSkuEmpresa && u.Ubicacion.Deposito.IDSucursal == id
                        && (u.Ubicacion.Deposito.IDEmpleado == null || u.Ubicacion.Deposito.IDEmpleado == idEmpleado)).Sum(u => (double?)u.Cantidad) ?? 0
                })
                .ToList();
        }

        /// <summary>
        /// Stock of the SKU in the branch's deposits (only public ones, only ones no employee keeps);
        /// null when no location holds it.
        /// </summary>
        private double? RevisarMultiplosDeBultos(long idSkuEmpresa, long idSucursal, bool soloPublicos, bool soloSinEmpleado)
        {
            int publico = (int)DepositoUsoType.Publico;
            var query = Context.EmptySKUEmpresaUbicacionSet.Where(u => u.IDSKUEmpresa == idSkuEmpresa && u.Ubicacion.Deposito.IDSucursal == idSucursal);
            if (soloPublicos) query = query.Where(u => u.Ubicacion.Deposito.tUso == publico);
            if (soloSinEmpleado) query = query.Where(u => u.Ubicacion.Deposito.IDEmpleado == null);
            return query.Sum(u => (double?)u.Cantidad);
        }

        /// <summary>A branch with no deposit stock of a SKU shows its alternative quantity instead.</summary>
        private void ReAsignarSucAlternativa(Dictionary<long, List<ConsultaStock>> table)
        {
            foreach (var cs in table.Values.SelectMany(x => x))
                if (cs.CantOriginalAlternativa != 0 && cs.CantDeposito.GetValueOrDefault() == 0)
                    cs.CantDeposito = cs.CantOriginalAlternativa;
        }

        /// <summary>Adds what dispatch notes (CONFIRMADO, SURTIDO) of the given branches hold of the SKU to their reserved stock.</summary>
        private void AcumularXRemitoRemoto(long idSkuEmpresa, List<long> idsSucursales, Dictionary<long, StockSKUSucursales> retorno,
            StockSKUSucursales.TipoAcumulacion tipoAcumulacion)
        {
            var remitos = SQLDao.Instance.ConsultaStockSKUReservado(Employee.ID, new[] { (int)EstadoRemito.CONFIRMADO, (int)EstadoRemito.SURTIDO });
            foreach (var x in remitos.Where(x => x.IDSKUEmpresa == idSkuEmpresa && idsSucursales.Contains(x.IDSucursal) && retorno.ContainsKey(x.IDSKUEmpresa)))
                retorno[x.IDSKUEmpresa].IncrementRemitoReservadoSaldoOrigen(x.IDSucursal, x.CantEnviar);
        }

        private class SucursalAlternativa
        {
            public long IDSucursal { get; set; }
            public double StockEmpresa { get; set; }
        }
    }
}
