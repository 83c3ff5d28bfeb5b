/*
 * Builds invoice lines (FacturaLinea) for retail sales and for purchases, renders each line's text
 * from a configured format string by reflection, and splits a purchase invoice's total into dated
 * installments. The retail overload that takes a client resolves a price through
 * ProductoCommonMgr, then delegates to the overload that takes explicit prices. Both line builders
 * take the tax rate from the product when the document type calculates taxes, convert the SKU or
 * product cost into the invoice currency, compute a rounded line total, and tag the line with
 * category and product property values for rules. CreateTextoLineaFactura reads values already set
 * on the line, so it runs after those fields are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Exceptions;
using System.Reflection;
using System.Data.Entity;
using MileLio.Commons.Properties;

namespace MileLio.Common.BL
{
    public partial class FacturacionCommonMgr : BLManager
    {
        public FacturaLinea CreateLineaFacturaRetail(SKUEmpresa sku, double cantidad, Moneda moneda, decimal precioUnitarioSinImpuestos,
            decimal precioUnitarioListaSinImpuestos, Sucursal sucursalFactura, string formatoTextoFacturaLinea, List<CategoriaProducto> allCategorias,
            bool tipoDocumentoCalculaImpuestos, string codigoEscaneado, Dictionary<Tuple<long, long?>, Imagen> imagenData = null, 
            decimal descuento = 0)
        {
            // With no format passed in, the TXT_LIN_FACTURA parameter of the invoicing branch is
            // used instead, so a branch is then mandatory and a missing parameter stops line
            // creation.
            if (formatoTextoFacturaLinea == null)
            {
                if (sucursalFactura == null)
                {
                    throw new ArgumentNullException("sucursalFactura y formatoTexto");
                }

                var pFormatLinea = new ConfiguracionCommonMgr(this.Context, this.CallerUser, this.Empresa, sucursalFactura)
                    .GetValorParametro(sucursalFactura, ParametrosCodes.TXT_LIN_FACTURA);
                if (pFormatLinea == null)
                {
                    throw new BusinessException(ExceptionsMsgs.TXT_LIN_FACTURA_NotDefinedException, ExceptionType.ERROR);
                }
                formatoTextoFacturaLinea = pFormatLinea.GetString();                
            }


            // Prices arrive without taxes; when the document type does not calculate taxes, the
            // rate is 0 and no VAT tax id is linked.
            var linea = new FacturaLinea
            {
                SKUEmpresa = sku,
                Cantidad = cantidad,
                Impuesto = tipoDocumentoCalculaImpuestos ? Convert.ToDecimal(sku.ProductoEmpresa.Impuesto.Tasa) : 0,
                IDImpuestoIVA = tipoDocumentoCalculaImpuestos ? sku.ProductoEmpresa.IDImpuesto : (long?)null,
                PrecioUnitario = precioUnitarioSinImpuestos,
                PrecioUnitarioLista = precioUnitarioListaSinImpuestos,
                EsSaldo = sku.EsSaldo,
                CodigoEscaneado = codigoEscaneado,
                Descuento = descuento, // Estos descuentos por parametros son por linea, si o si tienen que ser mayor a cero, los otros no los aplica el mgr pq no sabria donde aplicarlo que por default es en la linea.
            };

            // imagenData works as a cache shared across calls, keyed by (product id, variant id or
            // null); on a miss the image is loaded and stored even when null, so later lines for
            // the same product and variant skip the lookup.
            if (imagenData != null 
                && imagenData.ContainsKey(new Tuple<long, long?>(sku.SKU.IDProducto, sku.SKU.Variante?.ID)))
                linea.ImagenPrincipal = imagenData.GetValue(new Tuple<long, long?>(sku.SKU.IDProducto, sku.SKU.Variante?.ID));
            else
            {
                var imagenSKU = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal).GetImagenSKU(sku.SKU);
                linea.ImagenPrincipal = imagenSKU;
                if (imagenData != null)
                    imagenData.Add(new Tuple<long, long?>(sku.SKU.IDProducto, sku.SKU.Variante?.ID), imagenSKU);
                if(imagenSKU != null)
                {
                    // The URL is resolved only for freshly loaded images; cache hits reuse the
                    // same Imagen object, which already carries the URL set on its first load.
                    string imageURL = new ConfiguracionCommonMgr(Context, CallerUser, Empresa, Sucursal).GetURLImages(new List<EntityID<Imagen>>() { imagenSKU.GetEntityID() }).Values.FirstOrDefault();
                    linea.ImagenPrincipal.ImageURL = imageURL;
                }
            }


            Costo costo = null;
            // CostoNivelProducto chooses between the product-level cost and the SKU's own cost; a
            // null cost leaves CostoSKU unset.
            if (sku.ProductoEmpresa.CostoNivelProducto)
            {
                costo = sku.ProductoEmpresa.Costo;
            }
            else
            {
                costo = sku.Costo;
            }

            if (costo != null)
            {
                // Converts the cost from its own currency into the invoice currency using the
                // interbank rate.
                linea.CostoSKU = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                    .ConvertPrecioCotizInterbancaria(costo.CostoValor, costo.GetReferenceEntityID<Costo, Moneda>(x => x.Moneda), moneda.GetEntityID());
            }

            // The text is rendered before UnidadVenta and TotalLinea are assigned, so a format
            // that references them sees their values as they stand at this point;
            // TextoLineaOriginal keeps a copy of the generated text.
            linea.TextoLinea = CreateTextoLineaFactura(linea, formatoTextoFacturaLinea);
            linea.TextoLineaOriginal = linea.TextoLinea;
            linea.UnidadVenta = linea.SKUEmpresa.UnidadVentas;
            // Descuento is a percentage applied after rounding the gross amount: tax-inclusive
            // unit price 12.10 × quantity 3 = 36.30, and with Descuento 10 the result is 36.30 ×
            // 0.9 = 32.67.
            var totalLinea = Math.Round(linea.PrecioUnitarioImpuestoInc * (decimal)linea.Cantidad, 2);
            if (linea.Descuento > 0)
            {
                totalLinea = totalLinea * (1 - ((linea.Descuento / 100)));
            }

            linea.TotalLinea = Math.Round(totalLinea, 2);
            var skuComponenteList = this.Context.EmptySKUEmpresaSet.Include(x => x.Componentes[0].Componente.CodigosBarras).Include(x => x.Componentes[0].Componente.SKU.Producto)
                .Where(x => x.IDSKUEmpresa == sku.IDSKUEmpresa).First()?.Componentes?.ToList();
            // For products that do not count stock by default, each component is listed in
            // Comentario with its quantity scaled by the line quantity; a component quantity of 2
            // on a line of 3 gives "Cant 6".
            if(!sku.ProductoEmpresa.Producto.ContabilizaStockDefecto && sku.Componentes.Any())
            {
                foreach (var skuComponente in sku.Componentes)
                {
                    linea.Comentario += StringUtils.FormatString("{0} - {1}, Cant {2}", skuComponente.Componente.CodigoInterno, skuComponente.Componente.SKU.Producto.Nombre,
                    skuComponente.Cantidad * cantidad) + Environment.NewLine;
                }
            }
            // Every category in allCategorias is passed to the line, then product properties are
            // added, so rule evaluation sees both.
            allCategorias.ForEach(x =>
            {
                linea.SetValorCategoriaPropertiesForRules(x);
            });

            linea.AddPropiedadesProductoPropertiesForRules();
            linea.ProductoPropiedades = sku.Propiedades.Flatten<PropiedadProducto>();
            return linea;
        }

        /// <summary>
        /// Resolves one price for the SKU from the client (which may be null), currency, override
        /// price list and branch, and passes it as both the unit price and the list price.
        /// </summary>
        public FacturaLinea CreateLineaFacturaRetail(SKUEmpresa sku, double cantidad, Cliente cliente, Moneda moneda, ListaPrecio listaOverride, Sucursal sucursalFactura,
            string formatoTextoFacturaLinea, List<CategoriaProducto> allCategorias, bool tipoDocumentoCalculaImpuestos, string codigoEscaneado, Dictionary<Tuple<long, long?>, Imagen> imagenData = null,
            decimal descuento = 0)
        {

            var precio = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                .GetPrecioSKUEmpresaForFacturacion(
                    idSKUEmpresa: sku.ID,
                    idCliente: cliente?.ID,
                    moneda: moneda,
                    listaOverride: listaOverride,
                    sucursalAConsultar: sucursalFactura
                );

            return CreateLineaFacturaRetail(sku, cantidad, moneda, precio, precio, sucursalFactura, formatoTextoFacturaLinea, 
                allCategorias, tipoDocumentoCalculaImpuestos, codigoEscaneado, imagenData, descuento);
        }

        /// <summary>
        /// Unlike the retail builder, this one does not look up a format parameter, does not take a
        /// discount or scanned code, and does not set images or component comments; the unit price
        /// comes from the supplier's price.
        /// </summary>
        public FacturaLinea CreateLineaFacturaCompra(SKUEmpresa sku, double cantidad, Moneda moneda, Proveedor proveedor, Sucursal sucursalFactura, string formatoTextoFacturaLinea, List<CategoriaProducto> allCategorias, bool tipoDocumentoCalculaImpuestos)
        {
            var linea = new FacturaLinea
            {
                SKUEmpresa = sku,
                Cantidad = cantidad,
                Impuesto = tipoDocumentoCalculaImpuestos ? Convert.ToDecimal(sku.ProductoEmpresa.Impuesto.Tasa) : 0,
                IDImpuestoIVA = tipoDocumentoCalculaImpuestos ? sku.ProductoEmpresa.IDImpuesto : (long?)null,
            };

            // A supplier id of 0 leaves PrecioUnitario at its default, because
            // GetPrecioProveedorSKU rejects 0.
            if (proveedor.IDProveedor != 0)
            {
                linea.PrecioUnitario = GetPrecioProveedorSKU(sku, proveedor.IDProveedor);
            }
            linea.EsSaldo = sku.EsSaldo;


            Costo costo = null;
            if (sku.ProductoEmpresa.CostoNivelProducto)
            {
                costo = sku.ProductoEmpresa.Costo;
            }
            else
            {
                costo = sku.Costo;
            }

            if (costo != null)
            {
                linea.CostoSKU = new ProductoCommonMgr(Context, CallerUser, Empresa, Sucursal)
                    .ConvertPrecioCotizInterbancaria(costo.CostoValor,
                    costo.GetReferenceEntityID<Costo, Moneda>(x => x.Moneda), moneda.GetEntityID());
            }

            linea.TextoLinea = CreateTextoLineaFactura(linea, formatoTextoFacturaLinea);
            linea.UnidadVenta = linea.SKUEmpresa.UnidadVentas;            
            // Descuento is not assigned in this method, so the discount step only changes the
            // total if the line's Descuento is already non-zero.
            var totalLinea = Math.Round(linea.PrecioUnitarioImpuestoInc * (decimal)linea.Cantidad, 2);
            if (linea.Descuento > 0)
            {
                totalLinea = totalLinea * (1 - ((linea.Descuento/ 100)));
            }

            linea.TotalLinea = Math.Round(totalLinea, 2);

            allCategorias.ForEach(x =>
            {
                linea.SetValorCategoriaPropertiesForRules(x);
            });

            linea.AddPropiedadesProductoPropertiesForRules();
            linea.ProductoPropiedades = sku.Propiedades.Flatten<PropiedadProducto>();
            return linea;
        }

        /// <summary>
        /// Returns the supplier's cost for the SKU: a row for the exact SKU takes priority,
        /// otherwise a product-level row is used, and 0 is returned when the supplier has no
        /// matching row.
        /// </summary>
        public decimal GetPrecioProveedorSKU(SKUEmpresa skuEmpresa, long idProveedor)
        {
            if (skuEmpresa == null)
            {
                throw new ArgumentNullException("skuEmpresa");
            }
            if (idProveedor == 0)
            {
                throw new ArgumentNullException("idProveedor");
            }
            List<PrecioProveedor> precioProveedorList = Context.EmptyPrecioProveedorSet
                .Where(pps => pps.IDProveedor == idProveedor && (pps.IDSKUEmpresa == skuEmpresa.IDSKUEmpresa || pps.IDProductoEmpresa == skuEmpresa.IDProductoEmpresa))
                .ToList();

            if (!precioProveedorList.Any())
                return 0;
            PrecioProveedor precioProveedor = precioProveedorList.Where(pps => pps.IDSKUEmpresa == skuEmpresa.IDSKUEmpresa).FirstOrDefault();
            if (precioProveedor != null)
            {
                return precioProveedor.Costo;
            }
            else
            {
                // With several product-level rows and no SKU row, First takes whichever row the
                // query returned first, since no ordering is applied.
                return precioProveedorList.First().Costo;
            }
        }

        /// <summary>
        /// Genera el texto de la linea de la factura (TextoLinea) a partir de un formatString guardado en la sucursal (TipoConfiguracion.EN_TEXTO_LIN_FACTURA)
        /// y la información ya cargada en la linea de la factura (FacturaLinea.*)
        /// Únicamente se deber llamar antes del save() de la factura->linea, no se realiza ningún impacto en la base de datos
        /// </summary>
        public String CreateTextoLineaFactura(FacturaLinea fl, String formatoTextoFacturaLinea)
        {
            if (formatoTextoFacturaLinea == null)
            {
                throw new ArgumentNullException("formatoTextoFacturaLinea");
            }
            try
            {
                // The format is split on "/\" or ";": the first part is a composite format string
                // and the rest are dotted property paths read from the line, for example "{0} x
                // {1};Cantidad;SKUEmpresa.UnidadVentas" fills {0} with Cantidad and {1} with the
                // SKU's UnidadVentas.
                string[] args = formatoTextoFacturaLinea.Split(new String[] { "/\\", ";" }, StringSplitOptions.None);
                if (args == null || args.Length < 2)
                {
                    throw new Exception();
                }

                String formatString = args[0];
                List<Object> dataElements = new List<Object>();

                for (int i = 1; i < args.Length; i++)
                {
                    string[] subArgs = args[i].Trim().Split('.');
                    // Es defualt pero puede cambiar de tipo ya que deja navegar.
                    Type type = typeof(FacturaLinea);
                    Object thisDataElement = fl;
                    foreach (string prop in subArgs)
                    {
                        // A null value partway along a path stops navigation and yields null for
                        // that placeholder, which String.Format renders as empty text.
                        if (type == null)
                        {
                            break;
                        }
                        // Each step looks up the property on the runtime type of the current
                        // value, so a path can reach properties of a derived type; an unknown name
                        // throws.
                        PropertyInfo property = type.GetProperty(prop);
                        if (property == null)
                        {
                            throw new Exception(prop + " No definido en " + type.Name);
                        }
                        thisDataElement = property.GetValue(thisDataElement, null);
                        if (thisDataElement != null)
                        {
                            type = thisDataElement.GetType();
                        }
                        else
                        {
                            type = null;
                        }
                    }
                    dataElements.Add(thisDataElement);
                }

                return String.Format(formatString, dataElements.ToArray()).Trim();
            }
            catch (Exception ex)
            {
                // Any failure, including fewer than two parts or placeholders that do not match
                // the number of paths, is reported as an invalid-format business error.
                throw new BusinessException(ExceptionsMsgs.TXT_LIN_FACTURA_InvalidFormatException, ex, ExceptionType.ERROR);
            }
        }

        public void GenerarVencimientosFacturaCompra(Factura factura, decimal? importeEntrega = 0)
        {
            factura.Vencimientos.Clear();

            var IdTerminoPago = factura.TerminosPago.First().IDTerminoPago;
            TerminoPago terminoPago = Context.EmptyTerminoPagoSet.Where(tp => tp.IDTerminoPago == IdTerminoPago).First();

            // The default is 0, not null, so the down payment is computed from PtajePagoContado
            // only when the caller passes null explicitly: a total of 1000 at 30 percent gives
            // 300.
            importeEntrega = importeEntrega.HasValue ? importeEntrega : Math.Round((factura.TotalFinalIVAIncl * (decimal)terminoPago.PtajePagoContado) / 100, 0);

            // An explicit down payment is rejected when the payment term has no cash percentage.
            if (terminoPago.PtajePagoContado == 0 && importeEntrega > 0)
                throw new ErrorDeProgramacionException("No se puede ingresar un importe de Entrega en un Término de Pago sin PtajePagoContado");

            if (factura.FechaDocumento == DateTime.MinValue)
            {
                throw new BusinessException("! Debe indicar una fecha de creacion del documento");
            }

            decimal total = 0;
            decimal importe = factura.TotalFinalIVAIncl - importeEntrega.Value;
            // A positive down payment adds an extra first installment, due on the document date.
            int counts = importeEntrega > 0 ? terminoPago.CantidadVencimientos + 1 : terminoPago.CantidadVencimientos;

            for (int i = 0; i < counts; i++)
            {
                var vtoFactura = new FacturaVencimiento();
                vtoFactura.Factura = factura;
                vtoFactura.Cuota = i + 1;
                vtoFactura.TotalCuotas = counts;
                vtoFactura.Sucursal = factura.Sucursal;
                vtoFactura.IDSucursalEmision = factura.IDSucursal;

                if (importeEntrega > 0 && i == 0)
                {
                    vtoFactura.FechaVencimiento = factura.FechaDocumento;
                    vtoFactura.Monto = importeEntrega.Value;
                }
                else
                {
                    // Installments are spaced evenly across DiasVencimientoFactura: with 90 days,
                    // 3 installments and a down payment, i = 1, 2 and 3 fall at 30, 60 and 90
                    // days; without one, i = 0, 1 and 2 get those same offsets.
                    var diasMedios = terminoPago.DiasVencimientoFactura / terminoPago.CantidadVencimientos;
                    int plus;
                    if (i != 0)
                    {
                        plus = importeEntrega > 0 ? i : i + 1;
                    }
                    else
                    {
                        plus = 1;
                    }
                    var diasVenc = diasMedios * plus;

                    vtoFactura.FechaVencimiento = factura.FechaDocumento.AddDays(diasVenc);
                    // The remaining amount is split evenly and rounded to whole units: 700 across
                    // 3 installments gives 233 each.
                    vtoFactura.Monto = Math.Round(importe / terminoPago.CantidadVencimientos, 0);

                    total += vtoFactura.Monto;
                }

                // The last installment absorbs the rounding remainder, so 233 + 233 + 234 adds
                // back up to 700.
                if ((i + 1) == counts)
                {
                    vtoFactura.Monto += (importe - total);
                }
            }
        }
    }
}
