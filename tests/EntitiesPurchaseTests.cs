/*
 * Checks two purchase-side conversions without touching a database.
 * FacturaCompra.CreateFromFacturaVenta turns a sale plus a FacturaCompraParams into a purchase
 * invoice. The FacturaCompraSelectionData constructor builds one search result from a group of
 * flat rows, where each row carries header columns plus one line and one payment. The second test
 * feeds it the repeated rows a join of two child tables produces, and expects each child only
 * once.
 */
using System.Linq;
using MileLio.Commons.Interfaces;
using MileLio.Entities;
using MileLio.Entities.PresentationModelDefinitions;
using Xunit;

namespace MileLio.Tests
{
    public class EntitiesPurchaseTests
    {
        [Fact]
        public void PurchaseInvoiceFromSaleTakesSupplierFromParamsAndKeepsChequeBank()
        {
            var venta = new Factura { SerieInterna = "A", NumeroInterno = 7, TotalFinalIVAIncl = 100 };
            venta.Lineas.Add(new FacturaLinea { IDSKUEmpresa = 3, Cantidad = 2, PrecioUnitario = 50 });
            venta.MediosPago.Add(new FacturaMedioPago { IDChequeBanco = 4, ChequeNumero = "123", Monto = 100 });
            // A second payment with no cheque bank, so the test can show that the copy leaves
            // ChequeIDBanco null instead of filling in a value.
            venta.MediosPago.Add(new FacturaMedioPago { Monto = 0 });
            // The supplier comes from the manual name and RUT in the params, since a sale carries
            // no supplier of its own.
            var p = new FacturaCompraParams { NombreEmpresaProveedorManual = "Proveedor SA", RUTProveedorManual = "211" };

            IFactura compra = FacturaCompra.CreateFromFacturaVenta(venta, p, false);

            // The supplier name is read back through ClienteString, the IFactura member shared
            // with sales.
            Assert.Equal("Proveedor SA", compra.ClienteString);
            Assert.Equal(100, compra.TotalFinalIVAIncl);
            Assert.Equal(2, compra.LineasReales.Single().Cantidad);
            var medios = ((FacturaCompra)compra).MediosPago;
            // IDChequeBanco on the sale payment lands in ChequeIDBanco on the purchase payment,
            // and the payments keep their order.
            Assert.Equal(4, medios[0].ChequeIDBanco);
            Assert.Null(medios[1].ChequeIDBanco);
        }

        [Fact]
        public void PurchaseSearchRowsRepeatedByTheJoinGiveEachLineAndPaymentOnce()
        {
            // Cross join of 2 lines by 2 payments gives 4 rows: each line ID appears twice and
            // each payment ID appears twice.
            var filas = new[] { 1L, 2L }.SelectMany(l => new[] { 10L, 11L }.Select(mp => new
            {
                IDDocumento = 5L, ProveeorNombre = "Prov", Descuento2 = 1.5, FechaDocumento = new System.DateTime(2024, 1, 2), SerieInterna = "C",
                LineaID = (long?)l, LineaCantidad = (double?)1, MedioPagoID = (long?)mp, MedioPagoMonto = (decimal?)20
            }));
            // Grouping on the header columns folds the 4 rows into one group; Single would fail if
            // any header value differed between the rows.
            var grupo = filas.GroupBy(x => new { x.IDDocumento, x.ProveeorNombre, x.Descuento2, x.FechaDocumento, x.SerieInterna }).Single();

            var f = new FacturaCompraSelectionData(grupo);

            Assert.Equal(5, f.ID);
            Assert.Equal("C", f.SerieInterna);
            Assert.Equal("Prov", f.ProveedorNombre);
            // Each ID appears once, in first-seen order: 1,2 and 10,11 rather than 1,1,2,2 and
            // 10,11,10,11.
            Assert.Equal(new[] { 1L, 2L }, f._Lineas.Select(x => x.ID));
            Assert.Equal(new[] { 10L, 11L }, f._AllMediosPago.Select(x => x.ID));
        }
    }
}
