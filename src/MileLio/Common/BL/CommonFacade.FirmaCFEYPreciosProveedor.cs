/*
 * Partial facade methods that each open a fresh context, do their work through stock, document and
 * configuration managers or direct queries, and persist with a single SaveChanges at the end. They
 * cover removing a remito from stock, deleting a document's forms, checking and removing a CFE
 * signature, reading and upserting supplier prices, and raising clients' notice state. Most
 * methods pass any exception through BLExceptionHandler so callers see its translated exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;

using MileLio.Commons.Exceptions;

namespace MileLio.Common.BL
{
	public partial class CommonFacade
	{
		public void DeleteRemito(EntityID<Remito> remitoID)
		{
			try
			{
				using (MileLioEntities context = CreateNewContext())
				{
					//Quitar del stock
					(new StockCommonMgr(context, CallerUser, Empresa, Sucursal)).DeleteRemito(remitoID);

					context.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		public void EliminarDocumentosFormulariosFactura(EntityID<Documento> documento)
		{
			try
			{
				if (documento == null) throw new ArgumentNullException("documento");

				using (MileLioEntities context = CreateNewContext())
				{
					(new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal)).EliminarDocumentoFormularios(documento, true);
					context.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		public Boolean IsDocumentoFirmado(EntityID<Documento> idDocumento)
		{
			try
			{
				if (idDocumento == null) throw new ArgumentNullException("idDocumento");

				using (MileLioEntities context = CreateNewContext())
				{
					// A document counts as signed when at least one CFE data row references it;
					// the signer itself is not consulted here.
					return context.EmptyCFE_DATA.Any(x => x.IDDocumento == idDocumento.ID);
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Llama a la interfaz de la caja de firmado para eliminar la firma de la factura en la base de datos
		/// </summary>
		public void EliminarFirmaCFE(EntityID<Documento> idDocumento)
		{
			try
			{
				if (idDocumento == null) throw new ArgumentNullException("idDocumento");

				using (MileLioEntities context = CreateNewContext())
				{
					IFirmadorElectronico firmador = (new ConfiguracionCommonMgr(context, CallerUser, Empresa, Sucursal)).GetFirmador();

					EstadoCFE? estadoCFE = firmador.GetEstadoFactura(idDocumento.ID);

					// A null state from the signer means it has no record of the document, so
					// nothing can be removed.
					if (estadoCFE == null) throw new BusinessException(StringUtils.FormatString("El documento {0} no está firmado", idDocumento.ID), ExceptionType.ERROR);

					// Rejected documents skip every check below; states other than accepted or
					// awaiting a result also pass with no checks.
					if (estadoCFE != EstadoCFE.RECHAZADO)
					{
						CFEData cae = context.EmptyCFE_DATA.Where(x => x.IDDocumento == idDocumento.ID).FirstOrDefault();

						if (estadoCFE == EstadoCFE.ACEPTADO || estadoCFE == EstadoCFE.ESPERANDO_RESULTADO)
						{
							// This guarantees cae is non-null before its Estado is read in the
							// next block.
							if (cae == null)
								throw new BusinessException("El comporbante está aceptado, debe levantar la firma", ExceptionType.ERROR);
						}

						if (estadoCFE == EstadoCFE.ACEPTADO || estadoCFE == EstadoCFE.ESPERANDO_RESULTADO)
						{
							if (cae.Estado != EstadoCFE.RECHAZADO)
								throw new BusinessException("Solo puede eliminar CFE Rechazados", ExceptionType.ERROR);
						}

					}

					DocumentoCommonMgr documentoMgr = new DocumentoCommonMgr(context, CallerUser, Empresa, Sucursal);

					// Forms and CFE data are removed in the same context, so they persist together
					// at the final SaveChanges.
					documentoMgr.EliminarDocumentoFormularios(idDocumento, false);
					documentoMgr.EliminarCFEData(idDocumento, false);

					// The signer's copy is deleted before SaveChanges; if saving then fails, the
					// signer has already dropped it.
					firmador.DeleteFactura(idDocumento.ID, false);

					context.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
		#region Costos e Ingresos Proveedor

		public List<PrecioProveedor> GetPreciosProveedor(EntityID<Proveedor> proveedorID)
		{
			if (proveedorID == null)
				throw new ArgumentNullException("idProveedor");

			using (MileLioEntities context = CreateNewContext())
			{
				return context.EmptyPrecioProveedorSet.Where(x => x.IDProveedor == proveedorID.ID).ToList();
			}
		}

		public void SavePreciosProveedor(List<PrecioProveedor> changes, EntityID<Proveedor> proveedorID)
		{
			try
			{
				using (MileLioEntities context = CreateNewContext())
				{
					List<long> ProductoEmpIDs = changes.Select(x => x.IDProductoEmpresa).ToList();
					// A single query loads this supplier's existing prices for every product in
					// the batch, so the loop matches in memory.
					List<PrecioProveedor> listPrecioProveedor = context.EmptyPrecioProveedorSet.Where(x => ProductoEmpIDs.Contains(x.IDProductoEmpresa) && x.IDProveedor.Equals(proveedorID.ID)).ToList();
					foreach (var precioProv in changes)
					{
						PrecioProveedor precio = listPrecioProveedor.Where(x => x.IDProductoEmpresa.Equals(precioProv.IDProductoEmpresa) && x.IDProveedor.Equals(proveedorID.ID)).FirstOrDefault();
						// Example: changes for products 5 and 7 with only 5 stored updates 5's
						// Costo and inserts 7 as received. Duplicate product entries hit the same
						// stored row, so the last Costo wins.
						if (precio == null)
						{
							context.ApplyChanges(precioProv);
						}
						else
						{
							// Only Costo is copied onto the stored row; other fields from the
							// incoming item are ignored.
							precio.Costo = precioProv.Costo;
							context.ApplyChanges(precio);
						}
					}
					context.SaveChanges();
				}
			}
			catch (Exception ex)
			{
				throw BLExceptionHandler.HandleException(ex);
			}
		}
        #endregion
        #region UpdateEstados
        /// <summary>
        /// Incrementa el estado de avisos de los clientes indicados 
        /// cuyo estado de avisos todavía es menor a 3
        /// </summary>
        public void UpdateEstadoCliente(List<long> idClientes, int sumarEstado = 1)
		{
			using (MileLioEntities contexto = this.CreateNewContext())
			{
				var dbselect = contexto.EmptyClienteSet.Where(x => idClientes.Contains(x.IDCliente)).ToList();
				foreach (var item in dbselect)
				{
					// Example: with sumarEstado 1, a client at 2 moves to 3 and is skipped next
					// time; with sumarEstado 2, the same client jumps to 4.
					if (item.tEstadoAvisos < 3)
					{
						// Tracking starts before the change so ApplyChanges sees the entity as
						// modified.
						item.StartTracking();
						item.EstadoAvisos = (ClienteEstadoAvisos)((int)item.EstadoAvisos + sumarEstado);
						contexto.ApplyChanges(item);
					}
				}
				contexto.SaveChanges();
			}
		}
        #endregion
    }
}
