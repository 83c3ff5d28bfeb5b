/*
 * Drives point-of-sale sales end to end through Db.Branch and Db.Server, then checks what follows
 * them: coupons, loyalty points, printing and pre-printed numbering, fiscal printing, cancellation
 * by credit note, rollback, credit instalments, suspended invoices and vales. The nested Venta
 * class builds one shared catalogue of types on first use of Venta.Cat. Every test then sells the
 * same way: Sku creates a priced product, Nueva builds the invoice with its totals, and Cerrar
 * opens the till, pays in cash and saves. Printer mappings are saved per POS, so each test that
 * prints calls MapearPos or saves its own mapping first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using hfl.argentina;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Common.Utils;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Stubs;
using Xunit;

namespace MileLio.Tests
{
    // Jobs 5-9, 12-14: the POS sale and what follows it (printing, suspend, returns, vales, coupons, loyalty),
    // on the organisation of Db, through the facades.
    public class JobsVentasTests
    {
        // Makes sales as the POS client does: a product priced in the catalogue's list, an open till, a cash invoice.
        internal static class Venta
        {
            // The products, their tax and their price list are the catalogue test's (JobsCatalogoTests.Catalogo.M).
            public class Catalogo
            {
                /// <summary>
                /// Cerrar passes this warehouse to CreateFactura, so every sale takes its stock
                /// from here; the rollback test reads its stock here too.
                /// </summary>
                public Deposito Deposito;
                /// <summary>
                /// Cash payment type that Cerrar always adds; PagoVale is the one ConVale adds when
                /// a vale is handed in.
                /// </summary>
                public TipoMedioPago Efectivo;
                public TipoMedioPago PagoVale;
                /// <summary>
                /// Nueva uses this type by default; its IDTipoDocContraDoc points at NotaCredito,
                /// the type of the document that AnularFactura issues.
                /// </summary>
                public TipoDocumento Factura;
                public TipoDocumento NotaCredito;
                public TipoDocumento Vale;
                /// <summary>
                /// Layout and Formulario back the POS printer mapping: invoices of Factura print on
                /// Layout and take their pre-printed series and numbers from Formulario.
                /// </summary>
                public ReporteLayout Layout;
                public FormularioNumerador Formulario;
            }

            /// <summary>
            /// Lazy builds the catalogue on the first read of Cat and keeps it for the rest of the
            /// process, so all tests share one set of types. Its default thread-safe mode runs
            /// Crear only once, even if tests read Cat at the same time.
            /// </summary>
            static readonly Lazy<Catalogo> cat = new Lazy<Catalogo>(Crear);
            public static Catalogo Cat => cat.Value;

            /// <summary>
            /// Saves in dependency order. The warehouse is saved before its default location is
            /// set. The movement types are saved before the document types that copy their IDs.
            /// NotaCredito is saved before Factura, because Factura's IDTipoDocContraDoc reads
            /// NotaCredito.ID.
            /// </summary>
            static Catalogo Crear()
            {
                var f = Db.Server;
                var c = new Catalogo();
                // The warehouse the POS sells from, with the default location that sales take stock out of.
                var ubicacion = new DepositoUbicacion { CodigoBarras = Db.Code("UB") };
                c.Deposito = new Deposito
                {
                    Codigo = Db.Code("D"), Nombre = "Ventas " + Db.Tag,
                    Sucursal = new Sucursal { IDSucursal = Db.Sucursal.ID, IDEmpresa = Db.Empresa.ID, IDDepositoVentas = Db.Sucursal.IDDepositoVentas, IDDepositoTransferencias = Db.Sucursal.IDDepositoTransferencias }.MarkAsUnchanged(),
                };
                c.Deposito.Ubicaciones.Add(ubicacion);
                f.SaveDeposito(c.Deposito);
                // Then the saved location becomes the default one, as the warehouse editor does.
                ubicacion.AcceptChanges();
                c.Deposito.UbicacionDefault = ubicacion;
                f.SaveDeposito(c.Deposito);
                c.Efectivo = new TipoMedioPago { Codigo = Db.Code("E"), Nombre = "Efectivo POS " + Db.Tag, TipoMPago = TipoMPago.Efectivo, HabilitadoCobranza = true };
                f.SaveTipoMedioPago(c.Efectivo);
                c.PagoVale = new TipoMedioPago { Codigo = Db.Code("V"), Nombre = "Vale " + Db.Tag, TipoMPago = TipoMPago.Vale, HabilitadoCobranza = true };
                f.SaveTipoMedioPago(c.PagoVale);
                // Sales take stock out and put cash in; returns do the opposite.
                var cajaVenta = new TipoMovimientoCaja { Codigo = Db.Code("MC"), Nombre = "Venta " + Db.Tag, Signo = Signo.POSITIVO };
                var cajaDevolucion = new TipoMovimientoCaja { Codigo = Db.Code("MC"), Nombre = "Devolucion " + Db.Tag, Signo = Signo.NEGATIVO };
                var stockSalida = new TipoMovimientoStock { Codigo = Db.Code("MS"), Nombre = "Salida venta " + Db.Tag, Signo = Signo.NEGATIVO };
                var stockEntrada = new TipoMovimientoStock { Codigo = Db.Code("MS"), Nombre = "Entrada devolucion " + Db.Tag, Signo = Signo.POSITIVO };
                f.SaveTipoMovimientoCaja(cajaVenta);
                f.SaveTipoMovimientoCaja(cajaDevolucion);
                f.SaveTipoMovimientoStock(stockSalida);
                f.SaveTipoMovimientoStock(stockEntrada);
                // A cash invoice that can be cancelled by its credit note, and a voucher type of 30 days.
                c.NotaCredito = new TipoDocumento
                {
                    Codigo = Db.Code("N"), Nombre = "NC " + Db.Tag, Prefijo = "N", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal,
                    ModoImpresion = ModoImpresion.Print, CantViasImprimir = 1, EsContado = true, EsDevolucion = true, MueveStock = true,
                    IDTipoMovimientoCaja = cajaDevolucion.ID, IDTipoMovimientoStockEntrada = stockEntrada.ID, IDTipoMovimientoStockSalida = stockSalida.ID,
                };
                f.SaveTipoDocumento(c.NotaCredito);
                // Factura admits cancellation and names the credit note as its counter document,
                // which the cancellation test reads back through GetTipoDocumentoContraDocumento.
                c.Factura = new TipoDocumento
                {
                    Codigo = Db.Code("F"), Nombre = "Contado " + Db.Tag, Prefijo = "C", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal,
                    ModoImpresion = ModoImpresion.Print, CantViasImprimir = 1, EsContado = true, AdmiteCancelacion = true, MueveStock = true,
                    IDTipoDocContraDoc = c.NotaCredito.ID,
                    IDTipoMovimientoCaja = cajaVenta.ID, IDTipoMovimientoStockEntrada = stockEntrada.ID, IDTipoMovimientoStockSalida = stockSalida.ID,
                };
                f.SaveTipoDocumento(c.Factura);
                // DiasVencimiento 30 sets the due date of each vale of this type; the vale test
                // asserts it as today plus 30.
                c.Vale = new TipoDocumento
                {
                    Codigo = Db.Code("V"), Nombre = "Vale " + Db.Tag, Prefijo = "V", Tipo = TipoDoc.VALE, Modo = ModoTipoDocumento.Normal,
                    ModoImpresion = ModoImpresion.Print, CantViasImprimir = 1, DiasVencimiento = 30,
                };
                f.SaveTipoDocumento(c.Vale);
                // The POS menu offers the POS's default type; the report layout prints both invoice types.
                f.SavePOSTiposDocumento(new List<POS> { Db.Pos }, new Dictionary<long, List<ConfiguracionMenuPOS>>
                {
                    { Db.Pos.ID, new List<ConfiguracionMenuPOS>
                        {
                            new ConfiguracionMenuPOS { IDPOS = Db.Pos.ID, IDTipoDocumento = Db.TipoDocumento.ID, IDMoneda = Db.Moneda.ID, Orden = 1 },
                            new ConfiguracionMenuPOS { IDPOS = Db.Pos.ID, IDTipoDocumento = c.Factura.ID, IDMoneda = Db.Moneda.ID, Orden = 2 },
                        } },
                });
                // Invoices of the POS print on a report layout; the cash type takes its numbers from a pre-printed form.
                c.Layout = new ReporteLayout { Nombre = "Factura " + Db.Tag, Layout = "<XtraReportsLayoutSerializer />", tTipo = 0 };
                f.SaveReporteLayout(c.Layout);
                // The form starts at series A, number 100. Tests read the next number with
                // GetSiguienteNumeroPreimpreso instead of assuming it, because each print and
                // annulment in earlier tests moves it on.
                c.Formulario = new FormularioNumerador { Nombre = "Form " + Db.Tag, IDSucursal = Db.Sucursal.ID, UltimaSerieImpresa = "A", UltimoNumeroImpreso = 100 };
                f.SaveFormularioNumerador(c.Formulario);
                return c;
            }

            /// <summary>The printer mapping of Db.Pos for both invoice types, taking over what another test left there.</summary>
            public static void MapearPos() => Db.Server.SaveMapeoImpresoraLocal(new List<MapeoImpresoraLocal>
            {
                new MapeoImpresoraLocal { IDTipoDocumento = Cat.Factura.ID, IDImpresoraVirtual = Cat.Formulario.IDImpresora, IDReporteLayout = Cat.Layout.ID },
                new MapeoImpresoraLocal { IDTipoDocumento = Cat.NotaCredito.ID, IDReporteLayout = Cat.Layout.ID },
            }, Db.Pos.GetEntityID());

            /// <summary>A new product of one SKU in Db.Empresa, with a cost, priced (without tax) in the catalogue's list.</summary>
            public static SKUEmpresa Sku(decimal precio)
            {
                // NuevoProducto must yield exactly one SKU holding exactly one SKUEmpresa, or
                // Single throws.
                var p = JobsCatalogoTests.Catalogo.NuevoProducto();
                var item = p.SKUs.Single().SKUsEmpresa.Single();
                // The cost is half the price, in the test currency: a price of 100 gets a cost of
                // 50.
                item.Costo = new Costo { IDMoneda = Db.Moneda.ID, IDEmpresa = Db.Empresa.ID, CostoValor = precio / 2 };
                Db.Server.SaveProducto(p);
                // The price goes into the catalogue's list only after SaveProducto, because the
                // edit refers to the SKUEmpresa by item.ID.
                Db.Server.SaveEdicionPrecios(new List<SKUPrecioEdit> { new SKUPrecioEdit { IDListaPrecio = JobsCatalogoTests.Catalogo.M.Lista.ID, IDSKUEmpresa = item.ID, Precio = precio } });
                // The SKU is read back through the branch facade in the shape that
                // CreateLineaFacturaRetail takes, instead of returning item itself.
                return Db.Branch.GetSKUEmpersaForFacturacion(new EntityID<SKUEmpresa>(item.ID), null, null, null);
            }

            public static void AbrirCaja()
            {
                // The till is opened only when it is closed, so tests can call this again and
                // again, in any order, without a second opening.
                if (!Db.Branch.IsCajaDelPOSAbierta())
                    Db.Branch.SaveArqueoCaja(Db.Branch.CreateNewArqueoCaja(TipoArqueo.APERTURA_CAJA), false);
            }

            public static ClienteFinalRetail Cliente(FidelizacionCliente tarjeta = null)
            {
                // Apellido and Email carry the whole code, and DocumentoIdentidad carries the code
                // minus its first character; the vale test finds the customer's vales by that
                // DocumentoIdentidad.
                var codigo = Db.Code("C");
                var c = new ClienteFinalRetail
                {
                    Nombre = "Cliente", Apellido = codigo, DocumentoIdentidad = codigo.Substring(1), IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI,
                    IDCategoriaCliente = Db.Categoria.ID, IDEmpresa = Db.Empresa.ID, Email = codigo + "@milelio.test",
                };
                // A loyalty card, when given, is attached before the customer is saved, so it is
                // stored with the customer.
                if (tarjeta != null)
                    c.Fidelizaciones.Add(tarjeta);
                Db.Branch.SaveClienteFinalRetail(c);
                return c;
            }

            /// <summary>An invoice of the test's cash type (or the given one) with one line per SKU, totals calculated.</summary>
            public static Factura Nueva(params SKUEmpresa[] skus) => Nueva(Cat.Factura, skus);

            /// <summary>
            /// With no SKUs this gives an invoice without lines, which the vale tests fill through
            /// ValeVendido instead.
            /// </summary>
            public static Factura Nueva(TipoDocumento tipo, params SKUEmpresa[] skus)
            {
                var b = Db.Branch;
                var f = new Factura
                {
                    TipoDocumento = tipo, IDTipoDocumento = tipo.ID, Moneda = Db.Moneda, IDMoneda = Db.Moneda.ID,
                    IDVendedor = Db.Admin.ID, IDTipoEmpleadoVendedor = Db.TipoEmpleado.ID, FechaDocumento = DateTime.Now, FechaVencimiento = DateTime.Today,
                };
                // The categories are read once and passed to each line.
                var categorias = b.GetAllCategoriaProducto(false);
                foreach (var sku in skus)
                {
                    // Each line has quantity 1 and is priced from the catalogue's list in the test
                    // currency; tax is calculated only when the document type's CalculaImpuestos
                    // says so.
                    var linea = b.CreateLineaFacturaRetail(sku, 1, null, f.Moneda, JobsCatalogoTests.Catalogo.M.Lista, Db.Sucursal, "{0};SKUEmpresa.SKU.Producto.Nombre", categorias, f.TipoDocumento.CalculaImpuestos, null);
                    // The POS names each line for the rules engine.
                    linea.InvoiceArticleID = "L" + (f.Lineas.Count + 1);
                    // The name is taken from the count before Add, so the first line is L1 and the
                    // second L2.
                    f.Lineas.Add(linea);
                }
                // Totals are filled here so callers can read TotalFinalIVAIncl, or run
                // EjecutarPromociones on the invoice, before closing it.
                b.CalculateFacturaTotals(f);
                return f;
            }

            /// <summary>Pays the invoice in cash and closes it with BranchFacade.CreateFactura.</summary>
            public static Tuple<ReturnFacturacion, Factura> Cerrar(Factura f, decimal? efectivo = null, FidelizacionCliente tarjeta = null)
            {
                // Opening the till here lets any test close a sale without preparing the till
                // itself.
                AbrirCaja();
                // Cash defaults to TotalFinalIVAIncl as it stands before the recalculation below,
                // so a caller that changes lines or discounts must recalculate first. Passing
                // efectivo 100 for a 70 invoice gives change of 30.
                f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = Cat.Efectivo.ID, TipoMedioPago = Cat.Efectivo, IDMoneda = f.IDMoneda, Monto = efectivo ?? f.TotalFinalIVAIncl });
                // Totals are recalculated once the payment is on the invoice, before it is saved.
                Db.Branch.CalculateFacturaTotals(f);
                // Item1 carries the outcome of the sale (change, points generated and used) and
                // Item2 the saved invoice with its ID.
                return Db.Branch.CreateFactura(f, null, tarjeta, 0, 0, Cat.Deposito.GetEntityID(), null);
            }

            /// <summary>
            /// Sells one new product at the given price, paid in exact cash, and returns the saved
            /// invoice.
            /// </summary>
            public static Factura Vender(decimal precio) => Cerrar(Nueva(Sku(precio))).Item2;

            /// <summary>Numbers and prints the invoice without a printer (the report mapping of the POS).</summary>
            public static FacturaSelectionData Imprimir(Factura f) => Db.Branch.PrintFactura(f.ID, Db.Pos.GetEntityID(), false, null, false, false);
        }

        static MotivoReimpresionDocumento Motivo()
        {
            // Each reason gets its own text; the reprint and form-annulment calls take its ID.
            var m = new MotivoReimpresionDocumento { Motivo = "Motivo " + Db.Tag };
            Db.Server.SaveMotivoReimpresionDocumento(m);
            return m;
        }

        [Fact]
        public void DiscountCouponIsReservedAndMarkedUsedByTheSaleThatTakesIt()
        {
            var b = Db.Branch;
            // These four parameters shape what GenerarCuponDescuento gives: a validity of 15 days
            // and a discount of 10, both asserted below, plus the text the mail must contain.
            Db.Parametro(Db.Sucursal, ParametrosCodes.CUPON_CAMBIO_MAIL_REPORTE, Venta.Cat.Layout.ID.ToString());
            Db.Parametro(Db.Sucursal, ParametrosCodes.CUPON_CAMBIO_MAIL_TEXTO_CUPON, "10% por actualizar su mail");
            Db.Parametro(Db.Sucursal, ParametrosCodes.CUPON_CAMBIO_MAIL_VIGENCIA, "15");
            Db.Parametro(Db.Sucursal, ParametrosCodes.CUPON_CAMBIO_MAIL_DTO, "10");
            var cliente = Venta.Cliente();

            var cupon = b.GenerarCuponDescuento(cliente).Item1;

            Assert.Equal(DateTime.Today.AddDays(15), cupon.Vencimiento);
            Assert.Equal(10, cupon.ValorDto);
            // An anonymous coupon of a fixed amount, numbered next.
            var texto = "Cupon " + Db.Code("M");
            // This coupon is created right after the customer's, so the test expects it to hold
            // the next ID, cupon.ID + 1, and finds it by the code GetCodigo builds from that ID.
            // It carries an amount of 150 and no customer.
            Db.Server.GenerarCupononesPorMonto(texto, DateTime.Today.AddDays(7), Db.Moneda.GetEntityID(), 150, Venta.Cat.Layout.GetEntityID());
            var porMonto = b.ObtenerCuponPromo(CuponPromo.GetCodigo(cupon.ID + 1));
            Assert.Equal(texto, porMonto.TextoCupon);
            Assert.Equal(150, porMonto.ValorImporte);
            Assert.Null(porMonto.IDCliente);
            // A local SMTP listener on port 2526 receives the mail; Esperar polls for it, since
            // the message may arrive after EnviarCuponMail returns.
            using (var smtp = new SmtpServer(2526))
            {
                b.EnviarCuponMail(cupon, b.GetUltimoCupon(cliente.GetEntityID<Cliente>(), cliente.Email).Item2,
                    new MailConfig { Host = "127.0.0.1", Port = 2526, Address = "cupones@localhost" });
                var mail = Esperar(() => smtp.Messages.SingleOrDefault());
                Assert.Equal(new[] { cliente.Email }, mail.To);
                Assert.Contains("10% por actualizar su mail", mail.Data);
            }
            // Reading by the encrypted code must give back the same coupon.
            var leido = b.ObtenerCuponPromo(cupon.CodigoEncriptado);
            Assert.Equal(cupon.ID, leido.ID);
            // Vender never names the coupon, so the IDDocumentoUso and FechaUso checks show that
            // the sale picked up the reserved coupon.
            b.ReservarCupon(leido.GetEntityID());
            var venta = Venta.Vender(20);
            var usado = b.ObtenerCuponPromo(cupon.CodigoEncriptado);
            Assert.Equal(venta.ID, usado.IDDocumentoUso);
            Assert.NotNull(usado.FechaUso);

            // A coupon already used stops the next sale that reserves it; a cleared reservation does not.
            b.ReservarCupon(leido.GetEntityID());
            // Reserving the coupon again after it has been used makes the next sale fail with a
            // BusinessException.
            Assert.Throws<BusinessException>(() => Venta.Vender(20));
            b.ClearCuponesNoUsados();
            Assert.True(Venta.Vender(20).ID > 0);
        }

        [Fact]
        public void LoyaltyCardEarnsPointsOnASaleAndTakesManualMovements()
        {
            // With a points-to-money rate of 2, ConvertPuntosToMoneda turns 50 points into 2 * 50
            // = 100, as asserted below.
            var tarjeta = new TarjetaFidelizacion { Nombre = "Puntos " + Db.Tag, IDEmpresa = Db.Empresa.ID, TasaConversionMLPuntos = 10, TasaConversionPuntosML = 2 };
            Db.Server.SaveTarjetaFidelizacion(tarjeta);
            // The card number is the code without its first character, parsed as a long, so that
            // remainder must be all digits.
            var cliente = Venta.Cliente(new FidelizacionCliente { Numero = long.Parse(Db.Code("9").Substring(1)), IDTarjetaFidelizacion = tarjeta.ID });
            var b = Db.Branch;
            // The card is reached through the customer as read for invoicing, cast to
            // ClienteRetail.
            var fid = b.GetTarjetaFidelizacion((ClienteRetail)b.GetClienteForFacturacion(cliente.ID, null));
            Assert.Equal(tarjeta.ID, fid.IDTarjetaFidelizacion);
            Assert.Equal(2 * 50, b.ConvertPuntosToMoneda(50, tarjeta));

            var f = Venta.Nueva(Venta.Sku(200));
            f.IDCliente = cliente.ID;
            // The sale is closed with the card, and afterwards the card's balance must equal
            // PuntosGenerados and be above zero.
            var r = Venta.Cerrar(f, tarjeta: fid);
            var puntos = b.SearchTarjetaFidelizacion(fid.Numero).Puntos;
            Assert.Equal(r.Item1.PuntosGenerados, puntos);
            Assert.True(puntos > 0);

            // This manual movement of 5 must lower the balance by 5. The next movement, of the
            // whole earlier balance, would leave it at -5 and is refused with a message about
            // negative points.
            b.MovimientoFidelizacionManual(fid.GetEntityID(), 5, false, "ajuste");
            Assert.Equal(puntos - 5, b.SearchTarjetaFidelizacion(fid.Numero).Puntos);
            Assert.Contains("puntos negativos", Assert.ThrowsAny<Exception>(() => b.MovimientoFidelizacionManual(fid.GetEntityID(), puntos, false, "de más")).Message);
            // The manual movement must appear for this customer and card as -5 points.
            var movimientos = b.GetMovimientosFidelizacionByCliente(cliente.GetEntityID<Cliente>(), tarjeta.GetEntityID());
            Assert.Contains(movimientos, x => x.Puntos == -5);

            // Paying 10 with points (the payment type of key 5) spends 10 / 2 = 5 points.
            var saldo = b.SearchTarjetaFidelizacion(fid.Numero).Puntos;
            var conPuntos = Venta.Nueva(Venta.Sku(100));
            conPuntos.IDCliente = cliente.ID;
            var tipoPuntos = Db.Server.GetObjectByID<TipoMedioPago>(5);
            conPuntos.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = tipoPuntos.ID, TipoMedioPago = tipoPuntos, IDMoneda = Db.Moneda.ID, Monto = 10 });
            // After spending 5 points, the balance must end at saldo - 5 plus the points this
            // second sale generates.
            var rp = Venta.Cerrar(conPuntos, conPuntos.TotalFinalIVAIncl - 10, fid);
            Assert.Equal(5, rp.Item1.PuntosUsados);
            Assert.Equal(saldo - 5 + rp.Item1.PuntosGenerados, b.SearchTarjetaFidelizacion(fid.Numero).Puntos);
        }

        /// <summary>
        /// Calls leer up to 50 times, 100 ms apart, so it waits about 5 seconds, then returns null
        /// if nothing came.
        /// </summary>
        static T Esperar<T>(Func<T> leer) where T : class
        {
            for (int i = 0; i < 50; i++)
            {
                var v = leer();
                if (v != null)
                    return v;
                System.Threading.Thread.Sleep(100);
            }
            return null;
        }

        // Adds the vale as a payment of the invoice, as the POS does when the customer hands it in.
        static Factura ConVale(Factura f, Vale vale)
        {
            // The payment is the vale's full MontoIVAInc in the vale's currency, with the vale
            // attached. On a 600 invoice with a 500 vale, the caller pays the other 100 in cash.
            f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = Venta.Cat.PagoVale.ID, TipoMedioPago = Venta.Cat.PagoVale, IDMoneda = vale.IDMoneda, Monto = vale.MontoIVAInc, Vale = vale });
            return f;
        }

        [Fact]
        public void PosSaleIsPricedPromotedTotalledAndSavedWithStockAndCash()
        {
            var b = Db.Branch;
            // Prices are 100 and 40, so the promotion below touches only the 100 line.
            var cara = Venta.Sku(100);
            var barata = Venta.Sku(40);
            // The POS menu built in Crear puts Db.TipoDocumento first.
            Assert.Equal(Db.TipoDocumento.ID, b.GetTipoDocumentoDefaultForFacturacion().IDTipoDocumento);
            // The price read for the POS must be the 100 that Sku put in the list.
            Assert.Equal(100, b.GetPreciosSKUsEmpresaForSales(new List<long> { cara.ID }, null, Db.Moneda, JobsCatalogoTests.Catalogo.M.Lista, Db.Sucursal).Single().Value);
            // A promotion of 10% off the lines over 80, in a group of its own.
            var promo = new Promocion
            {
                Nombre = "Promo " + Db.Tag, IDEmpresa = Db.Empresa.ID, Habilitada = true, IsVigente = true, TipoPromocionComision = TipoPromocionComision.Ventas,
                TextoCondicion = "Factura.Descuento = 0", TextoAccion = "AplicarDescuentoArticulo(10, Linea.PrecioUnitario > 80)",
            };
            b.SaveReglaPromocion(promo);
            // The group is valid from today and is of the Ventas kind, like the promotion; it
            // holds the promotion at Orden 1.
            var grupo = new PromocionesGrupo { Nombre = "Grupo " + Db.Tag, Descripcion = "Promociones de la prueba", IDEmpresa = Db.Empresa.ID, VigenciaDesde = DateTime.Today, TipoPromocionComision = TipoPromocionComision.Ventas };
            grupo.PromocionesEnGrupo.Add(new PromocionEnGrupo { IDPromocion = promo.ID, Orden = 1 });
            b.SaveGrupoPromociones(grupo);

            var f = Venta.Nueva(cara, barata);
            // Reads the group's rules back, limited to this promotion, in the form
            // EjecutarPromociones takes.
            var promos = b.GetPromocionesEnGrupo(new EntityID<PromocionesGrupo>(grupo.IDPromocionesGrupo), new List<EntityID<Promocion>> { promo.GetEntityID() }, null);
            Assert.Single(b.EjecutarPromociones(f, promos, null).PromocionesAplicadas);
            // This recalculation is needed because Cerrar sets the cash amount from
            // TotalFinalIVAIncl before it recalculates; without it the payment would be the total
            // from before the promotion.
            b.CalculateFacturaTotals(f);
            var r = Venta.Cerrar(f);

            var factura = b.SearchFactura(r.Item2.GetEntityID(), true);
            Assert.Equal(2, factura.Lineas.Count);
            // The 100 line less its 10 discount plus the 40 line makes the 130 paid, and exact
            // cash leaves no change.
            Assert.Equal(130, factura.TotalFinalIVAIncl);
            Assert.Equal(Db.Pos.ID, factura.IDPOS);
            Assert.Equal(0, r.Item1.VueltoEfectivoEnMonedaFactura);
            // GetFactura must agree with SearchFactura on the total and the line count.
            var leida = b.GetFactura(r.Item2.GetEntityID());
            Assert.Equal(130, leida.TotalFinalIVAIncl);
            Assert.Equal(2, leida.Lineas.Count);
        }

        [Fact]
        public void InvoiceTakesItsPreprintedNumberOnPrintAndIsRenumbered()
        {
            // The invoice is sold first and printed only after MapearPos links invoices of this
            // type to the form.
            var factura = Venta.Vender(30);
            var b = Db.Branch;
            Venta.MapearPos();
            // The next series and number of the form that the mapping gives to Cat.Factura.
            var siguiente = b.GetSiguienteNumeroPreimpreso(Venta.Cat.Factura.GetEntityID());

            // Printing must use that series and number for the first copy, give an internal
            // number, and move the form's next number on by one.
            var impresa = Venta.Imprimir(factura);

            Assert.Equal(siguiente.Serie, impresa.SeriePreImpresaFormVia1);
            Assert.Equal(siguiente.Numero, impresa.NumeroPreImpresoFormVia1);
            Assert.True(impresa.NumeroInterno > 0);
            Assert.Equal(siguiente.Numero + 1, b.GetSiguienteNumeroPreimpreso(Venta.Cat.Factura.GetEntityID()).Numero);
            // A hand-written number replaces the internal one; the pre-printed form stays.
            Db.Parametro(Db.Sucursal, ParametrosCodes.CONTROL_FECHA_DOCUMENTO_MANUAL, "false");
            // Series M, with the printed internal number plus 1000, replaces the internal series
            // and number, while the form's next number stays where printing left it.
            b.NumerarFactura(factura.GetEntityID(), "M", impresa.NumeroInterno + 1000, DateTime.Today);
            var numerada = b.GetFactura(factura.GetEntityID());
            Assert.Equal("M", numerada.SerieInterna);
            Assert.Equal(impresa.NumeroInterno + 1000, numerada.NumeroInterno);
            Assert.Equal(siguiente.Numero + 1, b.GetSiguienteNumeroPreimpreso(Venta.Cat.Factura.GetEntityID()).Numero);

            // Two exchange tickets of the printed sale on the POS's fiscal plug-in, on one pre-printed form.
            TipoDocumento cambio;
            // Reads the internal ticket-change type, or creates it with that code when the lookup
            // throws.
            try { cambio = b.GetTipoDocumentoInterno(Enums.TipoDocumento_TicketCambio_Code); }
            catch (Exception)
            {
                cambio = new TipoDocumento { Codigo = Enums.TipoDocumento_TicketCambio_Code, Nombre = Db.Code("Ticket cambio "), Prefijo = "K", InternoSistema = true, CantViasImprimir = 1 };
                Db.Server.SaveTipoDocumento(cambio);
            }
            Assert.NotNull(JobsCajaTests.carpetaExtensiones.Value);
            Db.Parametro(Db.Sucursal, ParametrosCodes.TICKET_CAMBIO_HEADER, "CAMBIO#" + Db.Tag);
            Db.Parametro(Db.Sucursal, ParametrosCodes.TICKET_CAMBIO_FOOTER, "30 dias");
            Db.Server.SaveMapeoImpresoraLocal(new List<MapeoImpresoraLocal>
            {
                new MapeoImpresoraLocal { IDTipoDocumento = cambio.ID, IDImpresoraVirtual = Venta.Cat.Formulario.IDImpresora, ImplImprimible = new MileLio.ImpresionFiscal.ImpresionFiscal().GetImprimibleID(), DireccionIPImpresora = "127.0.0.1", ModeloImpresora = Imprimible.MODELO_FISCAL_HASAR_2G_250 },
            }, Db.Pos.GetEntityID());
            // The next number of the ticket-change type, or 1 when there is none yet; two tickets
            // must move it on by 2.
            var proximo = b.GetSiguienteNumeroDocumento(cambio.GetEntityID())?.Numero ?? 1;
            // The command log is cleared so the counts below hold only this print's commands.
            HasarImpresoraFiscalRG3561.Comandos.Clear();

            // Two copies are printed: each must close its own document, and the header's Db.Tag
            // must appear among the commands.
            b.ImprimirTicketCambio(factura.GetEntityID(), false, 2);

            Assert.Equal(2, HasarImpresoraFiscalRG3561.Comandos.Count(c => c == "CerrarDocumento"));
            Assert.Contains(HasarImpresoraFiscalRG3561.Comandos, c => c.Contains(Db.Tag));
            Assert.Equal(proximo + 2, b.GetSiguienteNumeroDocumento(cambio.GetEntityID()).Numero);
        }

        [Fact]
        public void FiscalPrinterPlugInPrintsTheInvoiceGivesItsNumberAndReprintsIt()
        {
            var f = Db.Server;
            Assert.NotNull(JobsCajaTests.carpetaExtensiones.Value);
            // A second POS of the branch gets its own mapping for the fiscal type, leaving
            // Db.Pos's mapping as it was.
            var fiscal = new POS
            {
                Numero = 9, Descripcion = "Fiscal " + Db.Tag, IDSucursal = Db.Sucursal.ID, IDCajaAcumula = Db.Caja.ID, NumeroFiscal = 7,
                IDMonedaFacturacionDefault = Db.Moneda.ID, IDTipoDocumentoFacturacionDefault = Db.TipoDocumento.ID,
            };
            f.SavePOS(fiscal);
            // A fiscal copy of the cash type, numbered by the printer through a form of its own.
            var tipo = Venta.Cat.Factura;
            // A fiscal copy of Cat.Factura, with the same cash and stock movement types, Fiscal
            // set and no counter document.
            var ticket = new TipoDocumento
            {
                Codigo = Db.Code("F"), Nombre = "Ticket " + Db.Tag, Prefijo = "T", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal, ModoImpresion = ModoImpresion.Print,
                CantViasImprimir = 1, EsContado = true, MueveStock = true, Fiscal = true, IDTipoMovimientoCaja = tipo.IDTipoMovimientoCaja,
                IDTipoMovimientoStockEntrada = tipo.IDTipoMovimientoStockEntrada, IDTipoMovimientoStockSalida = tipo.IDTipoMovimientoStockSalida,
            };
            f.SaveTipoDocumento(ticket);
            // The form starts at series 0007, the series the printed invoice must carry.
            var formulario = new FormularioNumerador { Nombre = "Fiscal " + Db.Code("F"), IDSucursal = Db.Sucursal.ID, UltimaSerieImpresa = "0007", UltimoNumeroImpreso = 0 };
            f.SaveFormularioNumerador(formulario);
            // The printable is looked up by the plug-in's ID, and the test needs it found before
            // mapping to it.
            var hasar = Db.Branch.GetImprimible(new MileLio.ImpresionFiscal.ImpresionFiscal().GetImprimibleID());
            Assert.NotNull(hasar);
            f.SaveMapeoImpresoraLocal(new List<MapeoImpresoraLocal>
            {
                new MapeoImpresoraLocal { IDTipoDocumento = ticket.ID, IDImpresoraVirtual = formulario.IDImpresora, ImplImprimible = hasar.GetImprimibleID(), DireccionIPImpresora = "127.0.0.1", ModeloImpresora = Imprimible.MODELO_FISCAL_HASAR_2G_250 },
            }, fiscal.GetEntityID());
            var factura = Venta.Cerrar(Venta.Nueva(ticket, Venta.Sku(50))).Item2;
            // The log is cleared after the sale, so only the print's commands remain.
            HasarImpresoraFiscalRG3561.Comandos.Clear();

            // Printing on the fiscal POS must send an item command and a closing command, and give
            // the invoice series 0007 and the number stored with it.
            var impresa = Db.Branch.PrintFactura(factura.ID, fiscal.GetEntityID(), false, null, false);

            Assert.Contains(HasarImpresoraFiscalRG3561.Comandos, c => c.StartsWith("ImprimirItem|"));
            Assert.Contains("CerrarDocumento", HasarImpresoraFiscalRG3561.Comandos);
            Assert.Equal("0007", impresa.SerieInterna);
            Assert.Equal(impresa.NumeroInterno, Db.Branch.GetFactura(factura.GetEntityID()).NumeroInterno);
            // A fiscal document prints once; a reprint goes to the printer again, which gives it its next number.
            Assert.Throws<BusinessException>(() => Db.Branch.PrintFactura(factura.ID, fiscal.GetEntityID(), false, null, false));
            var reimpresa = Db.Branch.ReimprimirDocumento(factura.ID, Motivo().ID, fiscal.ID, "papel trabado");
            Assert.Equal(factura.ID, reimpresa.ID);
            Assert.Equal(2, HasarImpresoraFiscalRG3561.Comandos.Count(c => c == "CerrarDocumento"));
            Assert.Equal(impresa.NumeroInterno + 1, Db.Branch.GetFactura(factura.GetEntityID()).NumeroInterno);
        }

        [Fact]
        public void PrinterMappingAndPreprintedFormsAnnulledNumbersAreSkipped()
        {
            var b = Db.Branch;
            Venta.MapearPos();
            // The mapping read back must hold the invoice type with the layout that MapearPos gave
            // it.
            var mapeo = b.GetMapeoImpresoraLocal(Db.Pos.GetEntityID());
            Assert.Contains(mapeo, x => x.IDTipoDocumento == Venta.Cat.Factura.ID && x.IDReporteLayout == Venta.Cat.Layout.ID);

            var siguiente = b.GetSiguienteNumeroPreimpreso(Venta.Cat.Factura.GetEntityID());
            Venta.AbrirCaja();
            // Annuls two numbers, the next one and the one after (Numero to Numero + 1), for the
            // form, the POS and the reason, so the next free number becomes Numero + 2.
            b.AnularFormulario(DateTime.Now, siguiente.Serie, siguiente.Numero, siguiente.Numero + 1, Motivo().GetEntityID(), Venta.Cat.Formulario.GetEntityID(),
                Db.Pos.GetEntityID(), "hojas rotas", null, false, false);

            // Both annulled numbers must also be listed: two records of that series between Numero
            // and Numero + 1.
            Assert.Equal(siguiente.Numero + 2, b.GetSiguienteNumeroPreimpreso(Venta.Cat.Factura.GetEntityID()).Numero);
            // Listed with only a lower date bound, the other one left open.
            Assert.Equal(2, b.GetAnulacionesFormularios(DateTime.Today, null, Db.Sucursal.GetEntityID(), Db.Pos.GetEntityID())
                .Count(x => x.SerieOriginal == siguiente.Serie && x.NumeroOriginal >= siguiente.Numero && x.NumeroOriginal <= siguiente.Numero + 1));
            // A mapping with only the document type, no printer and no layout, is refused.
            Assert.Throws<BusinessException>(() => b.SaveMapeoImpresoraLocal(new List<MapeoImpresoraLocal> { new MapeoImpresoraLocal { IDTipoDocumento = Venta.Cat.Factura.ID } }, Db.Pos.GetEntityID()));
        }

        [Fact]
        public void PrintedInvoiceIsFoundEditedAndCancelledByItsCreditNote()
        {
            var b = Db.Branch;
            // Paid 100 in cash for 70: the change, as the POS shows it.
            var venta = Venta.Nueva(Venta.Sku(70));
            // Pays 100 in cash for a 70 invoice.
            var factura = Venta.Cerrar(venta, 100).Item2;
            // GetReturnFactura on the closed invoice gives change of 100 - 70 = 30.
            Assert.Equal(30, b.GetReturnFactura(venta, null).VueltoEfectivoEnMonedaFactura);
            // Cancelling is refused at this point, before the print; the same call after printing
            // succeeds.
            Assert.Throws<BusinessException>(() => b.AnularFactura(factura.GetEntityID(), "temporal", null, 0));
            Venta.MapearPos();
            var impresa = Venta.Imprimir(factura);
            Assert.NotNull(impresa.FechaImpresion);

            // The observations and the seller are changed after printing and must be read back as
            // changed.
            b.ModificarObservacionesFactura(factura.GetEntityID(), "cambio de talle");
            var vendedor = Db.NewUsuario();
            b.ModificarVendedor(factura.GetEntityID(), vendedor);
            var leida = b.GetFactura(factura.GetEntityID());
            Assert.Equal("cambio de talle", leida.Observaciones);
            Assert.Equal(vendedor.ID, leida.IDVendedor);
            Assert.Equal(Venta.Cat.NotaCredito.ID, b.GetTipoDocumentoContraDocumento(Venta.Cat.Factura.GetEntityID()).ID);
            // The main server's copy, through its web service (WS_URL, WS_USUARIO of the branch).
            Db.Parametro(Db.Sucursal, ParametrosCodes.WS_URL, "http://127.0.0.1:18092/MileLioWS.asmx");
            Db.Parametro(Db.Sucursal, ParametrosCodes.WS_USUARIO, Db.Admin.NombreUsuario);
            // The local server listens on the address WS_URL names and is disposed after the
            // remote read.
            using (new MilelioWSServer("http://127.0.0.1:18092/"))
            {
                var remota = b.SearchFacturaWS(factura.GetEntityID(), true);
                Assert.Equal(factura.ID, remota.IDFacturaDTO);
                Assert.Equal(vendedor.ID, remota.IDVendedor);
                // The remote line total is the 70 of the single line.
                Assert.Equal(70, remota.FacturaLineas.Single().TotalLineaConDtoFactura);
            }

            // The credit note must be of NotaCredito type with the invoice's total; the invoice is
            // then marked Extornada, and a second cancellation is refused.
            var nc = b.AnularFactura(factura.GetEntityID(), "devolución", null, 0);

            Assert.Equal(Venta.Cat.NotaCredito.ID, nc.IDTipoDocumento);
            Assert.Equal(factura.TotalFinalIVAIncl, nc.TotalFinalIVAIncl);
            Assert.True(b.SearchFactura(factura.GetEntityID(), true).Extornada);
            Assert.Equal(nc.ID, b.GetFacturas(new List<long> { nc.ID }).Single().ID);
            Assert.Throws<BusinessException>(() => b.AnularFactura(factura.GetEntityID(), "otra vez", null, 0));
        }

        // Job 9: an invoice printed on a pre-printed form is not rolled back; an unprinted one is, with its stock.
        [Fact]
        public void RollBackRefusesAnInvoicePrintedOnAPreprintedFormAndUndoesAnUnprintedOne()
        {
            var b = Db.Branch;
            var sku = Venta.Sku(25);
            var impresa = Venta.Cerrar(Venta.Nueva(sku)).Item2;
            Venta.MapearPos();
            Venta.Imprimir(impresa);
            // The printed invoice is refused with the message
            // RollBackFactura_SoloManualesONoImpresas.
            Assert.Equal(Messages.RollBackFactura_SoloManualesONoImpresas, Assert.Throws<BusinessException>(() => b.RollBackFactura(impresa.GetEntityID())).Message);

            // Reads the SKU's stock in Cat.Deposito, taking a null quantity as 0.
            Func<double> stock = () => Db.Server.GetConsultaStockSKUEmpresaEnDeposito(new SKUEmpresaSelectionData { ID = sku.ID }, Venta.Cat.Deposito.ID, false).CantDeposito ?? 0;
            var antes = stock();
            var sinImprimir = Venta.Cerrar(Venta.Nueva(sku)).Item2;
            // A new unprinted sale of one unit lowers the stock by 1, and its rollback must
            // restore it.
            Assert.Equal(antes - 1, stock());
            b.RollBackFactura(sinImprimir.GetEntityID());
            Assert.Equal(antes, stock());
        }

        [Fact]
        public void CreditSaleIsSplitInInstalmentsAndOneIsDueLater()
        {
            var b = Db.Branch;
            var tipo = Venta.Cat.Factura;
            // A credit type that shares Cat.Factura's movement types, with EsCredito instead of
            // EsContado.
            var credito = new TipoDocumento
            {
                Codigo = Db.Code("F"), Nombre = "Credito " + Db.Tag, Prefijo = "R", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal, ModoImpresion = ModoImpresion.Print,
                CantViasImprimir = 1, EsCredito = true, MueveStock = true, IDTipoMovimientoCaja = tipo.IDTipoMovimientoCaja, IDTipoMovimientoStockEntrada = tipo.IDTipoMovimientoStockEntrada, IDTipoMovimientoStockSalida = tipo.IDTipoMovimientoStockSalida,
            };
            Db.Server.SaveTipoDocumento(credito);
            // Two due dates over 60 days: the 100 invoice must split into two instalments of 50.
            var termino = new TerminoPago { Codigo = Db.Code("TP"), Nombre = Db.Code("60 dias "), CantidadVencimientos = 2, DiasVencimientoFactura = 60 };
            Db.Server.SaveTerminoPago(termino);
            var cliente = Venta.Cliente();
            var f = Venta.Nueva(credito, Venta.Sku(100));
            f.IDCliente = cliente.ID;
            f.TerminosPago.Add(new FacturaTerminoPago { IDTerminoPago = termino.ID, IDMoneda = Db.Moneda.ID, Monto = f.TotalFinalIVAIncl });
            Venta.AbrirCaja();
            // The whole total goes on the payment term, so CreateFactura is called directly rather
            // than through Cerrar, which always adds a cash payment; the till is opened by hand
            // just before.
            var factura = b.CreateFactura(f, null, null, 0, 0, Venta.Cat.Deposito.GetEntityID(), null).Item2;
            // Re-reads the customer's due dates on each call, keeps this invoice's and orders them
            // by Cuota, so index 1 is the second instalment.
            Func<List<FacturaVencimientoSelectionData>> cuotas = () => b.GetVencimientosFromCliente(cliente.ID).Where(x => x.Data.ID == factura.ID).Select(x => x.Vencimiento).OrderBy(x => x.Cuota).ToList();
            Assert.Equal(new[] { 50m, 50m }, cuotas().Select(x => x.Monto));

            // Moves the second instalment to today plus 75, which the fresh read below must show.
            b.CambiarVencimientoFactura(new EntityID<FacturaVencimiento>(cuotas()[1].ID), DateTime.Today.AddDays(75));

            Assert.Equal(DateTime.Today.AddDays(75), cuotas()[1].FechaVencimiento);
        }

        [Fact]
        public void SuspendedInvoiceIsCountedResumedAsANewInvoiceAndDeleted()
        {
            var sku = Venta.Sku(40);
            var b = Db.Branch;
            // The count before the test, so any suspended invoices left by other tests do not
            // matter.
            var antes = b.GetFacturasSuspendidas();
            Venta.AbrirCaja();

            // One invoice of one line is suspended; the second has two lines and a cash payment of
            // 10.
            var id = b.SuspenderFactura(Venta.Nueva(sku));
            // The other one is suspended with a payment already taken; deleting it takes its lines and payments along.
            var conPago = Venta.Nueva(sku, sku);
            conPago.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = Venta.Cat.Efectivo.ID, TipoMedioPago = Venta.Cat.Efectivo, IDMoneda = Db.Moneda.ID, Monto = 10 });
            var otra = b.SuspenderFactura(conPago);

            Assert.Equal(antes + 2, b.GetFacturasSuspendidas());
            // Resuming must give a new, unsaved invoice (ID 0) that is not suspended and has the
            // one line; deleting the other brings the count back to where it started.
            var reanudada = b.ReanudarFactura(new EntityID<Factura>(id), b.GetAllCategoriaProducto(false), true);
            Assert.Equal(0, reanudada.ID);
            Assert.False(reanudada.Suspendida);
            Assert.Single(reanudada.Lineas);
            b.DeleteFacturaSuspendida(new EntityID<Factura>(otra));
            Assert.Equal(antes, b.GetFacturasSuspendidas());
            // The resumed invoice closes as a normal sale of 40 and must be listed by
            // GetFacturasTemporales(true).
            var cerrada = Venta.Cerrar(reanudada).Item2;
            Assert.Equal(40, cerrada.TotalFinalIVAIncl);
            Assert.Contains(b.GetFacturasTemporales(true), x => x.ID == cerrada.ID);
        }

        [Fact]
        public void GiftCardValePaysASaleOnceAndAnExpiredValeIsRefused()
        {
            var b = Db.Branch;
            // No grace days for an expired vale at the branch.
            Db.Parametro(Db.Sucursal, ParametrosCodes.DIAS_ACEPT_VALE_VENC, "0");
            var cliente = Venta.Cliente();
            var codigo = Db.Code("GC");
            // The POS sells the vale: an invoice whose only line is the vale.
            var venta = Venta.Nueva();
            venta.IDCliente = cliente.ID;
            // A vale of 500 in the test currency, of Cat.Vale's type, for the customer.
            venta.ValeVendido = b.CreateVale(cliente.GetEntityID<Cliente>(), DateTime.Now, Db.Moneda.GetEntityID(), 500, Venta.Cat.Vale.GetEntityID(), null);
            b.CalculateFacturaTotals(venta);
            // Totals are recalculated after ValeVendido is set, so the invoice's total must be the
            // vale's 500.
            Assert.Equal(500, Venta.Cerrar(venta).Item2.TotalFinalIVAIncl);
            // This is the customer's only vale, so Single holds.
            var vale = b.GetVales(cliente.DocumentoIdentidad, false, false).Single();
            // The vale's type prints (Print): the vale goes to the POS's report printer, which the DevExpress stand-in does not have.
            Db.Server.SaveMapeoImpresoraLocal(new List<MapeoImpresoraLocal> { new MapeoImpresoraLocal { IDTipoDocumento = Venta.Cat.Vale.ID, IDImpresoraVirtual = Venta.Cat.Formulario.IDImpresora, IDReporteLayout = Venta.Cat.Layout.ID } }, Db.Pos.GetEntityID());
            Assert.Contains("DevExpress", Assert.ThrowsAny<Exception>(() => b.PrintVale(vale.ID, Db.Pos.ID)).Message);
            // Linking the code lets SearchVale find the vale by it, with its due date of today
            // plus 30 from the vale type.
            b.AsociarGiftCardVale(new EntityID<Vale>(vale.ID), codigo);
            var encontrado = b.SearchVale(codigo).Vale;
            Assert.Equal(vale.ID, encontrado.ID);
            Assert.Equal(DateTime.Today.AddDays(30), encontrado.Vencimiento);

            // Due yesterday with no grace days, so paying a 600 sale with the vale plus 100 cash
            // fails as a validation error.
            b.CambiarVencimientoVale(encontrado.GetEntityID(), DateTime.Today.AddDays(-1));
            var vencido = Assert.Throws<BusinessException>(() => Venta.Cerrar(ConVale(Venta.Nueva(Venta.Sku(600)), b.SearchVale(codigo).Vale), 100));
            Assert.Equal(ExceptionType.VALIDATION, vencido.ExceptionType);

            // Due in 5 days, the same payment goes through: the sale takes the vale's customer,
            // the vale becomes UTILIZADO and drops out of the customer's list.
            b.CambiarVencimientoVale(encontrado.GetEntityID(), DateTime.Today.AddDays(5));
            var pagada = Venta.Cerrar(ConVale(Venta.Nueva(Venta.Sku(600)), b.SearchVale(codigo).Vale), 100).Item2;

            Assert.Equal(cliente.ID, pagada.IDCliente);
            Assert.Equal(EstadoVale.UTILIZADO, b.SearchVale(codigo).EstadoVale);
            Assert.Empty(b.GetVales(cliente.DocumentoIdentidad, false, false));

            // A hand-written vale takes the invoice's customer (none: refused) and the form's number, and is sold the same way.
            var manual = Venta.Nueva();
            // Without a customer on the invoice, CreateValeManual is refused.
            Assert.Throws<BusinessException>(() => b.CreateValeManual(manual, Db.Moneda.GetEntityID(), Venta.Cat.Vale.GetEntityID(), 200, null, null));
            manual.Cliente = cliente;
            manual.IDCliente = cliente.ID;
            // With the customer set, the vale takes series M and number 7 of the hand-written
            // form, and SeriePreImpresaTemp holds the M.
            manual.ValeVendido = b.CreateValeManual(manual, Db.Moneda.GetEntityID(), Venta.Cat.Vale.GetEntityID(), 200, new SerieNumero { Serie = "M", Numero = 7 }, null);
            Assert.Equal("M", manual.ValeVendido.SeriePreImpresaTemp);
            b.CalculateFacturaTotals(manual);
            Venta.Cerrar(manual);
            // Once sold, the manual vale of 200 is the customer's only unused vale.
            Assert.Equal(200, b.GetVales(cliente.DocumentoIdentidad, false, false).Single().MontoIVAInc);
        }
    }
}
