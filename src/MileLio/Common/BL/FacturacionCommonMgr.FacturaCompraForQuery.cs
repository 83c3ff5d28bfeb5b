/*
 * Builds one purchase-invoice view model from the flat rows returned by the purchase-invoice query
 * call. It first reads the currency and document-type tables into in-memory dictionaries. It then
 * groups the query rows on their header columns, so each group becomes one
 * FacturaCompraSelectionData. Inside a group, rows that carry a line ID become invoice lines and
 * rows that carry a payment ID become payment entries. Currency and document-type names are
 * resolved from the dictionaries, and the caller gets null when no rows come back.
 */
using System;
using System.Linq;
using System.Data;

using MileLio.Entities;
using System.Data.Entity;
using Microsoft.Extensions.Logging;
using MileLio.Commons.Utils;
using System.Web.UI.WebControls;

using System.Windows.Media.Media3D;
using Facebook;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr: BLManager
    {
		/// <summary>
		/// The filter and option arguments pass unchanged to SelectFacturasCompra_EXEC, defaults
		/// included, so that call decides what 0, an empty string or null selects. The result is
		/// null when there are no rows, but SingleOrDefault throws InvalidOperationException if the
		/// rows form more than one header group, so the filters must narrow the match to one
		/// invoice. Manual is set to true on every result. The preprinted series and number of form
		/// copy 1 repeat SerieInterna and NumeroInterno. A card counts as debit only when its
		/// stored flag equals 1.
		/// </summary>
		public static FacturaCompraSelectionData GetFacturaCompraForQuery(
			long IDTipoDocumento = 0,
			string SerieInterna = "",
			string NumeroInterno = "",
			long IDProveedor = 0,
			DateTime? FechaInicio = null,
			DateTime? FechaFin = null,
			//Opciones
			bool conDetalleDocumento = false,
			bool conDetalleMonedas = false,

			EFContext context = null
		)
		{
			// A context passed in is borrowed and stays open for the caller; only a context
			// created here is disposed below.
			var db = context ?? new EFContext();
			// ToDictionary reads each lookup table in full, so it stays usable after the context
			// is disposed. The projection indexes it by ID, and an ID missing from the table makes
			// the indexer throw KeyNotFoundException.
			var monedas = db.Monedas.ToDictionary(m => m.ID);
			// The document-type name, manual flag, return flag and mode are all read from this
			// dictionary, keyed by each row's TipoDocumentoID.
			var tiposDocumento = db.TiposDocumento.ToDictionary(t => t.ID);
			// The context can be disposed before the main query runs because the query call below
			// is not given db and only the in-memory dictionaries are used afterwards.
			if (context == null) db.Dispose();

			// Every header column is part of the group key, so rows for one invoice that differ in
			// any header value end up in separate groups. The derived discounts chain: with Monto
			// 1000, Descuento1 10 and Descuento2 5, the user discount is 1000 × 0.10 = 100, and
			// the promotion discount is 1000 × 0.90 × 0.05 = 45, taken on the already reduced
			// amount. Lines and payments keep only rows whose ID is above 0. Cantidad, payment
			// Monto, MedioPagoTipo and MedioPagoIDMoneda use .Value and throw on null, while other
			// numbers default to 0, flags to false and a missing exchange rate to 1.
			return QueryCommonMgr.SelectFacturasCompra_EXEC(
				IDTipoDocumento,
				SerieInterna,
				NumeroInterno,
				IDProveedor,
				FechaInicio,
				FechaFin,
				//Opciones
				conDetalleDocumento,
				conDetalleMonedas
			)
			.GroupBy(f => new
			{
				IDDocumento = f.FacturaID,
				IDArqueoApertura = f.FacturaIDArqueoApertura,
				VersionApp = f.FacturaVersionApp,
				Direccion = f.FacturaDireccion,
				IDProveedor = f.FacturaIDProveedor,
				ProveeorNombre = f.ProveeorNombre,
				ProveedorCodigo = f.ProveedorCodigo,
				EmisorEmpresa = f.EmisorEmpresa,
				FechaDocumento = f.FacturaFechaDocumento,
				FechaImpresion = f.FacturaFechaImpresion,
				IDMoneda = f.FacturaIDMoneda,
				SerieInterna = f.FacturaSerieInterna,
				NumeroInterno = f.FacturaNumeroInterno,
				SucursalNombre = f.SucursalNombre,
				IDTipoDocumento = f.TipoDocumentoID,
				Descuento1 = f.FacturaDescuento1,
				Descuento2 = f.FacturaDescuento2,
				Descuento3 = f.FacturaDescuento3,
				DescuentoTotalPorcentaje = f.FacturaDescuentoTotalPorcentaje,
				Monto = f.FacturaMonto,
				TotalImpuestos = f.FacturaTotalImpuestos,
				TotalDescuentosIVAInc = f.FacturaTotalDescuentosIVAInc,
				TotalFinalIVAIncl = f.FacturaTotalFinalIVAIncl,
				ImportePendiente = f.FacturaImportePendiente,
				TotalNetoSinIVA = f.FacturaTotalNetoSinIVA,
				Redondeo = f.FacturaRedondeo,
				Recargo = f.FacturaRecargo,
				UltimaReimpresion = f.FacturaUltimaReimpresion,
				Observaciones = f.FacturaObservaciones,
				EmpresaNombre = f.EmpresaNombre,
				NroRegImpositivoSucursal = f.SucursalNroRegistroImpositivo,
				CajeroNumero = f.UsuarioCajeroNumero,
				CajeroNombre = f.UsuarioCajeroNombre,
				CajeroApellido = f.UsuarioCajeroApellido,
				CajaAcumulaNombre = f.CajaAcumulaNombre,
				IDCajaAcumula = f.FacturaIDCajaAcumula,
				SucursalTelefono1 = f.SucursalTelefono1,
				SucursalTelefono2 = f.SucursalTelefono2,
				SucursalCodigoValidacionTC = f.ConfiguracionPOSValidacionTC,
				FacturaAnulacionSerieInterna = f.FacturaAnulacionSerieInterna,
				FacturaAnulacionNumeroInterno = f.FacturaAnulacionNumeroInterno,
				ValorCotizacion = f.FacturaValorCotizacion,
				OrdenCompraCliente = f.FacturaOrdenCompraCliente,
				POSNumero = f.ConfiguracionPOSNumero,
				EmpresaNroRegistroImpositivo = f.EmpresaNroRegistroImpositivo,
				TerminoPagoIDTerminoPago = f.TerminoPagoIDTerminoPago,
				TerminoPagoTerminoPagoCodigo = f.TerminoPagoTerminoPagoCodigo,
				TerminoPagoTerminoPagoNombre = f.TerminoPagoTerminoPagoNombre,
				TerminoPagoIDMoneda = f.TerminoPagoIDMoneda
			})
			.Select(f => new FacturaCompraSelectionData
			{
				ID = f.Key.IDDocumento,
				IDArqueoApertura = f.Key.IDArqueoApertura,
				VersionApp = f.Key.VersionApp,
				Manual = true,
				Direccion = f.Key.Direccion,
				IDProveedor = f.Key.IDProveedor,
				ProveedorNombre = f.Key.ProveeorNombre,
				ProveedorCodigo = f.Key.ProveedorCodigo,
				ClienteEmpresa = f.Key.EmisorEmpresa,
				FechaDocumento = f.Key.FechaDocumento,
				FechaImpresion = f.Key.FechaImpresion,
				Moneda = monedas[f.Key.IDMoneda].Nombre,
				IDMoneda = f.Key.IDMoneda,
				MonedaSimbolo = monedas[f.Key.IDMoneda].Simbolo,
				SerieInterna = f.Key.SerieInterna,
				NumeroInterno = f.Key.NumeroInterno,
				SeriePreImpresaFormVia1 = f.Key.SerieInterna,
				NumeroPreImpresoFormVia1 = f.Key.NumeroInterno,
				SucursalNombre = f.Key.SucursalNombre,
				TipoDocumentoNombre = tiposDocumento[f.Key.IDTipoDocumento].Nombre,
				TipoDocumentoEsManual = tiposDocumento[f.Key.IDTipoDocumento].Manual,
				IDTipoDocumento = f.Key.IDTipoDocumento,
				Descuento = f.Key.Descuento1,
				Descuento2 = f.Key.Descuento2,
				Descuento3 = f.Key.Descuento3,
				DescuentoTotalUsuarioSinIVA = f.Key.Monto * ((decimal)f.Key.Descuento1 / 100M),
				DescuentoPromoReglas = f.Key.Descuento2,

				DescuentoTotalPromoReglasSinIVA = f.Key.Monto * (1 - ((decimal)f.Key.Descuento1 / 100)) * ((decimal)f.Key.Descuento2 / 100),
				DescuentoTotalPorcentaje = f.Key.DescuentoTotalPorcentaje,
				Monto = f.Key.Monto,
				TotalImpuestos = f.Key.TotalImpuestos,
				TotalDescuentos = f.Key.TotalDescuentosIVAInc,
				TotalFinalIVAIncl = f.Key.TotalFinalIVAIncl,
				ImportePendiente = f.Key.ImportePendiente,
				TotalNeto = f.Key.TotalNetoSinIVA,
				Redondeo = f.Key.Redondeo,
				Recargo = f.Key.Recargo,
				UltimaReimpresion = f.Key.UltimaReimpresion,
				Observaciones = f.Key.Observaciones,
				EmpresaNombre = f.Key.EmpresaNombre,
				NroRegImpositivoSucursal = f.Key.NroRegImpositivoSucursal,
				CajeroNumero = f.Key.CajeroNumero,
				CajeroNombre = f.Key.CajeroNombre,
				CajeroApellido = f.Key.CajeroApellido,
				CajaAcumulaNombre = f.Key.CajaAcumulaNombre,
				IDCajaAcumula = f.Key.IDCajaAcumula,
				SucursalTelefono1 = f.Key.SucursalTelefono1,
				SucursalTelefono2 = f.Key.SucursalTelefono2,
				SucursalCodigoValidacionTC = f.Key.SucursalCodigoValidacionTC,
				FacturaAnulacionSerieInterna = f.Key.FacturaAnulacionSerieInterna,
				FacturaAnulacionNumeroInterno = f.Key.FacturaAnulacionNumeroInterno,
				ValorCotizacion = f.Key.ValorCotizacion,
				OrdenCompraCliente = f.Key.OrdenCompraCliente,
				TipoDocumentoEsDevolucion = tiposDocumento[f.Key.IDTipoDocumento].EsDevolucion,
				TipoDocumentoModo = tiposDocumento[f.Key.IDTipoDocumento].Modo,
				POSNumero = f.Key.POSNumero,
				SucursalNroRegistroImpositivo = f.Key.EmpresaNroRegistroImpositivo,
				_Lineas =
				f
				.Where(x => x.LineaID > 0)
				.Select(x => new FacturaSelectionData.FacturaLineaSelectionData
				{
					ID = x.LineaID,
					IDFactura = f.Key.IDDocumento,
					Cantidad = x.LineaCantidad.Value,
					CalidadSKU = x.LineaCalidadNombre,
					CodigoSKU = x.LineaCodigoInteno,
					NombreProducto = x.LineaProductoNombre,
					CodigoInternoProducto = x.LineaProductoCodigoInterno,
					Talle = x.LineaTalle,
					TotalLinea = x.LineaTotal ?? 0,
					TextoLinea = x.LineaTexto,
					TextoLote = x.LineaTextoLote,
					Comentario = x.LineaComentario,
					PrecioUnitario = x.LineaPrecioUnitario ?? 0,
					Descuento = x.LineaDescuento1 != null ? (decimal)x.LineaDescuento1 : 0,
					DescuentoPromoReglas = x.LineaDescuento2 ?? 0,
					Descuento3 = x.LineaDescuento3 ?? 0,
					CambiarPrecio = x.LineaCambiarPrecio ?? false,
					CambiarDescripcion = x.LineaCambiarDescripcion ?? false,
					Impuesto = x.LineaImpuesto ?? 0,
					CodigoEscaneado = null,
					IDSKUEmpresa = x.LineaIDSKUEmpresa
				}).Distinct(),
				//Se pasan los medios de pago desde la consulta principal
				_AllMediosPago =
				f
				.Where(x => x.MedioPagoID > 0)
				.Select(x => new FacturaSelectionData.FacturaMedioPagoSelectionData
				{
					ID = x.MedioPagoID,
					IDFactura = f.Key.IDDocumento,
					//Habitualmente deberia ser MedioPagoTipoMedioPago, pero no esta en la subconsulta (es el [TipoMPAGO]).
					//El entero en la base coincide con el Enum C# TipoMPago
					TipoMedioPago = (TipoMPago)x.MedioPagoTipo.Value,
					TipoMedioPagoDesc = x.MedioPagoTipoNombre,
					//Nombre moneda. ej: Guaranies
					Moneda = monedas[x.MedioPagoIDMoneda.Value].Nombre,
					//Simbolo Guarani. ej: Gs.
					MonedaSimbolo = monedas[x.MedioPagoIDMoneda.Value].Simbolo,
					//Memonico Guarani. ej: PYG
					MonedaCodigo = monedas[x.MedioPagoIDMoneda.Value].Codigo,
					Monto = x.MedioPagoMonto.Value,
					Detalle = x.MedioPagoDescripcion,
					NroTarjetaCredito = x.MedioPagoTCNroTarjetaCredito.ToStringOrEmpty(),
					TitularTarjeta = x.MedioPagoTCTitularTarjeta,
					TarjetaCreditoCodigo = x.MedioPagoTCCodigoTarjeta,
					TarjetaCreditoEsDebito = (x.MedioPagoTCEsDebito == 1),
					TarjetaNombre = x.MedioPagoTCNombreTarjeta,
					ValorCotizacion = (x.MedioPagoValorCotizacion == null) ? 1 : x.MedioPagoValorCotizacion.Value,
					FechaCreacion = x.FechaDocumento
				}).Distinct(),
				TerminoPagoIDTerminoPago = f.Key.TerminoPagoIDTerminoPago,
				TerminoPagoTerminoPagoCodigo = f.Key.TerminoPagoTerminoPagoCodigo,
				TerminoPagoTerminoPagoNombre = f.Key.TerminoPagoTerminoPagoNombre,
				TerminoPagoIDMoneda = f.Key.TerminoPagoIDMoneda
			})
			.SingleOrDefault();
		}
	}
}
