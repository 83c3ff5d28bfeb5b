/*
 * Lists goods lent to customers (PrestamoMercaderia) from the current company's deposits. Optional
 * filters are the loan, customer, branch, a date range and pending state. Rows are sorted by loan
 * date, oldest first, and projected in the database with branch, company, customer and currency
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr
    {
        /// <summary>
        /// Goods lent to customers from the company's deposits (of the branch when given), by
        /// loan, customer and loan date; only those not fully returned when asked. Unless the
        /// exact times are asked for, the end date takes in its whole last second. Each loan is
        /// one unit of its SKU.
        /// </summary>
        public List<PrestamoMercaderiaSelectionData> GetPrestamosByFilter(EntityID<PrestamoMercaderia> idPrestamo, EntityID<Cliente> clienteID, DateTime? fechaDesde, DateTime? fechaHasta,
            bool soloPendientes, bool usarFechaHoraExacta, EntityID<Sucursal> sucursal)
        {
            // The company is reached through the origin deposit's branch, so each loan belongs to
            // the company of the deposit it left from.
            long idEmpresa = Empresa.ID;
            var q = Context.EmptyPrestamoMercaderiaSet.Where(x => x.DepositoOrigen.Sucursal.IDEmpresa == idEmpresa);
            if (idPrestamo != null) { long id = idPrestamo.ID; q = q.Where(x => x.IDPrestamoMercaderia == id); }
            if (clienteID != null) { long id = clienteID.ID; q = q.Where(x => x.IDCliente == id); }
            if (sucursal != null) { long id = sucursal.ID; q = q.Where(x => x.DepositoOrigen.IDSucursal == id); }
            if (fechaDesde.HasValue) { var d = fechaDesde.Value; q = q.Where(x => x.Fecha >= d); }
            // Both bounds are inclusive. Unless exact times are asked for, 999 ms is added, so for
            // an end at 23:59:59 a loan at 23:59:59.500 is still kept.
            if (fechaHasta.HasValue) { var h = usarFechaHoraExacta ? fechaHasta.Value : fechaHasta.Value.AddMilliseconds(999); q = q.Where(x => x.Fecha <= h); }
            // Only Devuelto is dropped, so any other state counts as pending.
            if (soloPendientes) { int devuelto = (int)EstadoPrestamo.Devuelto; q = q.Where(x => x.tEstado != devuelto); }

            // The projection runs in SQL and reads the navigations there. tEstado is cast to
            // EstadoPrestamo, and Cantidad is fixed at 1 per loan.
            return q.OrderBy(x => x.Fecha).Select(x => new PrestamoMercaderiaSelectionData
            {
                ID = x.IDPrestamoMercaderia,
                Fecha = x.Fecha,
                EstadoPrestamo = (EstadoPrestamo)x.tEstado,
                Comentarios = x.Comentarios,
                UsuarioResponsable = x.UsuarioResponsable.NombreUsuario,
                EmpresaNombre = x.DepositoOrigen.Sucursal.Empresa.Nombre,
                SucursalNroRegistroImpositivo = x.DepositoOrigen.Sucursal.Empresa.NroRegImpositivo,
                IDSucursal = x.DepositoOrigen.IDSucursal,
                Sucursal = x.DepositoOrigen.Sucursal.Nombre,
                SucursalTelefono1 = x.DepositoOrigen.Sucursal.Telefono1,
                SucursalTelefono2 = x.DepositoOrigen.Sucursal.Telefono2,
                SucursalDireccionCalle = x.DepositoOrigen.Sucursal.Direccion.Calle,
                SucursalDireccionNumero = x.DepositoOrigen.Sucursal.Direccion.Numero,
                IDDeposito = x.IDDepositoOrigen,
                Deposito = x.DepositoOrigen.Nombre,
                IDCliente = x.IDCliente,
                ClienteRUT = x.Cliente.NumeroRegistroImpositivo,
                ClienteNombre = x.Cliente.Nombre,
                ClienteEmpresa = x.Cliente.EmpresaCliente,
                IDSKUEmpresa = x.IDSKUEmpresa,
                Cantidad = 1,
                IDMoneda = x.IDMoneda,
                MonedaSimbolo = x.Moneda.Simbolo,
                PrecioUnitario = x.PrecioUnitario
            }).ToList();
        }
    }
}
