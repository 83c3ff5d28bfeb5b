using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Common.BL
{
    public partial class CommonFacade : CommonMgr
	{
		/// <summary>
		/// Obtiene los vencimientos pendientes de las facturas y los recibos a cuenta del cliente. Se separa en uan propiedad para que no se confunda con el saldo a cuenta, que se saca de otra forma
		/// </summary>
		public List<PagoFacturaSelectionData> GetVencimientosFromCliente(long IDCliente)
		{
			var ventasList = new List<PagoFacturaSelectionData>();
			var todasSucursales = new List<PagoFacturaSelectionData>();
			var esSucursalDB = EsSucursalDB();
			if (esSucursalDB )
			{
				LogHelper.LogFacturacionMessage("Iniciando carga de Vencimientos: Conexión local");
				ventasList.AddRange(GetVencimientosFromClienteInternal(IDCliente,TipoConexion.Local));
				LogHelper.LogFacturacionMessage("Vencimientos Cargados: Conexión local");
				if (!ConsultarSaldosDeTodaLaEmpresa) {
					return ventasList;
				}
			}try
			{
				// When the branch reads only locally the method has already returned, so this
				// block always runs here.
				if (ConsultarSaldosDeTodaLaEmpresa || !esSucursalDB)
				{
					if (esSucursalDB)
					{
						LogHelper.LogFacturacionMessage("Iniciando carga de Vencimientos: Conexión Servidor");
					}
					todasSucursales.AddRange(GetVencimientosFromClienteInternal(IDCliente, TipoConexion.Servidor));
					if (esSucursalDB)
					{
						LogHelper.LogFacturacionMessage("Vencimientos Cargados: Servidor");
					}
				}
			} catch (Exception exc)
			{
				throw new BusinessException(
					"No se pudieron cargar los vencimiento desde el Servidor." + exc.Message,
					esSucursalDB
						? ExceptionType.ERROR
						: ExceptionType.ERROR);
			}
			if (esSucursalDB)
			{
				// Server rows from other branches cannot be in the local database, so they are
				// kept aside and added to the result at the end without any comparison.
				var faltantes = todasSucursales.Where(x => x.Data.IDSucursal != Sucursal.ID).ToList();
				//aca chequeamos los importes pendientes, siempre usamos el que este mas completo
				var results = new List<PagoFacturaSelectionData>();
				// Invoice rows (instalments, and invoices with none) are paired, by invoice and
				// instalment ID, and only against server rows of this branch; unpaired rows are
				// handled by the checks below.
				var aComparar =
					ventasList.Where(x => x.TipoRegistro != "RECIBO").ToList().Join(
						todasSucursales.Where(x => x.TipoRegistro != "RECIBO").ToList(),
						fLocal => new { fLocal.Data.ID, IDVencimiento = fLocal.Vencimiento?.ID },
						fServer => new { fServer.Data.ID, IDVencimiento = fServer.Vencimiento?.ID },
						(fLocal, fServer) => new { fLocal, fServer })
						.Where(a => a.fServer.Data.IDSucursal==Sucursal.ID)
					.Select(a => new { fLocal = a.fLocal, fServer = a.fServer }).ToList();
				// A local row is kept when its pending amount, compared by absolute value, is no
				// larger than the server's; null amounts count as zero.
				results.AddRange(
					aComparar.Where(x => 
					Math.Abs(x.fLocal.Data.ImportePendiente.GetValueOrDefault()) <= Math.Abs(x.fServer.Data.ImportePendiente.GetValueOrDefault())
					).Select(x=>x.fLocal));
				//aca buscamos los comprobantes que tienen diferentes importes pendientes
				var diferentesImportes = aComparar.Where(x => Math.Abs(x.fLocal.Data.ImportePendiente.GetValueOrDefault()) > Math.Abs(x.fServer.Data.ImportePendiente.GetValueOrDefault())).Select(x => x.fLocal).ToList();
				// A local balance above the server's means the server already recorded a payment
				// the branch has not received, so the whole load is refused instead of showing the
				// higher balance.
				if (diferentesImportes.Any())
				{
					throw new BusinessException(
						$"Las siguientes facturas fueron pagas en otra sucursal o hay diferencias en los saldos: {diferentesImportes.Flatten(";")}{"\r\n"}. Se debe sincronizar para mostrar los saldos correctamente.".LimitMaxLength(500), ExceptionType.ERROR);
				}
				var minutosATomarComoFaltaDeSincro = 25;

				//buscamos las facturas que estan de menos
				foreach (var faltNota in ventasList.Where(x => !todasSucursales.Select(y => y.Data.ID).Contains(x.Data.ID)))
				{
					// A local row missing on the server is accepted only while it is under 25
					// minutes old, as it may not have been synchronised yet; an older one stops
					// the load.
					if (faltNota.Data.FechaDocumento.AddMinutes(Convert.ToDouble(minutosATomarComoFaltaDeSincro)) > DateTime.Now)
						results.Add(faltNota);
					else
					{
						throw new BusinessException(
							$"Las siguiente factura fué paga en otra sucursal {faltNota}{"\r\n"}. Se debe sincronizar para mostrar los saldos correctamente.".LimitMaxLength(500), ExceptionType.ERROR);
					}
				}

				//solo nos quedamos con los que tienen fecha con maximo 25minutos para saber si la factura en la sincronizacion la asiento mal la fecha(es menor el saldo porque se pago en otra sucursal)
				//pasa para las notas de creidto cuando se genera un recibo a favor, despues se sincroniza el recibo y los comprobantes y al no tener en cuenta el recibo y tenga fecha un poco antigua, se guarda mal
				//el vencimiento (que no tiene el e recido en cuenta) con un saldo mas chico
				//aca buscamos los recibos que tienen diferentes importes pendientes
				var aComparar2 =
					ventasList.Join(
						todasSucursales,
						fLocal => fLocal.Data.ID,
						fServer => fServer.Data.ID,
						(fLocal, fServer) => new { fLocal, fServer })
						.Where(a => a.fServer.Data.IDSucursal == Sucursal.ID && a.fServer.TipoRegistro== "RECIBO" && a.fLocal.TipoRegistro=="RECIBO" &&
					(a.fServer.Data.ImportePendiente!=a.fLocal.Data.ImportePendiente && a.fLocal.Data.FechaDocumento.AddMinutes(Convert.ToDouble(minutosATomarComoFaltaDeSincro)) < DateTime.Now))
						.Select(a => new { fLocal = a.fLocal, fServer = a.fServer }).ToList();
				
				// Receipts are paired by document ID; a pending-amount mismatch is tolerated only
				// while the local receipt is within the same 25-minute window.
				if (aComparar2.Any())
				{
					throw new BusinessException(
						$"El recibo {aComparar2.First().fLocal.Data.SerieYNroInterno} tiene diferentes importes A CUENTA en la base Local {aComparar2.First().fLocal.Data.ImportePendiente} y el Servidor {aComparar2.First().fServer.Data.ImportePendiente}."
						+ "\r\n. Se debe sincronizar para mostrar los saldos correctamente.", ExceptionType.ERROR);
				}

				//agregamos los recidos a cuenta
				var recibos = todasSucursales.Where(x => x.TipoRegistro == "RECIBO").ToList();
				// Receipts are taken from the server list, including other branches' receipts; a
				// local receipt row reaches the result only as a row missing on the server.
				results.AddRange(recibos);

				// Union removes repeats that Equals treats as equal, since receipts from other
				// branches are already in both lists.
				results = results.Union(faltantes).ToList();
				return results;
			}
			// With no local database this is the server list; in a branch without company-wide
			// balances the method has already returned the local list.
			return todasSucursales;
		}

		private List<PagoFacturaSelectionData> GetVencimientosFromClienteInternal(long IDCliente, TipoConexion tipoConexion = TipoConexion.Local)
		{
			var mainServerConnectionString = tipoConexion ==TipoConexion.Servidor ? GetMainServerConnectionString() : null;
			using (var ctx = CreateNewContext(mainServerConnectionString))
			{
				if (ctx.Connection.State != System.Data.ConnectionState.Open)
				{
					ctx.Connection.Open();
				}
				var ventasList = new List<PagoFacturaSelectionData>();
				Cliente cliente = ctx._EmptyClienteSet.Where(x => x.IDCliente == IDCliente).FirstOrDefault();
				if (cliente == null)
					throw new EntityNotFoundException(typeof(Cliente), IDCliente);
				var clienteMgr = new FacturacionCommonMgr(ctx, CallerUser, Empresa, Sucursal);
				// A null branch ID on the server connection fetches invoices from every branch.
				var q = clienteMgr.GetFacturas(EsMultiEmpresa,
					idSucursal: tipoConexion == TipoConexion.Local ? IDsHelper.GetEntityID(Sucursal) : null,
					idCliente: cliente).ToList();
				foreach (var f in q)
				{
					// Invoices with no instalments still get one row of their own.
					if (!f.Vencimientos.Any())
					{
						var facturaAgregar = new PagoFacturaSelectionData(f);
						ventasList.Add(facturaAgregar);
						continue;
					}
					// Only unsettled instalments are listed, in instalment order.
					foreach (var venc in f.Vencimientos.Where(x => x.FechaSaldado==null).OrderBy(x=>x.Cuota))
					{
						var facturaAgregar = new PagoFacturaSelectionData(f,venc);
						ventasList.Add(facturaAgregar);
					}
				}

				//vamos a buscar los recibos tambien
				var sucursalId = tipoConexion == TipoConexion.Local ? IDsHelper.GetEntityID(Sucursal) : null;
				{
					// Receipts are read over the same connection as the invoices.
					var recibos = GetRecibosByFilter(
						reciboID: null, idCliente: IDsHelper.GetEntityID(cliente),
						idSucursal: sucursalId, tipoConexion: tipoConexion);
					foreach(var rec in recibos)
					{
						var agregar = new PagoFacturaSelectionData(rec);
						ventasList.Add(agregar);
					}
				}


				return ventasList;
			}
		}
	}
}
