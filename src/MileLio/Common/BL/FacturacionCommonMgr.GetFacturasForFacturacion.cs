using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using MileLio.Entities;
using MileLio.Commons.Utils;

namespace MileLio.Common.BL
{
public partial class FacturacionCommonMgr : BLManager
{
	/// <summary>
	/// Devuelve una facturas con toda la información cargada.
	/// </summary>
	/// <param name="idsFactura"></param>
	/// <returns></returns>
	public List<Factura> GetFacturasForFacturacion(List<long> idsFactura)
	{
		if (idsFactura == null) throw new ArgumentNullException("idsFactura");
		if (idsFactura.IsEmpty()) return new List<Factura>();
		// Contains on the id list becomes an IN clause in the SQL query. Lines, forms and
		// secondary data come back in this same query, so the later loops can walk Lineas without
		// further round trips.
		var facturas = Context.EmptyFacturaSet.Include(x => x.Lineas).Include(x => x.Formularios).Include(x => x.DatosSecundarios).Where(x => idsFactura.Contains(x.IDDocumento)).ToList();
		// These tables are read whole into the same context, so Entity Framework's relationship
		// fix-up can fill the matching navigation properties of the invoices already tracked, with
		// no per-invoice queries.
		var categoriasProducto = Context.EmptyCategoriaProductoSet.ToList(); //Demas de uso comun
		var impuestos = Context.EmptyImpuestoSet.ToList(); //Demas de uso comun
		var monedas = Context.EmptyMonedaSet.ToList(); // Ya no es usado en demasiados lugares.
		var tiposMedioPago = Context.EmptyTipoMedioPagoSet.ToList();
		var terminoPago = Context.EmptyTerminoPagoSet.ToList();
		var tipoDocumentos = Context.EmptyTipoDocumentoSet.ToList();
		var tipoDocumentoIdentidads = Context.EmptyTipoDocumentoIdentidadSet.ToList(); //Demas de uso comun
		var empresas = Context.EmptyEmpresaSet.ToList();
		var calidades = Context.EmptyCalidadSet.ToList();   //Demas de uso comun
		var talles = Context.EmptyTalleSet.ToList(); //Demas de uso comun
		var tipoEmpleados = Context.EmptyTipoEmpleadoSet.ToList(); //Demas de uso comun
		var promociones = Context.EmptyPromocionSet.ToList(); //No lo usa en ningun lado mas
		var categoriaClienteRetail = Context.EmptyCategoriaClienteRetailSet.Include("Sucursales").ToList();
		var unidads = Context.EmptyUnidadSet.ToList(); //Demas de uso comun

		//---------------------
		//ListaPrecios
		var idsLP = facturas.Select(f => f.IDListaPrecio).Distinct().ToList();
		// Only the price lists the loaded invoices point to are fetched. Several invoices sharing
		// one list cost a single row.
		var listasPrecio = Context._EmptyListaPrecioSet.Where(x => idsLP.Contains(x.IDListaPrecio)).ToList();


		//---------------------
		//FacturaMedioPago
		var mediosPago = Context.EmptyFacturaMedioPagoSet.Where(x => idsFactura.Contains(x.IDFactura)).ToList();

		//---------------------
		//MonedaCotizacion
		var idsCotizaciones = mediosPago.Select(x => x.IDCotizacion).Distinct().ToList();
		var cotizacionesMoneda = Context.EmptyMonedaCotizacionSet.Where(x => idsCotizaciones.Contains(x.IDMonedaCotizacion)).ToList();

		//---------------------
		//SKUEmpresa
		var idsSKUEmpresa = facturas.SelectMany(f => f.Lineas, (f, l) => l.IDSKUEmpresa).Distinct().ToList();
		var lineasSKUEmpresa = Context._EmptySKUEmpresaSet.Include("Costo")
															.Include("Lote")
															.Include("CodigosBarras")
															.Include("Propiedades")
															.Where(x => idsSKUEmpresa.Contains(x.IDSKUEmpresa)).ToList();

		//---------------------
		//SKU
		var idsSKUs = lineasSKUEmpresa.Select(x => x.IDSKU).Distinct().ToList();
		var skusFromSKU = Context._EmptySKUSet.Include(x => x.Valores).Where(x => idsSKUs.Contains(x.IDSKU)).ToList();

		//---------------------
		//ProductoEmpresa
		var idsProductosEmpresa = lineasSKUEmpresa.Select(x => x.IDProductoEmpresa).Distinct().ToList();
		var productosEmpresa = Context._EmptyProductoEmpresaSet.Include(x => x.Propiedades).Include(x => x.Proveedor).Include(x => x.Producto.ValoresCategoria).Where(x => idsProductosEmpresa.Contains(x.IDProductoEmpresa)).ToList();

		//---------------------
		//Usuario
		var idsUsuario = facturas.Select(x => x.IDVendedor).Union(facturas.Select(x => x.IDCajero));
		idsUsuario = idsUsuario.Distinct().ToList();
		var usuarios = Context.EmptyUsuarioSet.Where(x => idsUsuario.Contains(x.IDUsuario)).ToList();

		//---------------------
		//Vale
		var idsVales = facturas.Select(x => x.IDValeVendido).Union(facturas.Select(x => x.IDValeAutoGenerado)).Distinct().ToList();
		var vales = Context.EmptyValeSet.Where(x => idsVales.Contains(x.IDDocumento)).ToList();

		//---------------------
		//PromocionAplicada
		var idsLineas = facturas.SelectMany(f => f.Lineas, (f, l) => l.IDFacturaLinea).Distinct().ToList();
		// A promotion can hang off the invoice or off a single line. The null checks come before
		// the casts so the nullable keys can be compared against the long id lists.
		var promocionAplicadas = Context.EmptyPromocionAplicadaSet.Where(x => (x.IDFactura != null && idsFactura.Contains((long)x.IDFactura)) || (x.IDFacturaLinea != null && idsLineas.Contains((long)x.IDFacturaLinea))).ToList();

		//---------------------
		//Banco
		var idsBancos = facturas.SelectMany(f => mediosPago, (f, mp) => new { f, mp }).Where(a => a.mp.IDChequeBanco != null).Select(a => (long)a.mp.IDChequeBanco)
					.Union(facturas.SelectMany(f =>mediosPago, (f, mp) => new { f, mp }).Where(a => a.mp.IDTarjetaCreditoBanco != null).Select(a => (long)a.mp.IDTarjetaCreditoBanco)).Distinct().ToList();
		var bancos = Context.EmptyBancoSet.Where(x => idsBancos.Contains(x.IDBanco)); //demas de uso comun

		//---------------------
		//PlanPagos
		var idsPlanesPago = facturas.SelectMany(f => mediosPago, (f, mp) => new { f, mp }).Where(a => a.mp.IDTarjetaCreditoPlanPagos != null).Select(a => (long)a.mp.IDTarjetaCreditoPlanPagos).Distinct().ToList();
		var planesPago = Context.EmptyPlanPagosSet.Where(x => idsPlanesPago.Contains(x.IDPlanPagos)).ToList();

		//---------------------
		//Buscamos los datos de los clientes
		var clienteCommonMgr = new ClienteCommonMgr(Context, CallerUser, Empresa, Sucursal);
		var productoCommonMgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);
		var configMgr = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal);
		foreach (var factura in facturas)
		{
			// The empty case has already returned, so this branch runs only when a single id was
			// requested. The extra navigation loads and the image lookups are made for each line,
			// so a batch skips them.
			if (idsFactura.Count <= 1)
			{
				Context.LoadPropertiesIfNull(factura, x =>x.EnvioVenta.DireccionEnvio,
												x => x.EnvioVenta.DireccionFacturacion,
												x => x.Vendedor.Foto,
												x => x.Cliente,
												x => x.FidelizacionCliente.TarjetaFidelizacion,
												x => x.TerminosPago,
												x => x.Remitos,
												x => x.Sucursal.DepositoVentas);

				foreach (var linea in factura.Lineas)
				{
					// This is one image lookup per line. Lines repeating a SKU each trigger their
					// own call.
					linea.ImagenPrincipal = productoCommonMgr.GetImagenSKU(linea.SKUEmpresa.SKU);
					if (linea.ImagenPrincipal != null) linea.ImgURL = configMgr.GetURLImages(new List<EntityID<Imagen>> { new EntityID<Imagen>((linea?.ImagenPrincipal?.IDImagen).Value) }).Values.FirstOrDefault();
				}

			}

			if(factura.Cliente != null)
			{
				// The category discount and price list are taken for the invoice's own branch, not
				// for the current manager's branch.
				factura.Cliente.CategoriaClienteRetailDescuento = clienteCommonMgr.GetDescuentoCategoriaCliente(factura.Cliente.CategoriaClienteReal,new EntityID<Sucursal>(factura.IDSucursal));
				// A wholesale customer's own price list takes precedence. The category price list
				// is used only when the customer is not wholesale or has no list of its own.
				if (factura.Cliente is ClienteMayorista && (factura.Cliente as ClienteMayorista).ListaPrecios != null)
				{
					factura.Cliente.CategoriaClienteRetailListaPrecios = (factura.Cliente as ClienteMayorista).ListaPrecios;
				}
				else
				{
					factura.Cliente.CategoriaClienteRetailListaPrecios = clienteCommonMgr.GetListaPreciosCategoriaCliente(factura.Cliente.CategoriaClienteReal, new EntityID<Sucursal>(factura.IDSucursal));
				}

				if (factura.Cliente is ClienteMayorista)
				{
					//ClienteMayorista ¿Necesito cargar esto aca? ¿Esta instancia del context no se usa ya mas? En el parser tiene otra instancia
					//Tambien en el GetSaldoBonificacion primero se hace el context.LoadPropertiesIfNull y despues se llama a este metodo, creo que esto genera que se repitan parte de los querys
					Context.LoadPropertiesIfNull((ClienteMayorista)factura.Cliente, x => x.DatosEmpresa.Direcciones[0].Direccion);
				}
			}

			// Only the navigation properties relevant to each payment type are loaded. Types not
			// listed here load nothing extra.
			foreach (var mp in factura.MediosPago)
			{
				switch (mp.TipoMPago)
				{
					case TipoMPago.Cheque:
						Context.LoadPropertiesIfNull(mp, x => x.ChequeBanco);
						break;
					case TipoMPago.TarjetaCredito:
						Context.LoadPropertiesIfNull(mp, x => x.TarjetaCreditoBanco, x => x.TarjetaCreditoPlanPagos, x => x.TarjetaCreditoPromocionFinanciera);
						break;
					case TipoMPago.TarjetaFidelizacion:
						Context.LoadPropertiesIfNull(mp, x => x.TarjetaFidFidelizacionCliente);
						break;
					case TipoMPago.Vale:
						Context.LoadPropertiesIfNull(mp, x => x.Vale.Cliente); //Me interesa cargarle el cliente al vale, para el ticket del descuento sobre saldo
						Context.LoadPropertiesIfNull(mp, x => x.Vale.TipoDocumento);
						// ValeTemp is given the same voucher instance that was just loaded with
						// its customer and document type.
						mp.ValeTemp = mp.Vale; //cuando son vales, esto es lo que se guarda en la BD entonces aca repetimos la operación
						break;
				}
			}

		}


		return facturas;

	}


}
}
