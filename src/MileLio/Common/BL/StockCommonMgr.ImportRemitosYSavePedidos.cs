/*
 * Turns imported delivery-note selection data into new Remito entities, and prepares Pedido
 * entities for saving. ImportRemitos first loads every referenced branch, warehouse and barcode in
 * bulk. It then validates each remito and only afterwards builds headers and lines, returning them
 * without registering them with the context. SavePedidos builds Pedido objects from selection data
 * and passes each through PreparePedidoForSave, which SavePedido also calls directly.
 * PreparePedidoForSave fills missing references and dates, rejects a repeated manual series and
 * number, and hands the pedido to Context.ApplyChanges.
 */
using MileLio.Commons;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;

namespace MileLio.Common.BL
{
	#region STOCK

	#region RemitosInterfaz

	public partial class StockCommonMgr
    {
		#region Implementation

		/// <summary>
		/// Validates the whole batch before building anything, so a single bad code, quantity or
		/// date throws and no remito is returned; a null or empty list returns an empty list.
		/// </summary>
		internal List<Remito> ImportRemitos(List<RemitoSelectionData> remitosToImport, EstadoRemito estadoADejarRemitos, EntityID<TipoDocumento> tipoDocumento)
		{
			if (remitosToImport == null || !remitosToImport.Any())
			{
				return new List<Remito>();
			}

			LogHelper.LogMessage("Importación de Remitos - Inicio Carga Datos Para procesar");

			// Sucursales

			var codSucursalesAll = remitosToImport.Select(x => x.SucursalOrigen).Distinct().ToList();
			// The destination branch is optional, so blank codes are left out of the lookup.
			var codSucursalesDestino = remitosToImport.Where(x => !x.SucursalDestino.IsNullOrEmpty()).Select(x => x.SucursalDestino).Distinct().ToList();
			codSucursalesAll.AddRange(codSucursalesDestino);
			codSucursalesAll = codSucursalesAll.Distinct().ToList();
			// Depositos are included because the origin warehouse is later picked from
			// Sucursal.Depositos.
			var sucursales = Context.EmptySucursalSet.Include(x => x.Depositos).Where(x => codSucursalesAll.Contains(x.Codigo)).ToList();

			var codigoSucursalesValidos = sucursales.Select(x => x.Codigo);
			var sucursalesNoEncontradas = codSucursalesAll.Where(y => !codigoSucursalesValidos.Contains(y)).ToArray();

			var idsEmpresaQuery = sucursales.Select(x => x.IDEmpresa).Distinct();

			// The empresa check runs before the missing-code check: branches from empresas 1 and 2
			// throw here even if other codes are also unknown.
			if (idsEmpresaQuery.Count() > 1)
			{
				throw new BusinessException(Messages.ImportRemitos_MoreThanOneEmpresa, ExceptionType.ERROR);
			}

			if (sucursalesNoEncontradas.Any())
			{
				throw new BusinessException(Messages.ImportRemitos_SucursalCodesNotFound.FormatString(sucursalesNoEncontradas.ParamsToString()), ExceptionType.ERROR);
			}

			// Depósitos
			var codDepositos = remitosToImport.Select(x => x.DepositoOrigen).Distinct().ToList();
			codDepositos.AddRange(remitosToImport.Where(x => !x.DepositoDestino.IsNullOrWhiteSpace()).Select(x => x.DepositoDestino).Distinct().ToList());

			// Warehouses are matched by code alone here; the per-remito checks below tie each code
			// to its branch.
			var depositos = Context.EmptyDepositoSet.Where(x => codDepositos.Contains(x.Codigo)).ToList();

			var codigosDepositosValidos = depositos.Select(x => x.Codigo);
			var depositosNoEncontrados = codDepositos.Where(y => !codigosDepositosValidos.Contains(y)).ToArray();

			if (depositosNoEncontrados.Any())
			{
				throw new BusinessException(Messages.ImportRemitos_DepositosCodesNotFound.FormatString(depositosNoEncontrados.ParamsToString()), ExceptionType.ERROR);
			}
			// Codigo Barras

			var codBarrasAll = remitosToImport.SelectMany(a => a.Lineas, (a, b) => b.CodigoSKU).Distinct().ToList();
			var idEmpresaSucursales = idsEmpresaQuery.First();
			// Barcodes are searched only within the branches' single empresa; a barcode listed
			// twice for that empresa makes ToDictionary throw.
			var listaSKUS = Context.EmptyCodigoBarraSet.Include(x => x.SKUEmpresa).Where(x => codBarrasAll.Contains(x.CodigoBarras) && x.SKUEmpresa.IDEmpresa == idEmpresaSucursales)
				.ToDictionary(x => x.CodigoBarras, x => x.SKUEmpresa);
			LogHelper.LogMessage("Importación de Remitos - Fin Carga Datos Para procesar");

			var codigosBarraValidos = listaSKUS.Keys;
			// The error message names at most 100 unknown barcodes.
			var codigoBarrasInexistentes = codBarrasAll.Where(x => !codigosBarraValidos.Contains(x)).Take(100).ToArray();

			if (codigoBarrasInexistentes.Any())
			{
				throw new BusinessException(Messages.ImportRemitos_BarCodesNotFound.FormatString(codigoBarrasInexistentes.ParamsToString()), ExceptionType.ERROR);
			}

			//Validaciones
			foreach (var r in remitosToImport)
			{
				// A control quantity of zero skips this check; for example, 10 sent against 12
				// TotalArticulos throws.
				if (r.CantidadTotalEnviadaParaValidacionImport != 0 && (r.CantidadTotalEnviadaParaValidacionImport != r.TotalArticulos))
				{
					throw new BusinessException(Messages.ImportRemitos_InvalidQty.FormatString(r.SerieYNroInterno), ExceptionType.ERROR);
				}

				if (r.FechaEnviar == null)
				{
					throw new BusinessException(Messages.ImportRemitos_DocumentDateNotDefined.FormatString(r.SerieYNroInterno), ExceptionType.ERROR);
				}

				// Also guarantees that the Single lookup of the origin warehouse during
				// construction finds a match.
				if (!depositos.Any(x => x.Codigo.Equals(r.DepositoOrigen) && x.Sucursal.Codigo.Equals(r.SucursalOrigen)))
				{
					throw new BusinessException(Messages.ImportRemitos_DepositoNotInSucursal.FormatString(r.DepositoOrigen, r.SucursalOrigen), ExceptionType.ERROR);
				}

				// A destination warehouse is checked only when both destination codes are given.
				if (!r.SucursalDestino.IsNullOrWhiteSpace() && !r.DepositoDestino.IsNullOrWhiteSpace() && !depositos.Any(x => x.Codigo.Equals(r.DepositoDestino) && x.Sucursal.Codigo.Equals(r.SucursalDestino)))
				{
					throw new BusinessException(Messages.ImportRemitos_DepositoNotInSucursal.FormatString(r.DepositoDestino, r.SucursalDestino), ExceptionType.ERROR);
				}
			}

			LogHelper.LogMessage("Importación de Remitos - Fin Validaciones. Remitos a Importar {0}".FormatString(remitosToImport.Count));

			//Remitos

			var importedRemitos = new List<Remito>(remitosToImport.Count);

			// FechaConfirmado is left null only for ENVIADO, and FechaEntregado for any state
			// ordered below SURTIDO; otherwise both take FechaEnviar.
			foreach (var r in remitosToImport)
			{
				//Cabecera
				var remito = new Remito
				{
					NumeroInterno = r.NumeroInterno,
					SerieInterna = r.SerieInterna,
					FechaDocumento = r.FechaDocumento,
					FechaEnviar = r.FechaEnviar,
					FechaEstimadaArribo = r.FechaEstimadaArribo,
					FechaImpresion = r.FechaDocumento,
					FechaConfirmado = estadoADejarRemitos == EstadoRemito.ENVIADO ? null : r.FechaEnviar,
					FechaEntregado = estadoADejarRemitos < EstadoRemito.SURTIDO ? null : r.FechaEnviar,
					Descripcion = "Interfaz Remitos " + DateTime.Now.ToShortDateString(),
					EstadoRemito = estadoADejarRemitos,
					IDTipoDocumento = tipoDocumento.ID,
					Dato4 = "FACTURA_MANUAL",
					Sucursal = sucursales.Single(x => x.Codigo.Equals(r.SucursalOrigen))
				};
				remito.IDEmpresa = remito.Sucursal.IDEmpresa;
				remito.DepositoOrigen = remito.Sucursal.Depositos.Single(x => x.Codigo.Equals(r.DepositoOrigen));

				if (!r.SucursalDestino.IsNullOrEmpty())
				{
					var depositosSucDestino = sucursales.Single(x => x.Codigo.Equals(r.SucursalDestino)).Depositos;
					// Without a destination warehouse code, the branch's transfer warehouse is
					// used, else its first warehouse; First throws if the branch has none.
					remito.DepositoDestino = r.DepositoDestino.IsNullOrWhiteSpace()
						? sucursales.Single(x => x.Codigo.Equals(r.SucursalDestino)).DepositoTransferencias ?? depositosSucDestino.First()
						: depositosSucDestino.Where(x => x.Codigo.Equals(r.DepositoDestino)).First();

					if (remito.DepositoDestino != null)
					{
						// The warehouse's own address is preferred, falling back to its branch's
						// address.
						remito.IDDireccionDestino = remito.DepositoDestino.IDDireccion ?? remito.DepositoDestino.Sucursal.IDDireccion;
					}
				}
				//Lineas
				foreach (var pl in r.Lineas)
				{
					// Lines with zero or negative quantity are dropped, so a remito can end up
					// with no lines.
					if (pl.Cantidad > 0)
					{
						var sku = listaSKUS[pl.CodigoSKU];
						var remitoLinea = new RemitoLinea { IDSKUEmpresa = sku.ID, CantidadEnviar = pl.Cantidad, EsSaldo = sku.EsSaldo };
						remito.Lineas.Add(remitoLinea);
					}
				}

				importedRemitos.Add(remito);
			}

			return importedRemitos;
		}
		#endregion
	}

