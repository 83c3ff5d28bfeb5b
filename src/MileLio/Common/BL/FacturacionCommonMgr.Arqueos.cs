/*
 * Cash counts are read in two queries. The first gets the filtered counts with their cash register
 * and branch; the second gets the names of their responsible users, which are matched to the
 * counts in memory. The company and the date range always apply, and each other filter is added
 * only when given.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr
    {
        /// <summary>
        /// Cash counts of the company between the dates (inclusive), newest first; by ID, branch,
        /// cash register, responsible user and kind when given. For delivering cash
        /// (isForEntregaCaja) only closings not delivered yet are listed.
        /// </summary>
        public List<ArqueoCajaSelectionData> GetArqueosCaja(EntityID<ArqueoCaja> id, Sucursal sucursal, Caja caja, DateTime fechaDesde, DateTime fechaHasta,
            Usuario usuario, TipoArqueo? tipo, bool isForEntregaCaja)
        {
            long idEmpresa = Empresa.ID;
            // Include loads each count's cash register and branch with it, so the projection after
            // ToList reads their names without further loading. The dates compare with the full
            // time: a fechaHasta at midnight leaves out counts later that day.
            IQueryable<ArqueoCaja> q = Context.EmptyArqueoCajaSet.Include(x => x.Caja.Sucursal)
                .Where(x => x.Caja.Sucursal.IDEmpresa == idEmpresa && x.Fecha >= fechaDesde && x.Fecha <= fechaHasta);
            if (id != null) { long i = id.ID; q = q.Where(x => x.IDArqueoCaja == i); }
            if (sucursal != null) { long i = sucursal.ID; q = q.Where(x => x.Caja.IDSucursal == i); }
            if (caja != null) { long i = caja.ID; q = q.Where(x => x.IDCaja == i); }
            if (usuario != null) { long i = usuario.ID; q = q.Where(x => x.IDUsuarioResponsable == i); }
            if (tipo.HasValue) { int t = (int)tipo.Value; q = q.Where(x => x.tTipoArqueo == t); }
            // This filter stacks with tipo, so asking for delivery together with a tipo other than
            // CIERRE_CAJA returns nothing.
            if (isForEntregaCaja) { int c = (int)TipoArqueo.CIERRE_CAJA; q = q.Where(x => x.tTipoArqueo == c && x.FechaEntrega == null); }

            var arqueos = q.OrderByDescending(x => x.Fecha).ToList();
            var idsUsuarios = arqueos.Select(x => x.IDUsuarioResponsable).Distinct().ToList();
            // User names are fetched once for the distinct responsible IDs rather than per count.
            // GetValue then looks each one up by ID.
            var usuarios = Context.EmptyUsuarioSet.Where(x => idsUsuarios.Contains(x.IDUsuario)).ToDictionary(x => x.IDUsuario, x => x.NombreUsuario);

            return arqueos.Select(x => new ArqueoCajaSelectionData
            {
                ID = x.IDArqueoCaja,
                IDCaja = x.IDCaja,
                NombreCaja = x.Caja.NombreCaja,
                IDSucursal = x.Caja.IDSucursal,
                NombreSucursal = x.Caja.Sucursal.Nombre,
                Fecha = x.Fecha,
                TipoArqueo = x.TipoArqueo,
                EstadoAuditoria = x.EstadoAuditoria,
                NombreUsuario = usuarios.GetValue(x.IDUsuarioResponsable),
                MontoDiferencia = x.MontoDiferencia,
                FechaEntrega = x.FechaEntrega,
                ComentariosEntrega = x.ComentariosEntrega,
                ComentariosAuditoria = x.ComentariosAuditoría,
                Comentarios = x.Comentarios,
                IDAperturaCaja = x.IDAperturaCaja,
                TotalVentasML = x.TotalVentasML,
                FechaPasajeContabilidad = x.FechaPasajeContabilidad,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno
            }).ToList();
        }
    }
}
