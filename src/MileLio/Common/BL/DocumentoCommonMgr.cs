/*
 * Prepares remito entities and saves them through the context, user, company and branch held by
 * the BLManager base. SaveRemito fills in derived fields, marks manual-mode documents and blocks
 * duplicate manual documents before calling Context.ApplyChanges. ModificarCantBultosRemito loads
 * one remito by ID and changes only its package count.
 */
using System;
using System.Linq;
using System.Data.Entity;
using System.Diagnostics;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;

namespace MileLio.Common.BL
{
	public partial class DocumentoCommonMgr : BLManager
	{
        [DebuggerStepThrough]
        public DocumentoCommonMgr(MileLioEntities context, Usuario callerUser, Empresa empresa, Sucursal sucursal) : base(context, callerUser, empresa, sucursal) { }

        public void SaveRemito(Remito remito)
		{
            // An IDSucursal of 0 means the branch is unset, so it is taken from the origin depot.
            // The query by IDDepositoOrigen is used when that navigation is not loaded, and First
            // throws if no depot matches.
            if (remito.IDSucursal == 0)
            {
                if (remito.DepositoOrigen == null)
                {
                    remito.IDSucursal = Context.GetEmptyDepositoSet().Where(x => x.IDDeposito == remito.IDDepositoOrigen).Select(x => x.IDSucursal).First();
                }
                else
                {
                    remito.IDSucursal = IDsHelper.ReferenceID<Deposito, Sucursal>(remito.DepositoOrigen, d => d.Sucursal);
                }
            }

            if (remito.IsNewEntity())
            {
                // Only an unset date (DateTime.MinValue) is replaced, so a date supplied by the
                // caller is kept.
                if (remito.FechaDocumento == DateTime.MinValue)
                    remito.FechaDocumento = CommonFacade.FechaActual();
                    
                // CreadoEnDestino is true when the caller's branch differs from the remito's
                // branch, and null when the manager has no branch.
                if (this.Sucursal != null)
                {
                    //Si no coinciden se estan guardando en remito de destino
                    remito.CreadoEnDestino = this.Sucursal.ID != IDsHelper.ReferenceID<Remito, Sucursal>(remito, r => r.Sucursal);
                }
                else
                    remito.CreadoEnDestino = null;
            }

            // A loaded TipoDocumento only supplies its mode when its Manual flag is set. Without a
            // loaded type, the mode is read by IDTipoDocumento, and otherwise modoTD stays null.
            ModoTipoDocumento? modoTD = null;
            if (remito.TipoDocumento != null && remito.TipoDocumento.Manual)
            {
                modoTD = remito.TipoDocumento.Modo;
            }
	        else if (remito.TipoDocumento == null && remito.IDTipoDocumento != 0)
	        {
                modoTD = (ModoTipoDocumento)Context.GetEmptyTipoDocumentoSet().Where(x => x.IDTipoDocumento == remito.IDTipoDocumento).Select(x=>x.tModo).First();
	        }

	        if (modoTD == ModoTipoDocumento.Manual)
            {
                remito.Dato4 = "FACTURA_MANUAL";
            }

	        // A non-null result is cast to long and placed in the error message together with the
	        // type name, series and number.
	        var docExiste = CheckDocumentoManualExistente(remito);
	        if (docExiste != null)
	        {
	            string tdName = remito.TipoDocumento != null
	                ? remito.TipoDocumento.Nombre
	                : Context.GetEmptyTipoDocumentoSet().Where(x => x.IDTipoDocumento == remito.IDTipoDocumento)
	                    .Select(x => x.Nombre)
	                    .First();
	                    
	            throw new BusinessException(StringUtils.FormatString(Messages.DocumentoManual_ExisteSerieNumero, tdName, remito.SerieInterna, remito.NumeroInterno, (long)docExiste), ExceptionType.ERROR);
	        }

            Context.ApplyChanges(remito);
		}

		public void ModificarCantBultosRemito(long remitoID, int cantidad)
		{
			// An ID of 0 is treated as a missing argument.
			if (remitoID == 0) throw new ArgumentNullException("remitoID");
			// SingleOrDefault throws if more than one remito has this ID.
			Remito rem = Context.EmptyRemitoSet.SingleOrDefault(x => x.IDDocumento == remitoID);
			if (rem == null) throw new EntityNotFoundException(typeof(Remito), remitoID);
			rem.Bultos = cantidad;
            Context.ApplyChanges(rem);
        }
	}
}