    #endregion RemitosInterfaz

    public partial class StockCommonMgr
    {


		#region -- PEDIDOS
		/// <summary>
		/// TipoDocumento is resolved first because the duplicate check and its message depend on
		/// it, and FechaPedido is defaulted before FechaDocumento copies it.
		/// </summary>
		public void PreparePedidoForSave(Pedido pedido)
		{
			var common = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);
			if (pedido.ReferenceID(x => x.TipoDocumento) == 0)
			{
				pedido.IDTipoDocumento = common.GetTipoDocumentoPedido(pedido).ID;
			}

			if (pedido.ReferenceID(x => x.Empresa) == 0)
			{
				// Uses the loaded origin branch when present, otherwise queries it by
				// IDSucursalOrigen.
				pedido.IDEmpresa = pedido.SucursalOrigen != null
					? pedido.SucursalOrigen.IDEmpresa
					: Context.SucursalSet.Single(x => x.IDSucursal == pedido.IDSucursalOrigen).IDEmpresa;
			}

			if (pedido.ReferenceID(x => x.Sucursal) == 0)
			{
				pedido.IDSucursal = pedido.IDSucursalOrigen;
			}

			if (pedido.FechaPedido == null)
			{
				pedido.FechaPedido = CommonFacade.FechaActual();
			}

