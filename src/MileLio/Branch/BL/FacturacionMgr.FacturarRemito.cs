/*
 * Turns an existing delivery note (Remito) into an invoice (Factura) for the current branch, point
 * of sale and open cash register. FacturarRemito validates its inputs and the note, copies each
 * note line into an invoice line priced from the sales price lookup, and computes totals. It then
 * runs promotions and recomputes the totals. It attaches either a payment term or a payment method
 * for the final amount. Finally it links the note to the invoice and either issues or suspends the
 * invoice through CreateFactura or SuspenderFactura. Every new entity is registered on the shared
 * Context with ApplyChanges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MileLio.Commons;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Entities;
using MileLio.Commons.Interfaces;
using System.ServiceModel;
using System.Transactions;
using System.Data.Entity;
using MileLio.Common.BL;
using MileLio.Commons.Properties;
using MileLio.Reports;

namespace MileLio.Branch.BL
{
    /// <summary>
    /// Clase que contiene toda la lógica de negocio de la caja para la facturación de productos y servicios.
    /// </summary>
    public partial class FacturacionMgr : BranchBLManager
    {
        /// <summary>
        /// Builds and registers the invoice for one delivery note and returns it; throws if the
        /// note, document type or currency is missing, the note is already invoiced, or its client
        /// is suspended.
        /// </summary>
        internal Factura FacturarRemito(EntityID<Remito> remitoID, EntityID<TipoDocumento> tipoDocFacturaID, EntityID<Moneda> monedaID,
            EntityID<ListaPrecio> listaPreciosID, EntityID<TerminoPago> terminoPago, EntityID<TipoMedioPago> medioPago,
            bool dejarFacturaSuspendida, string descripcionTermiosPagos, List<PromocionEnGrupo> promocionesAAplicar)
        {
            #region Setup inicial

            if (remitoID == null)
                throw new ArgumentNullException("remito");
            if (tipoDocFacturaID == null)
                throw new ArgumentNullException("tipoDocFactura");
            if (monedaID == null)
                throw new ArgumentNullException("moneda");

            // The invoice line text template is a required branch parameter, reused for every line
            // when CreateTextoLineaFactura builds its text.
            ParametroInst paramLineaFactura = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetValorParametro(Sucursal, ParametrosCodes.TXT_LIN_FACTURA, true);
            ProductoCommonMgr productoMgr = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal);

            if (paramLineaFactura == null)
                throw new BusinessException(ExceptionsMsgs.TXT_LIN_FACTURA_NotDefinedException);
            string txtTempLineaFactura = paramLineaFactura.GetString();

            var tipoDocFactura = Context.EmptyTipoDocumentoSet.SingleOrDefault(x => x.IDTipoDocumento == (tipoDocFacturaID.ID));

            if (tipoDocFactura == null)
                throw new EntityNotFoundException(typeof(TipoDocumento), tipoDocFacturaID.ID);

            // A cash (contado) document type needs a payment method, and a credit document type
            // must not receive one.
            if (tipoDocFactura.EsContado && medioPago == null)
                throw new ErrorDeProgramacionException(StringUtils.FormatString("Se envió Medio de Pago NULL en un tipo de documento CONTADO {0}", tipoDocFactura));
            if (tipoDocFactura.EsCredito && medioPago != null)
                throw new ErrorDeProgramacionException(StringUtils.FormatString("Se envió Medio de Pago != NULL en un tipo de documento CREDITO {0}", tipoDocFactura));

            var remito = Context.EmptyRemitoSet.Include(x => x.Empresa).Include(x => x.DireccionDestino).SingleOrDefault(x => x.IDDocumento == remitoID.ID);

            remito.LoadPropertiesIfNull(Context,
                x => x.Pedido.VendedorMayorista.Empleado.User,
                x => x.Cliente.CategoriaCliente,
                x => x.Lineas);

            // A note that has a FacturaID already set was invoiced before and cannot be invoiced
            // again.
            if (remito == null)
                throw new EntityNotFoundException(typeof(Remito), remitoID.ID);

            if (remito.IDFactura != null)
                throw new BusinessException(StringUtils.FormatString(Messages.FacturarRemito_RemitoYaFacturado, remito.SerieYNroInterno));

            if (remito.Cliente != null && remito.Cliente.Suspendido)
                throw new BusinessException(StringUtils.FormatString(Messages.FacturarRemito_ClienteSuspendido, remito.SerieYNroInterno, remito.Cliente.FullNombre));

            if (remito.ClienteMayorista != null)
            {
                // The wholesale client's price list and default term are loaded here so the
                // default term can be read just below.
                remito.ClienteMayorista.LoadPropertiesIfNull(Context, x => x.ListaPrecios, x => x.TerminoPagoDefault);
            }

            // The default term is looked up only when the caller gave neither a term nor a payment
            // method. The wholesale client's default comes first and the company's second. The
            // call fails if both are empty.
            if (terminoPago == null && medioPago == null)
            {
                if (remito.ClienteMayorista != null)
                    terminoPago = IDsHelper.GetReferenceEntityID<ClienteMayorista, TerminoPago>(remito.ClienteMayorista, x => x.TerminoPagoDefault);
                if (terminoPago == null)
                    terminoPago = IDsHelper.GetReferenceEntityID<Empresa, TerminoPago>(remito.Empresa, x => x.TerminoPagoDefault);
                if (terminoPago == null)
                    throw new BusinessException(Messages.FacturacionRemitos_ClienteOEmpresaSinTerminoPagoDef + StringUtils.FormatString(" Cliente {0}", remito.Cliente));
            }

            #endregion

            #region Cargamos Objetos

            // Cargo todas las properties que necesito
            Context.LoadCollectionPropertiesIfNull(remito.Lineas,
                x => x.SKUEmpresa.CodigosBarras,
                x => x.SKUEmpresa.ProductoEmpresa.Impuesto,
                x => x.SKUEmpresa.ProductoEmpresa.Costo,
                x => x.SKUEmpresa.Costo,
                x => x.SKUEmpresa.SKU.Producto,
                x => x.SKUEmpresa.Calidad,
                x => x.SKUEmpresa.SKU.Talle,
                x => x.SKUEmpresa.SKU.Valores);

            // Change tracking starts after the loads so the later assignment of remito.Factura is
            // recorded for the final ApplyChanges.
            remito.StartTracking();

            if (remito.ClienteMayorista != null)
                remito.ClienteMayorista.LoadPropertiesIfNull(Context, x => x.Vendedor.User);

            long logueUser_Id = 0;
            // The seller is chosen by priority: the order's wholesale seller, then the wholesale
            // client's seller, then the calling user.
            if (remito.Pedido != null && remito.Pedido.VendedorMayorista != null)
                logueUser_Id = remito.Pedido.VendedorMayorista.Empleado.User.ID;
            else if (remito.ClienteMayorista != null && remito.ClienteMayorista.Vendedor != null)
                logueUser_Id = remito.ClienteMayorista.Vendedor.User.ID;
            else
                logueUser_Id = CallerUser.ID;

            // When no exchange rate is found, the invoice and any payment method use a rate of 1
            // instead of the buying rate.
            MonedaCotizacion cotizacionEmpresa = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetCotizacionMoneda(IDsHelper.GetEntityID<Sucursal>(Sucursal), monedaID,
              CommonFacade.FechaActual()); 

            // Item1 of the tuple is the ID of the current cash register opening, which the invoice
            // records.
            Tuple<EntityID<ArqueoCaja>, DateTime> aperturaInfo = new FacturacionMgr(Context, CallerUser, Sucursal, Pos).GetAperturaCajaActual();
            

            // The header copies client, address and order data from the note. The discount comes
            // from the client's category, and is 0 when the note has no client. Observaciones
            // reads "Remito " plus the note number, followed by ": " and the description only when
            // the description is not blank. Dato5 stores the note ID as text.
            Factura factura = new Factura()
            {
                IDArqueoApertura = aperturaInfo.Item1.ID,
                TipoFactura = TipoFactura.Interno,
                IDEmpresa = Empresa.ID,
                IDSucursal = Sucursal.ID,
                IDPOS = Pos.ID,
                IDTipoDocumento = tipoDocFacturaID.ID,
                IDListaPrecio = listaPreciosID == null ? (long?)null : listaPreciosID.ID,
                IDMoneda = monedaID.ID,
                IDImpuestoIVA = Empresa.IDImpuestoIVA,
                IDCliente = remito.IDCliente,
                IDFidelizacionCliente = null,
                EmpresaCliente = remito.Cliente != null ? remito.Cliente.EmpresaCliente : null,
                NumRegImpositivo = remito.Cliente != null ? remito.Cliente.NumeroRegistroImpositivo : null,
                Direccion = remito.DireccionDestino?.ToString() ?? "",
                IDPedido = remito.IDPedido,
                IDCajero = CallerUser.ID,
                IDVendedor = logueUser_Id,
                EnvioVenta = null,
                FechaDocumento = CommonFacade.FechaActual(),
                Mensaje = Sucursal.MensajeImpresion,
                Observaciones = "Remito " + remito.SerieYNroInterno + (!StringUtils.IsNullOrWhiteSpace(remito.Descripcion) ? ": " + remito.Descripcion : ""),
                ValorCotizacion = cotizacionEmpresa != null ? cotizacionEmpresa.Compra : 1,
                Descuento = remito.Cliente != null ? new ClienteCommonMgr(Context, CallerUser, Empresa, Sucursal).GetDescuentoCategoriaCliente(remito.Cliente.CategoriaClienteReal, null) : 0,
                Suspendida = dejarFacturaSuspendida,
                Dato5 = remitoID.ID + "",
            };

            #endregion

            Moneda monedaActual = Context.EmptyMonedaSet.Single(x => x.IDMoneda == monedaID.ID);
            ListaPrecio listaPrecioActual = null; if (listaPreciosID != null) { listaPrecioActual = Context.EmptyListaPrecioSet.Single(x => x.IDListaPrecio == listaPreciosID.ID); }

            // Prices are requested once for the distinct SKUs of all lines and come back as SKU ID
            // / price pairs for the chosen currency and optional price list.
            List<KeyValuePair<long, decimal>> precios = productoMgr.GetPreciosSKUsEmpresaForSales(remito.Lineas.Select(x => x.IDSKUEmpresa).Distinct().ToList(), remito.IDCliente, monedaActual, listaPrecioActual, Sucursal);

            FacturacionCommonMgr facturacionMgr = new FacturacionCommonMgr(Context, CallerUser, Empresa, Sucursal);

            foreach (RemitoLinea rLinea in remito.Lineas)
            {

                #region generacion de FacturaLinea
                //Se busca el precio para esa linea de bulto. En caso de no tener precio se deja en 0.
                decimal precio = 0;

                // A SKU with no returned pair keeps price 0. The list price and the unit price
                // both receive the same value.
                if (precios.Where(x => x.Key == rLinea.IDSKUEmpresa).Any())
                {
                    var kv = precios.FirstOrDefault(x => x.Key == rLinea.IDSKUEmpresa);
                    precio = kv.Value;
                }

                // Quantity is the note's quantity to send. Discount 1 becomes the line discount
                // and discount 2 becomes the promotion-rule discount. Tax ID and rate are filled
                // only when the document type calculates taxes; otherwise the rate is 0.
                FacturaLinea linea = new FacturaLinea()
                {
                    Cantidad = rLinea.CantidadEnviar,
                    Comentario = rLinea.Comentario,
                    Descuento = rLinea.Descuento1,
                    DescuentoPromoReglas = (double)rLinea.Descuento2,
                    EsSaldo = rLinea.SKUEmpresa.EsSaldo,
                    IDImpuestoIVA = tipoDocFactura.CalculaImpuestos ? (long?)rLinea.SKUEmpresa.ProductoEmpresa.IDImpuesto : null,
                    Impuesto = tipoDocFactura.CalculaImpuestos ? (decimal)rLinea.SKUEmpresa.ProductoEmpresa.Impuesto.Tasa : 0,
                    IDSKUEmpresa = rLinea.IDSKUEmpresa,
                    SKUEmpresa = rLinea.SKUEmpresa,
                    IDUnidadVenta = rLinea.SKUEmpresa.IDUnidadVentas,
                    PrecioUnitario = precio,
                    PrecioUnitarioLista = precio,
                    ProductoPropiedades = rLinea.SKUEmpresa.Propiedades.Flatten("-"),
                    TextoLote = rLinea.TextoLote
                };

                Costo refCosto = null;
                // The cost comes from the product when the product holds costs at product level,
                // otherwise from the SKU. When a cost exists, it is converted from its own
                // currency into the invoice currency.
                if (rLinea.SKUEmpresa.ProductoEmpresa.CostoNivelProducto)
                    refCosto = rLinea.SKUEmpresa.ProductoEmpresa.Costo;
                else
                    refCosto = rLinea.SKUEmpresa.Costo;

                if (refCosto != null)
                    linea.CostoSKU = productoMgr.ConvertPrecioCotizInterbancaria(refCosto.CostoValor, IDsHelper.GetReferenceEntityID<Costo, Moneda>(refCosto, x => x.Moneda), IDsHelper.GetEntityID<Moneda>(monedaActual));

                // The line text needs the filled line, so it is built last, just before the line
                // is registered and added.
                linea.TextoLinea = facturacionMgr.CreateTextoLineaFactura(linea, txtTempLineaFactura);
                Context.ApplyChanges(linea);
                factura.Lineas.Add(linea);


                #endregion

            }


            // Totals are computed before promotions run, so EjecutarPromociones receives an
            // invoice whose totals are already filled.
            facturacionMgr.CalculateFacturaTotals(factura, true);


            #region Promociones

            // Only the business variables in effect on the invoice date are handed to the
            // promotion engine.
            List<VariableNegocio> variablesNegocioEfectivas = new ComisionesCommonMgr(Context, CallerUser, Empresa, Sucursal).GetAllEffectiveVariablesNegocioForDate(factura.FechaDocumento);

            PromocionesCommonMgr promoMgr = new PromocionesCommonMgr(Context, CallerUser, Empresa, Sucursal);

            promoMgr.EjecutarPromociones(factura, promocionesAAplicar, variablesNegocioEfectivas);

            // Promotions applied at invoice level and at line level are each registered on the
            // Context.
            foreach (PromocionAplicada prAct in factura.PromocionesAplicadas)
            {
                Context.ApplyChanges(prAct);
            }
            foreach (FacturaLinea facLinea in factura.Lineas)
            {
                foreach (PromocionAplicada prAct in facLinea.PromocionesAplicadas)
                {
                    Context.ApplyChanges(prAct);
                }
            }

            // Totals are computed again so they account for the promotions added to the invoice
            // and its lines. The payment amounts below read TotalFinalIVAIncl after this second
            // pass.
            facturacionMgr.CalculateFacturaTotals(factura, true);

            #endregion


            #region Crear termino pago y o medios de pago

            // A term covers the whole final amount including VAT. The due date is today plus the
            // term's days; for example, a 30-day term gives today + 30.
            if (terminoPago != null)
            {
                TerminoPago termPago = Context.EmptyTerminoPagoSet.Where(x => x.IDTerminoPago == terminoPago.ID).FirstOrDefault();
                FacturaTerminoPago tPago = new FacturaTerminoPago { IDMoneda = factura.IDMoneda.Value, Monto = factura.TotalFinalIVAIncl, IDTerminoPago = terminoPago.ID, Descripcion = descripcionTermiosPagos ?? "" };

                Context.ApplyChanges(tPago);

                factura.TerminosPago.Add(tPago);


                //Si es Credito hay q sumarle la fecha de vencimiento
                factura.FechaVencimiento = DateTime.Today.AddDays(termPago.DiasVencimientoFactura);
            }
            // A payment method also covers the whole final amount, using the same rate fallback of
            // 1. Because this block runs after the term block, its due date (the document date)
            // overrides the term's date when both are present.
            if (medioPago != null)
            {
                TipoMedioPago tMPago = Context.EmptyTipoMedioPagoSet.Where(x => x.IDTipoMedioPago == medioPago.ID).FirstOrDefault();
                FacturaMedioPago fMPago = new FacturaMedioPago { IDMoneda = factura.IDMoneda, Monto = factura.TotalFinalIVAIncl, IDTipoMedioPago = medioPago.ID, ValorCotizacion = cotizacionEmpresa != null ? cotizacionEmpresa.Compra : 1 };

                Context.ApplyChanges(fMPago);

                factura.MediosPago.Add(fMPago);

                factura.FechaVencimiento = factura.FechaDocumento;
            }

            #endregion


            // Linking the note to the invoice is what later causes the duplicate-invoicing check
            // above to reject the same note again.
            remito.Factura = factura;

            // The dejarFacturaSuspendida flag chooses between issuing the invoice now and leaving
            // it suspended. It also set Suspendida on the header.
            if (!dejarFacturaSuspendida)
                CreateFactura(factura, null, null, 0, 0, false, null);
            else
                SuspenderFactura(factura, tipoDocFactura);

            // Both the invoice and the tracked note are registered last, after issuing or
            // suspending has finished changing them.
            Context.ApplyChanges(factura);
            Context.ApplyChanges(remito);

            return factura;
        }
   }
}
