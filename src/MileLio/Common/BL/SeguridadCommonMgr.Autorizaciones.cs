/*
 * Reads authorization records for display. GetAutorizaciones filters the company's records by date
 * range and by optional users and audit state. GetAutorizacionesFactura finds the records tied to
 * one invoice or its lines. Both pass the loaded list to ToSelectionData, which builds its
 * line-to-invoice map, invoice series and numbers, and auditor names with one query each instead
 * of one per row, then assembles the rows in memory.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class SeguridadCommonMgr
    {
        /// <summary>
        /// Authorizations given at the POSs of the company between the dates (whole days), by the
        /// authorizing user, the user logged in and the audit state when given; newest first.
        /// </summary>
        public List<AutorizacionSelectionData> GetAutorizaciones(DateTime? fechaDesde, DateTime? fechaHasta, long? idUsuarioAutorizaAccion, long? idUsuarioAutorizaSistema,
            EstadoAuditoriaAutorizacion? estado)
        {
            long idEmpresa = Empresa.ID;
            // Both bounds are inclusive in the comparison below.
            DateTime desde = fechaDesde.GetDateFloorOrMinDate(), hasta = fechaHasta.GetDateCeilingOrMaxDate();
            // The company is reached through the POS's branch, so an authorization whose POS or
            // branch is missing matches no company and drops out.
            IQueryable<Autorizacion> q = Context.EmptyAutorizacion.Include(x => x.POS.Sucursal)
                .Where(x => x.POS.Sucursal.IDEmpresa == idEmpresa && x.FechaCreacion >= desde && x.FechaCreacion <= hasta);
            // Each optional filter copies its value into a local, so the query sees a plain long.
            // A null argument adds no filter, and the filters that are added all have to match.
            if (idUsuarioAutorizaAccion.HasValue) { long i = idUsuarioAutorizaAccion.Value; q = q.Where(x => x.IDUsuarioAutorizaAccion == i); }
            if (idUsuarioAutorizaSistema.HasValue) { long i = idUsuarioAutorizaSistema.Value; q = q.Where(x => x.IDUsuarioAutorizaSistema == i); }
            // The audit state is stored as an int, so the enum is compared by its numeric value.
            if (estado.HasValue) { int e = (int)estado.Value; q = q.Where(x => x.EstadoAuditoria == e); }
            return ToSelectionData(q.OrderByDescending(x => x.FechaCreacion).ToList());
        }

        /// <summary>
        /// Authorizations bound to the invoice or to any of its lines.
        /// </summary>
        public List<AutorizacionSelectionData> GetAutorizacionesFactura(long idDocumento)
        {
            // The class names are the EntityName values that link an authorization to its target,
            // so renaming Factura or FacturaLinea would stop matching stored rows.
            string factura = typeof(Factura).Name, linea = typeof(FacturaLinea).Name;
            // Line IDs are fetched first so that one query can match authorizations on the invoice
            // or on any of its lines.
            var idsLineas = Context.EmptyFacturaLineaSet.Where(x => x.IDFacura == idDocumento).Select(x => x.IDFacturaLinea).ToList();
            // The records are listed oldest first here, while GetAutorizaciones lists newest
            // first.
            var autorizaciones = Context.EmptyAutorizacion.Include(x => x.POS.Sucursal)
                .Where(x => (x.EntityName == factura && x.IDEntidad == idDocumento) || (x.EntityName == linea && idsLineas.Contains(x.IDEntidad)))
                .OrderBy(x => x.FechaCreacion).ToList();
            return ToSelectionData(autorizaciones);
        }

        // Rows as the grid shows them: the invoice's series and number for authorizations bound to
        // an invoice or to one of its lines, the auditing user's name.
        private List<AutorizacionSelectionData> ToSelectionData(List<Autorizacion> autorizaciones)
        {
            string factura = typeof(Factura).Name, linea = typeof(FacturaLinea).Name;
            var idsFacturas = autorizaciones.Where(x => x.EntityName == factura).Select(x => x.IDEntidad).ToList();
            var idsLineas = autorizaciones.Where(x => x.EntityName == linea).Select(x => x.IDEntidad).ToList();
            // Maps each referenced line to its invoice, so a line authorization can show the
            // invoice's series and number.
            var facturaDeLinea = Context.EmptyFacturaLineaSet.Where(x => idsLineas.Contains(x.IDFacturaLinea))
                .ToDictionary(x => x.IDFacturaLinea, x => x.IDFacura);
            // Invoice IDs come from both direct invoice authorizations and the invoices that own
            // the referenced lines. A repeated ID only repeats a Contains entry.
            idsFacturas.AddRange(facturaDeLinea.Values);
            // Only the three needed columns are read, then keyed by document ID in memory.
            var facturas = Context.EmptyFacturaSet.Where(x => idsFacturas.Contains(x.IDDocumento))
                .Select(x => new { x.IDDocumento, x.SerieInterna, x.NumeroInterno }).ToList().ToDictionary(x => x.IDDocumento);
            // Distinct keeps each auditor once in the Contains list.
            var idsAuditores = autorizaciones.Where(x => x.IDUsuarioAuditoria.HasValue).Select(x => x.IDUsuarioAuditoria.Value).Distinct().ToList();
            var auditores = Context.EmptyUsuarioSet.Where(x => idsAuditores.Contains(x.IDUsuario)).ToDictionary(x => x.IDUsuario, x => x.NombreUsuario);

            return autorizaciones.Select(x =>
            {
                long idFactura;
                // An invoice authorization finds its invoice directly by ID. A line authorization
                // goes through the line-to-invoice map. Any other entity, or an invoice that was
                // not found, gives null, and that row then shows no series and number 0.
                var f = (x.EntityName == factura ? facturas.TryGetValue(x.IDEntidad, out var fa) ? fa : null
                    : facturaDeLinea.TryGetValue(x.IDEntidad, out idFactura) && facturas.TryGetValue(idFactura, out var fl) ? fl : null);
                // Both user fields are filled with the numeric ID as text. Only the auditor is
                // turned into a name.
                return new AutorizacionSelectionData
                {
                    ID = x.IDAutorizacion,
                    Entity = x.EntityName,
                    EntityID = x.IDEntidad,
                    Fecha = x.FechaCreacion,
                    UsuarioAutorizaAccion = x.IDUsuarioAutorizaAccion.ToString(),
                    UsuarioAutorizaSistema = x.IDUsuarioAutorizaSistema.ToString(),
                    TextoAutorizacion = x.TextoAutorizacion,
                    TextoAutorizacionUsuario = x.TextoAutorizacionUsuario,
                    Sucursal = x.POS?.Sucursal?.Nombre,
                    POSNumero = x.POS?.Numero,
                    SerieInterna = f?.SerieInterna,
                    NumeroInterno = f?.NumeroInterno ?? 0,
                    EstadoAuditoriaAutorizacion = (EstadoAuditoriaAutorizacion)x.EstadoAuditoria,
                    ComentariosAuditoria = x.ComentariosAuditoria,
                    NombreUsuarioAuditoria = x.IDUsuarioAuditoria.HasValue ? auditores.GetValue(x.IDUsuarioAuditoria.Value) : null
                };
            }).ToList();
        }
    }
}