			// DateTime.MinValue marks an unset document date.
			if (pedido.FechaDocumento == DateTime.MinValue)
			{
				pedido.FechaDocumento = pedido.FechaPedido.Value;
			}

			if (pedido.IsNewEntity() && pedido.CreadoEnDestino == null)
			{
				// True when the manager's current branch is the destination, false otherwise, and
				// null when there is no current branch.
				pedido.CreadoEnDestino = Sucursal != null ? Sucursal.ID == pedido.ReferenceNulleableID(x => x.SucursalDestino) : (bool?)null;
			}

			var idDocumentoRepetido = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal)
				.CheckDocumentoManualExistente(pedido);

			// A non-null id means another manual document already uses this series and number; the
			// type name comes from the loaded entity or a query.
			if (idDocumentoRepetido != null)
			{
				var tipoDocumento = pedido.TipoDocumento != null
						? pedido.TipoDocumento.Nombre
						: Context.EmptyTipoDocumentoSet.Where(x => x.IDTipoDocumento == pedido.IDTipoDocumento).Select(x => x.Nombre).First();
				throw new BusinessException(
					Messages.DocumentoManual_ExisteSerieNumero.FormatString(tipoDocumento, pedido.SerieInterna, pedido.NumeroInterno, idDocumentoRepetido),
					ExceptionType.ERROR);
			}

			// Only registers the pedido with the context; no save is issued here.
			Context.ApplyChanges(pedido);
		}

		/// <summary>
		/// Persisting is left to whoever saves the shared context.
		/// </summary>
		public void SavePedido(Pedido pedido)
		{
			PreparePedidoForSave(pedido);
		}

		public void SavePedidos(List<PedidoSelectionData> pedidos)
		{
			DocumentoCommonMgr documentoCommonMgr = new DocumentoCommonMgr(Context, CallerUser, Empresa, Sucursal);

			//Pedidos
			var idtemporada = Context.TemporadaSet.OrderByDescending(x => x.IDTemporada).Select(x => x.IDTemporada).FirstOrDefault();

			foreach (var p in pedidos)
			{
				//Cabecera
				var pedido = new Pedido
				{
					IDSucursalOrigen = p.IDSucursalOrigen,
					IDSucursalDestino = p.IDSucursalDestino,
					IDTipoDocumento = p.IDTipoDocumento,
					FechaPedido = p.FechaPedido,
					Fechalimite = p.FechaLimite,
					IDDireccion = p.IDDireccion,
					IDCliente = p.IDCliente,
					IDProveedor = p.IDProveedor,
					EstadoPedido = p.EstadoPedido,
					IDTemporada = idtemporada,
					IDDepositoDestino = p.IDDepositoDestino
				};

				//Lineas
				foreach (var pl in p.Lineas)
				{
					// The initializer reads pl.SKUEmpresa, so it must be set even though its ID is
					// replaced on the next line.
					var pedidoSKU = new PedidoSKU
					{
						IDSKUEmpresa = pl.SKUEmpresa.ID,
						CantidadPedida = pl.Cantidad
					};
					// The value that remains is pl.IDSKUEmpresa.
					pedidoSKU.IDSKUEmpresa = pl.IDSKUEmpresa;

					pedido.SKUs.Add(pedidoSKU);
				}
				// Each pedido is prepared by a new manager that shares this one's Context, user,
				// empresa and sucursal.
				var mgr = new StockCommonMgr(Context, CallerUser, Empresa, Sucursal);
				mgr.PreparePedidoForSave(pedido);
			}
		}

        #endregion

        #endregion
    }
}
