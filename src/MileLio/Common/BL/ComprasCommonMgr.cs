/*
 * Issued cheques move between entities and ChequeEmitidoSelectionData rows in both directions. The
 * search projects entities into rows, and the save copies rows back onto new or loaded entities.
 * Each write only hands entities to Context.ApplyChanges, so several calls can share one save by
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Purchases side: the cheques the company issues. Nothing is saved here: the caller saves
    /// the context.
    /// </summary>
    public class ComprasCommonMgr : BLManager
    {
        /// <summary>
        /// DebuggerStepThrough makes the debugger step over this constructor, which only passes the
        /// context, user, company and branch on to BLManager.
        /// </summary>
        [DebuggerStepThrough]
        public ComprasCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal)
            : base(context, callerUser, empresa, sucursal) { }

        /// <summary>New rows (ID 0) are added, the others updated from the list.</summary>
        public void SaveChequesEmitidos(List<ChequeEmitidoSelectionData> list)
        {
            // Only rows with a non-zero ID are looked up; an empty list reads and writes nothing.
            var ids = list.Where(x => x.ID != 0).Select(x => x.ID).ToList();
            // One query loads every existing cheque the list names, keyed by ID, instead of one
            // query per row.
            var guardados = Context.EmptyChequeEmitidoSet.Where(x => ids.Contains(x.IDChequeEmitido)).ToDictionary(x => x.ID);
            foreach (var s in list)
            {
                ChequeEmitido c;
                // A zero ID means a new cheque, stamped with the caller and the current date. A
                // non-zero ID with no stored cheque throws EntityNotFoundException, and cheques
                // handled before it stay applied to the context, not saved.
                if (s.ID == 0)
                    c = new ChequeEmitido { UsrCreacion = CallerUser.ID, FechaCreacion = CommonFacade.FechaActual() };
                else if (!guardados.TryGetValue(s.ID, out c))
                    throw new EntityNotFoundException(typeof(ChequeEmitido), s.ID);
                else
                {
                    // Tracking starts before any field is overwritten, so the assignments below
                    // are recorded as modifications for ApplyChanges.
                    c.StartTracking();
                    c.UsrModificacion = CallerUser.ID;
                    c.FechaModificacion = CommonFacade.FechaActual();
                }
                c.Serie = s.Serie;
                c.Numero = s.Numero;
                // A missing bank or supplier ID becomes 0 through GetValueOrDefault.
                c.IDBanco = s.IDBanco.GetValueOrDefault();
                c.IDMoneda = s.IDMoneda;
                c.IDProveedor = s.IDProveedor.GetValueOrDefault();
                c.PagueseA = s.PagueseA;
                c.Importe = s.Importe;
                c.FechaEmision = s.FechaEmision;
                c.FechaPagoDiferido = s.FechaPagoDiferido;
                c.FechaImpresion = s.FechaImpresion;
                c.IngresoManual = s.IngresoManual;
                c.Estado = s.Estado;
                // If the list holds the same non-zero ID twice, the one loaded entity is updated
                // twice and the later row's values win.
                Context.ApplyChanges(c);
            }
        }

        /// <summary>Issued cheques matching every filter given (null: not applied), by issue date.</summary>
        public List<ChequeEmitidoSelectionData> GetChequesEmitidosByFilter(string nroSerie, long? numeroChequeDesde, long? numeroChequeHasta, EntityID<Moneda> idMoneda,
            EntityID<Proveedor> idProveedor, EntityID<Banco> idBanco, DateTime? desde, DateTime? hasta, string pagueseA, decimal? importeDesde, decimal? importeHasta,
            EstadoChequeEmitido? estado)
        {
            IQueryable<ChequeEmitido> q = Context.EmptyChequeEmitidoSet;
            if (!string.IsNullOrWhiteSpace(nroSerie)) q = q.Where(x => x.Serie == nroSerie);
            if (numeroChequeDesde.HasValue) q = q.Where(x => x.Numero >= numeroChequeDesde.Value);
            if (numeroChequeHasta.HasValue) q = q.Where(x => x.Numero <= numeroChequeHasta.Value);
            // The ID is copied into a local, so the query captures a plain long rather than the
            // EntityID object.
            if (idMoneda != null) { long id = idMoneda.ID; q = q.Where(x => x.IDMoneda == id); }
            if (idProveedor != null) { long id = idProveedor.ID; q = q.Where(x => x.IDProveedor == id); }
            if (idBanco != null) { long id = idBanco.ID; q = q.Where(x => x.IDBanco == id); }
            if (desde.HasValue) q = q.Where(x => x.FechaEmision >= desde.Value);
            if (hasta.HasValue) q = q.Where(x => x.FechaEmision <= hasta.Value);
            // The payee filter matches any payee containing the text, not only an exact name;
            // blank or whitespace text is ignored, as it is for the series.
            if (!string.IsNullOrWhiteSpace(pagueseA)) q = q.Where(x => x.PagueseA.Contains(pagueseA));
            if (importeDesde.HasValue) q = q.Where(x => x.Importe >= importeDesde.Value);
            if (importeHasta.HasValue) q = q.Where(x => x.Importe <= importeHasta.Value);
            // The state is compared as its int value because tEstado holds the enum as a number;
            // the projection casts it back to EstadoChequeEmitido.
            if (estado.HasValue) { int e = (int)estado.Value; q = q.Where(x => x.tEstado == e); }

            return q.OrderBy(x => x.FechaEmision).Select(x => new ChequeEmitidoSelectionData
            {
                ID = x.IDChequeEmitido,
                Serie = x.Serie,
                Numero = x.Numero,
                IDBanco = x.IDBanco,
                BancoNombre = x.Banco.Nombre,
                IDMoneda = x.IDMoneda,
                MonedaCod = x.Moneda.Codigo,
                MonedaSimbolo = x.Moneda.Simbolo,
                IDProveedor = x.IDProveedor,
                Proveedor = x.Proveedor.Nombre,
                ProveedorCod = x.Proveedor.Codigo,
                PagueseA = x.PagueseA,
                Importe = x.Importe,
                FechaEmision = x.FechaEmision,
                FechaPagoDiferido = x.FechaPagoDiferido,
                FechaImpresion = x.FechaImpresion,
                IngresoManual = x.IngresoManual,
                Estado = (EstadoChequeEmitido)x.tEstado
            }).ToList();
        }

        /// <summary>
        /// Sets the print date of the listed cheques, or clears it when fechaImpresion is null; IDs
        /// with no cheque are skipped silently.
        /// </summary>
        public void SetFechaImpresionCheques(List<long> chequesIDs, DateTime? fechaImpresion)
        {
            // ToList loads the cheques before the loop, so each one is tracked and applied one at
            // a time.
            foreach (var c in Context.EmptyChequeEmitidoSet.Where(x => chequesIDs.Contains(x.IDChequeEmitido)).ToList())
            {
                c.StartTracking();
                c.FechaImpresion = fechaImpresion;
                Context.ApplyChanges(c);
            }
        }
    }
}
