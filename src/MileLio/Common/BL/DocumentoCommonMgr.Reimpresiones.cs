/*
 * Reprint records are filtered step by step and projected straight into selection rows in one
 * database query, with the creator's user name read by a subquery per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    public partial class DocumentoCommonMgr
    {
        /// <summary>
        /// Document reprints between the dates when given, of the branch, terminal and document
        /// type when given, oldest first; like the form cancellations list.
        /// </summary>
        public List<ReimprecionDocumentosSelectionData> GetReimpresionesDocumentos(DateTime? fechaDesde, DateTime? fechaHasta, long? idSucursal, long? idPOS, long? idTipoDoc)
        {
            IQueryable<ReimpresionDocumento> query = Context.EmptyReimpresionDocumentoSet;
            // Both date bounds are inclusive and compare against the full time of FechaHora; a
            // null bound leaves that side open.
            if (fechaDesde.HasValue) { var d = fechaDesde.Value; query = query.Where(x => x.FechaHora >= d); }
            if (fechaHasta.HasValue) { var h = fechaHasta.Value; query = query.Where(x => x.FechaHora <= h); }
            // The branch filter goes through the reprint's POS.
            if (idSucursal.HasValue) { long id = idSucursal.Value; query = query.Where(x => x.POS.IDSucursal == id); }
            if (idPOS.HasValue) { long id = idPOS.Value; query = query.Where(x => x.IDPos == id); }
            if (idTipoDoc.HasValue) { long id = idTipoDoc.Value; query = query.Where(x => x.Documento.IDTipoDocumento == id); }

            // The sort runs after the projection, on the row's Fecha, which is the reprint's
            // FechaHora.
            return query.Select(r => new ReimprecionDocumentosSelectionData
            {
                ID = r.IDReimpresionDocumento,
                Fecha = r.FechaHora,
                Sucursal = r.POS.Sucursal.Nombre,
                POS = r.POS.Numero,
                Motivo = r.Motivo.Motivo,
                TipoDocumento = r.Documento.TipoDocumento.Nombre,
                SerieDocumento = r.Documento.SerieInterna,
                NumeroDocumento = r.Documento.NumeroInterno,
                SerieOriginal = r.SeriePreImpOriginal,
                NumeroOriginal = r.NumeroPreImpOriginal,
                Comentario = r.Comentario,
                UsuarioID = r.UsrCreacion,
                UsuarioNombre = Context.EmptyUsuarioSet.FirstOrDefault(x => x.IDUsuario == r.UsrCreacion).NombreUsuario
            }).OrderBy(x => x.Fecha).ToList();
        }
    }
}
