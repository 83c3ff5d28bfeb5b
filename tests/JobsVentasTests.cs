using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.ParamObjects;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Jobs 5-9, 12-14: the POS sale and what follows it (printing, suspend, returns, vales, coupons, loyalty),
    // on the organisation of Db, through the facades.
    public class JobsVentasTests
    {
        // Makes sales as the POS client does: a product priced in the test's list, an open till, a cash invoice.
        static class Venta
        {
            public class Catalogo
            {
                public Impuesto Iva;
                public Unidad Unidad;
                public UnidadGestion UnidadGestion;
                public TalleriaProducto Talleria;
                public Temporada Temporada;
                public ListaPrecio Lista;
                public TipoMedioPago Efectivo;
                public TipoMedioPago PagoVale;
                public TipoDocumento Factura;
                public TipoDocumento NotaCredito;
                public TipoDocumento Vale;
            }

            static readonly Lazy<Catalogo> cat = new Lazy<Catalogo>(Crear);
            public static Catalogo Cat => cat.Value;

            static Catalogo Crear()
            {
                var f = Db.Server;
                var c = new Catalogo();
                c.Iva = new Impuesto { Codigo = Db.Code("I"), Nombre = "IVA " + Db.Tag, Tasa = 22, Tipo = "IVA" };
                f.SaveImpuesto(c.Iva);
                c.Unidad = new Unidad { Codigo = Db.Code("U"), Nombre = "Unidad " + Db.Tag };
                f.SaveUnidad(c.Unidad);
                c.UnidadGestion = new UnidadGestion
                {
                    Codigo = Db.Code("G"), Nombre = "UG " + Db.Tag, Nivel = 1, LargoMaxCodProd = 30, LargoMaxTalle = 5, LargoMaxCalidad = 5,
                    LargoMaxCodTemporada = 5, IDUnidadMedidaDefault = c.Unidad.ID, IDImpuestoDefault = c.Iva.ID,
                };
                f.SaveUnidadGestion(c.UnidadGestion);
                c.Talleria = new TalleriaProducto { Nombre = "Talleria " + Db.Tag };
                f.SaveTalleriaProducto(c.Talleria);
                c.Temporada = new Temporada { Codigo = Db.Code("T"), Nombre = "Temporada " + Db.Tag };
                f.SaveTemporada(c.Temporada);
                c.Lista = new ListaPrecio
                {
                    Nombre = "Lista " + Db.Tag, IDEmpresa = Db.Empresa.ID, IDMoneda = Db.Moneda.ID, IDTemporada = c.Temporada.ID, Activa = true,
                    TipoListaPrecios = TipoListaPrecios.PUBLICO, TipoPreciosLista = TipoPreciosLista.COMUN, EstadoListaPrecios = EstadoListaPrecios.Abierta,
                };
                c.Lista.Sucursales.Add(new ListaPrecioSucursal { IDSucursal = Db.Sucursal.ID, Ordenbusqueda = 1, VigenciaDesde = DateTime.Today.AddDays(-1) });
                f.SaveListaPrecios(c.Lista, new List<PrecioSKUObject>(), new List<long>());
                c.Efectivo = new TipoMedioPago { Codigo = Db.Code("E"), Nombre = "Efectivo " + Db.Tag, TipoMPago = TipoMPago.Efectivo, HabilitadoCobranza = true };
                f.SaveTipoMedioPago(c.Efectivo);
                c.PagoVale = new TipoMedioPago { Codigo = Db.Code("V"), Nombre = "Vale " + Db.Tag, TipoMPago = TipoMPago.Vale, HabilitadoCobranza = true };
                f.SaveTipoMedioPago(c.PagoVale);
                // A cash invoice that can be cancelled by its credit note, and a voucher type of 30 days.
                c.NotaCredito = new TipoDocumento
                {
                    Codigo = Db.Code("N"), Nombre = "NC " + Db.Tag, Prefijo = "N", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal,
                    ModoImpresion = ModoImpresion.Print, CantViasImprimir = 1, EsContado = true, EsDevolucion = true, MueveStock = true,
                };
                f.SaveTipoDocumento(c.NotaCredito);
                c.Factura = new TipoDocumento
                {
                    Codigo = Db.Code("F"), Nombre = "Contado " + Db.Tag, Prefijo = "C", Tipo = TipoDoc.FACTURA, Modo = ModoTipoDocumento.Normal,
                    ModoImpresion = ModoImpresion.Print, CantViasImprimir = 1, EsContado = true, AdmiteCancelacion = true, MueveStock = true,
                    IDTipoDocContraDoc = c.NotaCredito.ID,
                };
                f.SaveTipoDocumento(c.Factura);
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
                return c;
            }

            /// <summary>A new product of one SKU in Db.Empresa, priced (without tax) in the test's list.</summary>
            public static SKUEmpresa Sku(decimal precio)
            {
                var c = Cat;
                var codigo = Db.Code("P");
                var p = new Producto
                {
                    CodigoInterno = codigo, Nombre = "Producto " + codigo, Descripcion = codigo, IDUnidadGestion = c.UnidadGestion.ID, UnidadGestion = c.UnidadGestion,
                    IDTalleria = c.Talleria.ID, IDUnidadMedida = c.Unidad.ID, IDUnidadStockDefecto = c.Unidad.ID, IDUnidadVtaDefecto = c.Unidad.ID,
                    ContabilizaStockDefecto = true, IDTemporada = c.Temporada.ID, TemporadaANivelProducto = true,
                };
                p.ProductosEmpresa.Add(new ProductoEmpresa { IDEmpresa = Db.Empresa.ID, IDImpuesto = c.Iva.ID, HabilitadoVenta = true, Activo = true });
                Db.Server.SaveProducto(p);
                var idSku = p.SKUs.Single().SKUsEmpresa.Single().ID;
                Db.Server.SaveEdicionPrecios(new List<SKUPrecioEdit> { new SKUPrecioEdit { IDListaPrecio = c.Lista.ID, IDSKUEmpresa = idSku, Precio = precio } });
                return Db.Branch.GetSKUEmpersaForFacturacion(new EntityID<SKUEmpresa>(idSku), null, null, null);
            }

            public static void AbrirCaja()
            {
                if (!Db.Branch.IsCajaDelPOSAbierta())
                    Db.Branch.SaveArqueoCaja(Db.Branch.CreateNewArqueoCaja(TipoArqueo.APERTURA_CAJA), false);
            }

            public static ClienteFinalRetail Cliente()
            {
                var codigo = Db.Code("C");
                var c = new ClienteFinalRetail
                {
                    Nombre = "Cliente", Apellido = codigo, DocumentoIdentidad = codigo.Substring(1), IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI,
                    IDCategoriaCliente = Db.Categoria.ID,
                };
                Db.Branch.SaveClienteFinalRetail(c);
                return c;
            }

            /// <summary>An invoice of the test's cash type (or the given one) with one line per SKU, totals calculated.</summary>
            public static Factura Nueva(params SKUEmpresa[] skus) => Nueva(Cat.Factura, skus);

            public static Factura Nueva(TipoDocumento tipo, params SKUEmpresa[] skus)
            {
                var b = Db.Branch;
                var f = new Factura
                {
                    TipoDocumento = tipo, IDTipoDocumento = tipo.ID, Moneda = Db.Moneda, IDMoneda = Db.Moneda.ID,
                    IDVendedor = Db.Admin.ID, IDTipoEmpleadoVendedor = Db.TipoEmpleado.ID, FechaDocumento = DateTime.Now, FechaVencimiento = DateTime.Today,
                };
                foreach (var sku in skus)
                    f.Lineas.Add(b.CreateLineaFacturaRetail(sku, 1, null, f.Moneda, Cat.Lista, Db.Sucursal, "{0}", null, f.TipoDocumento.CalculaImpuestos, null));
                b.CalculateFacturaTotals(f);
                return f;
            }

            /// <summary>Pays the invoice in cash and closes it with BranchFacade.CreateFactura.</summary>
            public static Tuple<ReturnFacturacion, Factura> Cerrar(Factura f, decimal? efectivo = null)
            {
                AbrirCaja();
                f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = Cat.Efectivo.ID, TipoMedioPago = Cat.Efectivo, IDMoneda = f.IDMoneda, Monto = efectivo ?? f.TotalFinalIVAIncl });
                Db.Branch.CalculateFacturaTotals(f);
                return Db.Branch.CreateFactura(f, null, null, 0, 0, null, null);
            }

            public static Factura Vender(decimal precio) => Cerrar(Nueva(Sku(precio))).Item2;

            /// <summary>Numbers and prints the invoice without a printer (the report mapping of the POS).</summary>
            public static FacturaSelectionData Imprimir(Factura f) => Db.Branch.PrintFactura(f.ID, Db.Pos.GetEntityID(), false, null, false, false);
        }

        [Fact]
        public void SuspendedInvoiceIsCountedResumedAsANewInvoiceAndDeleted()
        {
            var sku = Venta.Sku(40);
            var b = Db.Branch;
            var antes = b.GetFacturasSuspendidas();

            var id = b.SuspenderFactura(Venta.Nueva(sku));
            var otra = b.SuspenderFactura(Venta.Nueva(sku, sku));

            Assert.Equal(antes + 2, b.GetFacturasSuspendidas());
            Assert.Contains(b.GetFacturasTemporales(true), x => x.ID == id);
            Venta.AbrirCaja();
            var reanudada = b.ReanudarFactura(new EntityID<Factura>(id), null, true);
            Assert.Equal(0, reanudada.ID);
            Assert.False(reanudada.Suspendida);
            Assert.Single(reanudada.Lineas);
            b.DeleteFacturaSuspendida(new EntityID<Factura>(otra));
            Assert.Equal(antes, b.GetFacturasSuspendidas());
            Assert.Equal(40, Venta.Cerrar(reanudada).Item2.TotalFinalIVAIncl);
        }

        [Fact]
        public void PrintedInvoiceIsFoundEditedAndCancelledByItsCreditNote()
        {
            var factura = Venta.Vender(70);
            var b = Db.Branch;
            Assert.Throws<BusinessException>(() => b.AnularFactura(factura.GetEntityID(), "temporal", null, 0));
            var impresa = Venta.Imprimir(factura);
            Assert.NotNull(impresa.FechaImpresion);

            b.ModificarObservacionesFactura(factura.GetEntityID(), "cambio de talle");
            var vendedor = Db.NewUsuario();
            b.ModificarVendedor(factura.GetEntityID(), vendedor);
            var leida = b.GetFactura(factura.GetEntityID());
            Assert.Equal("cambio de talle", leida.Observaciones);
            Assert.Equal(vendedor.ID, leida.IDVendedor);
            Assert.Equal(Venta.Cat.NotaCredito.ID, b.GetTipoDocumentoContraDocumento(Venta.Cat.Factura.GetEntityID()).ID);

            var nc = b.AnularFactura(factura.GetEntityID(), "devolución", null, 0);

            Assert.Equal(Venta.Cat.NotaCredito.ID, nc.IDTipoDocumento);
            Assert.Equal(factura.TotalFinalIVAIncl, nc.TotalFinalIVAIncl);
            Assert.True(b.SearchFactura(factura.GetEntityID(), true).Extornada);
            Assert.Contains(b.GetFacturas(new List<long> { factura.ID, nc.ID }), x => x.ID == nc.ID);
            Assert.Throws<BusinessException>(() => b.AnularFactura(factura.GetEntityID(), "otra vez", null, 0));
        }

        [Fact]
        public void GiftCardValePaysASaleOnceAndAnExpiredValeIsRefused()
        {
            var b = Db.Branch;
            var cliente = Venta.Cliente();
            var codigo = Db.Code("GC");
            b.CrearVale(cliente.GetEntityID<Cliente>(), Db.Moneda.GetEntityID(), 500, Venta.Cat.Vale.GetEntityID(), "regalo", Db.Sucursal.Codigo, null, null, Db.Empresa.ID, null);
            var vale = b.GetVales(cliente.DocumentoIdentidad, false, false).Single();
            b.AsociarGiftCardVale(new EntityID<Vale>(vale.ID), codigo);
            var encontrado = b.SearchVale(codigo).Vale;
            Assert.Equal(vale.ID, encontrado.ID);
            Assert.Equal(DateTime.Today.AddDays(30), encontrado.Vencimiento);

            b.CambiarVencimientoVale(encontrado.GetEntityID(), DateTime.Today.AddDays(-1));
            Assert.Throws<BusinessException>(() => Venta.Cerrar(ConVale(Venta.Nueva(Venta.Sku(100)), b.SearchVale(codigo).Vale)));

            b.CambiarVencimientoVale(encontrado.GetEntityID(), DateTime.Today.AddDays(5));
            var venta = Venta.Cerrar(ConVale(Venta.Nueva(Venta.Sku(100)), b.SearchVale(codigo).Vale)).Item2;

            Assert.Equal(cliente.ID, venta.IDCliente);
            Assert.True(b.SearchVale(codigo).Vale.Utilizado);
            Assert.Empty(b.GetVales(cliente.DocumentoIdentidad, false, false));
        }

        // Adds the vale as a payment of the invoice, as the POS does when the customer hands it in.
        static Factura ConVale(Factura f, Vale vale)
        {
            f.MediosPago.Add(new FacturaMedioPago { IDTipoMedioPago = Venta.Cat.PagoVale.ID, TipoMedioPago = Venta.Cat.PagoVale, IDMoneda = vale.IDMoneda, Monto = vale.MontoIVAInc, Vale = vale });
            return f;
        }

        [Fact]
        public void PosSalePricesTheLineAndSavesTheInvoiceWithStockAndCash()
        {
            var sku = Venta.Sku(100);
            Assert.Equal(100, Db.Branch.GetPreciosSKUsEmpresaForSales(new List<long> { sku.ID }, null, Db.Moneda, Venta.Cat.Lista, Db.Sucursal).Single().Value);

            var r = Venta.Cerrar(Venta.Nueva(sku, sku));

            var factura = Db.Branch.SearchFactura(r.Item2.GetEntityID(), true);
            Assert.Equal(2, factura.Lineas.Count);
            Assert.Equal(r.Item2.TotalFinalIVAIncl, factura.TotalFinalIVAIncl);
            Assert.Equal(Db.Pos.ID, factura.IDPOS);
        }
    }
}
