/*
 * Checks business-layer calculations that run on in-memory entities: invoice totals with tax and
 * discount, price conversion between currencies, how BLExceptionHandler translates exceptions, and
 * stock arithmetic. Each manager is built with a null context plus the shared cashier, company and
 * branch below. Every expected figure follows from the small inputs given in each test.
 */
using System;
using System.Data.Entity.Core;
using MileLio.Common.BL;
using MileLio.Common.BL.Model;
using MileLio.Common.BL.Utils;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // 003 jobs that run without a database: the managers get no context.
    public class CommonBLTests
    {
        static readonly Usuario Cajero = new Usuario();
        /// <summary>
        /// IDMonedaLocal 1 matches the IDMoneda 1 that the Factura helper gives every invoice, and
        /// the currency ID 1 that the conversion test treats as local.
        /// </summary>
        static readonly Empresa Empresa = new Empresa { IDMonedaLocal = 1 };
        static readonly Sucursal Sucursal = new Sucursal("Central", 1);

        /// <summary>
        /// Adds one line per price, each with quantity 2 and tax 22 (a percentage, as the totals
        /// show). The descuento value is applied to the whole invoice.
        /// </summary>
        static Factura Factura(double descuento, params decimal[] precios)
        {
            var f = new Factura { Moneda = new Moneda { IDMoneda = 1 }, Descuento = descuento };
            foreach (var p in precios)
                f.Lineas.Add(new FacturaLinea { PrecioUnitario = p, Impuesto = 22, Cantidad = 2 });
            return f;
        }

        [Fact]
        public void InvoiceTotalsAddLinesAndTax()
        {
            var f = Factura(0, 100, 50);
            new FacturacionCommonMgr(null, Cajero, Empresa, Sucursal).CalculateFacturaTotals(f);
            // Trace: line amounts are 100×2=200 and 50×2=100, so Monto is 300, tax is 22% of 300 =
            // 66, and the total is 366. The first line's TotalLinea, 244 = 200×1.22, includes its
            // tax.
            Assert.Equal(300m, f.Monto);
            Assert.Equal(66m, f.TotalImpuestos);
            Assert.Equal(366m, f.TotalFinalIVAIncl);
            Assert.Equal(244m, f.Lineas[0].TotalLinea);
        }

        [Fact]
        public void InvoiceDiscountLowersTotalAndTax()
        {
            var f = Factura(10, 100);
            new FacturacionCommonMgr(null, Cajero, Empresa, Sucursal).CalculateFacturaTotals(f);
            // A 10% discount takes the 200 line amount to 180, so tax is 39.6 and the total is
            // 219.6.
            Assert.Equal(219.6m, f.TotalFinalIVAIncl);
            Assert.Equal(39.6m, f.TotalImpuestos);
        }

        [Fact]
        public void PriceConvertsThroughTheLocalCurrency()
        {
            var mgr = new ProductoCommonMgr(null, Cajero, Empresa, Sucursal);
            Assert.Equal(4000m, mgr.ConvertPrecio(100m, new EntityID<Moneda>(2), new EntityID<Moneda>(1), ValorCotizacion: 40m));
            Assert.Equal(100m, mgr.ConvertPrecio(4000m, new EntityID<Moneda>(1), new EntityID<Moneda>(2), ValorCotizacion: 40m));
            Assert.Equal(7m, mgr.ConvertPrecio(7m, new EntityID<Moneda>(2), new EntityID<Moneda>(2)));
        }

        [Fact]
        public void ConnectionFailureBecomesTechnicalBusinessError()
        {
            // The connection-failure text sits on the inner exception, so the handler is expected
            // to look past the outer wrapper.
            var ex = BLExceptionHandler.HandleException(new Exception("wrap", new Exception("The underlying provider failed on Open.")));
            var be = Assert.IsType<BusinessException>(ex);
            Assert.Equal(ExceptionType.ERROR_TECNICO, be.ExceptionType);
        }

        [Fact]
        public void BusinessErrorInsideIsReturnedUnwrappedAndConcurrencyIsNamed()
        {
            var inner = new BusinessException("Sin stock", ExceptionType.WARNING);
            // A nested BusinessException comes back as the same instance, not as a copy.
            // OptimisticConcurrencyException is expected to become a ConcurrencyException.
            Assert.Same(inner, BLExceptionHandler.HandleException(new Exception("wrap", inner)));
            Assert.IsType<ConcurrencyException>(BLExceptionHandler.HandleException(new OptimisticConcurrencyException("changed")));
        }

        [Fact]
        public void StockFiguresAddUpFromZeroAndSnapLeftovers()
        {
            // CantDeposito starts at zero, since += 10 yields 10. CantDisponibleTeorica is 10 + 5
            // ordered − 3 reserved = 12.
            var cs = new ConsultaStock { Sucursal = Sucursal, CantReservada = 3, CantPedida = 5 };
            cs.CantDeposito += 10;
            Assert.Equal(12, cs.CantDisponibleTeorica);

            var stock = new StockSKUSucursales(7);
            // StockTotal takes only the deposit figure (10), not the 5 ordered, and
            // StockTotalReservado takes the 3 reserved.
            stock.SetStockSucursal(cs);
            Assert.Equal(10, stock.StockTotal);
            Assert.Equal(3, stock.StockTotalReservado);

            // 0.004 and −0.002 are leftovers small enough that SetZeroIfMinValue is expected to
            // snap both to zero.
            var resto = new ConsultaStock { CantDeposito = 0.004, CantReservada = -0.002 };
            resto.SetZeroIfMinValue();
            Assert.True(resto.AreAllZero());
        }
    }
}
