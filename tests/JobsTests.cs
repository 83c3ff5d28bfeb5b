/*
 * Runs the promotion and commission rule engines on invoices built in memory, and checks how the
 * connection settings file becomes a connection string. Two helpers feed the rule tests: Factura
 * gives a two-line invoice priced 100 and 40, and Regla wraps a condition and action pair in a
 * PromocionEnGrupo with its order and commission. The promotion tests call
 * PromocionesCommonMgr.EjecutarPromociones and check the discounts it writes back on the invoice
 * and its lines. The commission test asks ProcesadorReglas for the one rule that applies. The last
 * test writes a settings file, reads the connection string and deletes the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MileLio.Common.BL;
using MileLio.CommisionsEngine;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // The rule jobs run on real entities: promotions on an invoice, the commission rule of a sale.
    public class JobsTests
    {
        /// <summary>
        /// Both lines have quantity 1, priced 100 (article A) and 40 (article B), so a line
        /// condition such as PrecioUnitario &gt; 80 or &lt; 80 picks exactly one of them; descuento
        /// goes into Factura.Descuento, which the rule conditions test.
        /// </summary>
        static Factura Factura(double descuento)
        {
            var f = new Factura { Moneda = new Moneda { IDMoneda = 1 }, Descuento = descuento };
            f.Lineas.Add(new FacturaLinea { PrecioUnitario = 100, Cantidad = 1, InvoiceArticleID = "A" });
            f.Lineas.Add(new FacturaLinea { PrecioUnitario = 40, Cantidad = 1, InvoiceArticleID = "B" });
            return f;
        }

        /// <summary>
        /// Builds an enabled, current promotion named "P" plus its id and places it in a group at
        /// the given Orden; the commission test passes a null action and gets back the rule itself.
        /// </summary>
        static PromocionEnGrupo Regla(long id, int orden, string condicion, string accion, double comision = 0)
        {
            var p = new Promocion { IDPromocion = id, Nombre = "P" + id, Habilitada = true, IsVigente = true, TextoCondicion = condicion, TextoAccion = accion };
            return new PromocionEnGrupo { Promocion = p, IDPromocion = id, Orden = orden, Comision = comision };
        }

        [Fact]
        public void PromotionRunDiscountsMatchingLineAndInvoiceAndHonoursExclusions()
        {
            // All three rules share the condition Descuento = 0, so only their actions, their
            // order and the exclusion decide the outcome.
            var f = Factura(0);
            var linea = Regla(1, 1, "Factura.Descuento = 0", "AplicarDescuentoArticulo(15, Linea.PrecioUnitario > 80)");
            var vip = Regla(2, 2, "Factura.Descuento = 0", "AplicarDescuentoFactura(PORC_VIP)");
            var excluida = Regla(3, 3, "Factura.Descuento = 0", "AplicarDescuentoFactura(20)");
            // Once vip applies, excluida is in its PromocionesDeshabilita and must not run. The
            // list is handed over as 3, 2, 1, yet the expected PromocionesAplicadas is linea then
            // vip, so the run must follow Orden rather than list position.
            vip.PromocionesDeshabilita.Add(excluida);
            // PORC_VIP resolves to ValorNum 5, so AplicarDescuentoFactura(PORC_VIP) must put 5 on
            // the invoice.
            var variables = new List<VariableNegocio> { new VariableNegocio { Nombre = "PORC_VIP", ValorNum = 5 } };

            var res = new PromocionesCommonMgr(null, new Usuario(), new Empresa(), new Sucursal("Central", 1))
                .EjecutarPromociones(f, new List<PromocionEnGrupo> { excluida, vip, linea }, variables);

            // Only line A passes PrecioUnitario > 80 (100 > 80) and gets the 15; line B at 40 gets
            // none.
            Assert.Equal(15, f.Lineas[0].DescuentoPromoReglas);
            Assert.Equal(0, f.Lineas[1].DescuentoPromoReglas);
            Assert.Equal(5, f.DescuentoPromoReglas);
            Assert.Equal(new[] { linea, vip }, res.PromocionesAplicadas);
        }

        [Fact]
        public void PromotionRunsOnAnInvoiceWhoseSaleAndReturnLinesHaveNoInvoiceArticleID()
        {
            // The first two lines are a sale and a return of the same price, with quantities 1 and
            // -1 and no InvoiceArticleID; only the third line has one.
            var f = new Factura { Moneda = new Moneda { IDMoneda = 1 } };
            f.Lineas.Add(new FacturaLinea { PrecioUnitario = 100, Cantidad = 1 });
            f.Lineas.Add(new FacturaLinea { PrecioUnitario = 100, Cantidad = -1 });
            f.Lineas.Add(new FacturaLinea { PrecioUnitario = 40, Cantidad = 1, InvoiceArticleID = "C" });
            var reglas = new List<PromocionEnGrupo>
            {
                Regla(1, 1, "Factura.Descuento = 0", "AplicarDescuentoFactura(5)"),
                Regla(2, 2, "Factura.Descuento = 0", "AplicarDescuentoArticulo(10, Linea.PrecioUnitario < 80)"),
            };

            // The variables are null, since neither rule names a business variable.
            new PromocionesCommonMgr(null, new Usuario(), new Empresa(), new Sucursal("Central", 1)).EjecutarPromociones(f, reglas, null);

            Assert.Equal(5, f.DescuentoPromoReglas);
            // Only the 40 line passes PrecioUnitario < 80, so it alone gets the 10.
            Assert.Equal(10, f.Lineas[2].DescuentoPromoReglas);
        }

        [Theory]
        [InlineData("STARTSWITH")]
        [InlineData("ENDSWITH")]
        [InlineData("CONTAINS")]
        public void TextRelationTakesANumericBusinessVariable(string relacion)
        {
            var f = Factura(0);
            // SerieInterna 5A5 starts with 5, ends with 5 and contains 5, so each relation holds
            // when SERIE's numeric value is compared as text, and the 5 discount then lands on the
            // invoice.
            f.SerieInterna = "5A5";
            var variables = new List<VariableNegocio> { new VariableNegocio { Nombre = "SERIE", ValorNum = 5 } };

            new PromocionesCommonMgr(null, new Usuario(), new Empresa(), new Sucursal("Central", 1))
                .EjecutarPromociones(f, new List<PromocionEnGrupo> { Regla(1, 1, "Factura.SerieInterna " + relacion + " SERIE", "AplicarDescuentoFactura(5)") }, variables);

            Assert.Equal(5, f.DescuentoPromoReglas);
        }

        [Fact]
        public void CommissionRuleIsTheFirstWhoseConditionHolds()
        {
            var alta = Regla(1, 1, "Factura.Descuento > 10", null, 3);
            var normal = Regla(2, 2, "Factura.Descuento <= 10", null, 2);

            // Factura(5) has Descuento 5. alta (> 10) fails and normal (<= 10) holds, so normal is
            // returned even though alta comes first in the list.
            var regla = ProcesadorReglas.getInstance().GetComsReglaThatApplies<PromocionEnGrupo, VariableNegocio>(
                Factura(5), new List<PromocionEnGrupo> { alta, normal }, null);

            Assert.Same(normal, regla);
        }

        // Under Mono here, the Windows path the code checks names a file in the working directory.
        const string ArchivoConexion = @"C:\MileLio_Connection_Config.txt";

        [Fact]
        public void ConnectionFileSettingsBuildTheEntityConnectionString()
        {
            WpfInMemory.Hook();
            // The SERVER value has spaces around it, and the expected Data Source=localhost shows
            // it is trimmed.
            File.WriteAllLines(ArchivoConexion, new[] { "# MileLio", "USE_CONNECTION_FILE=true", "SERVER= localhost ", "DATABASE=MileLio", "INTEGRATED_SECURITY=false", "USERNAME=sa", "PASSWORD=clave" });
            // The file is deleted in finally, so a failed assertion does not leave it behind for
            // later tests.
            try
            {
                var cs = PropertiesManager.GetConnectionString();
                Assert.StartsWith("metadata=res://*/EFModel.csdl|res://*/EFModel.ssdl|res://*/EFModel.msl;provider=System.Data.SqlClient;", cs);
                Assert.Contains("Data Source=localhost;Initial Catalog=MileLio;Integrated Security=False;User id=sa;Password=clave;", cs);
            }
            finally { File.Delete(ArchivoConexion); }
        }
    }
}
