/*
 * Lists the lines of stock transfer notes (remitos) that are still waiting to be received. One
 * Entity Framework query picks the company's remitos by state and the optional branch and date
 * filters, loading their deposits, branches and lines. After it runs, each remito becomes one row
 * per line, and each row carries that remito's header data.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class StockCommonMgr
    {
        /// <summary>
        /// The lines of the remitos sent between the branches (when given) and not received yet,
        /// also the confirmed ones not sent yet when asked; from the sending date when given.
        /// </summary>
        public List<SKUsARecibirSelectionData> GetSKUsPendientesRecibir(long? idSucursalOrigen, long? idSucursalDestino, DateTime? fechaDesde, bool includeConfirmado)
        {
            // ENVIADO is always included. With includeConfirmado, CONFIRMADO and SURTIDO are
            // added, so at most these three states pass.
            var estados = new List<int> { (int)EstadoRemito.ENVIADO };
            if (includeConfirmado)
                estados.AddRange(new[] { (int)EstadoRemito.CONFIRMADO, (int)EstadoRemito.SURTIDO });

            // Every result is limited to the current company's remitos, whatever other filters are
            // given.
            long idEmpresa = Empresa.ID;
            // The includes are needed because the projection after ToList reads
            // DepositoOrigen.Sucursal, DepositoDestino.Sucursal and the lines in memory.
            var q = Context.EmptyRemitoSet.Include(x => x.DepositoOrigen.Sucursal).Include(x => x.DepositoDestino.Sucursal)
                .Include(x => x.Lineas.Select(l => l.SKUEmpresa))
                .Where(x => x.IDEmpresa == idEmpresa && estados.Contains(x.tEstado));
            // A null branch id leaves that side unfiltered. Given both, a remito must match origin
            // and destination.
            if (idSucursalOrigen.HasValue) { long id = idSucursalOrigen.Value; q = q.Where(x => x.DepositoOrigen.IDSucursal == id); }
            if (idSucursalDestino.HasValue) { long id = idSucursalDestino.Value; q = q.Where(x => x.DepositoDestino.IDSucursal == id); }
            // A remito not sent yet has no FechaEnviar, so its creation date is compared instead.
            // For example, with fechaDesde on the 1st, an unsent remito created on the 5th is
            // kept.
            if (fechaDesde.HasValue) { var d = fechaDesde.Value; q = q.Where(x => x.FechaEnviar >= d || (x.FechaEnviar == null && x.FechaCreacion >= d)); }

            // A remito with three lines gives three rows that share its header fields. ID is the
            // SKU id, so rows from different remitos can repeat it. A missing destination deposit
            // yields a null destination name.
            return q.ToList().SelectMany(r => r.Lineas.Select(l => new SKUsARecibirSelectionData
            {
                ID = l.IDSKUEmpresa,
                SKUEmpresa = new SKUEmpresaSelectionData { ID = l.IDSKUEmpresa },
                Cantidad = l.CantidadEnviar,
                IDRemito = r.IDDocumento,
                RemitoSerieInterna = r.SerieInterna,
                RemitoNumeroInterno = r.NumeroInterno,
                EstadoRemito = r.EstadoRemito,
                SucursalOrigenNombre = r.DepositoOrigen.Sucursal.Nombre,
                SucursalDestinoNombre = r.DepositoDestino == null ? null : r.DepositoDestino.Sucursal.Nombre,
                FechaEnvio = r.FechaEnviar,
                FechaEstimadaArriboRemito = r.FechaEstimadaArribo,
                FechaEntrega = r.FechaEntregado
            })).ToList();
        }
    }
}
