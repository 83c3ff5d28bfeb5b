/*
 * Checks that a gadget type from the extensions folder is listed and can be placed on a user's
 * desktop, and that the sales reports of the gadget facades and the server facade reflect sales
 * made through the shared sales helpers. Most sales tests read a report before and after one sale
 * and compare the difference with the invoice totals, so sales made earlier the same day do not
 * change the result. The state is shared with Db, JobsVentasTests.Venta,
 * JobsCatalogoTests.Catalogo and JobsCajaTests.carpetaExtensiones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Branch.BL;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;
using MileLio.Server.BL.Model.ReportsDTO;
using Xunit;

namespace MileLio.Tests
{
    // A dashboard gadget as a deployment hands it in: a type of a DLL in the extensions folder.
    public class GadgetPrueba : IGadget
    {
        /// <summary>
        /// The id the test looks for among the available gadgets and stores as the user gadget's
        /// ImplGadget.
        /// </summary>
        public const long ID = 4101;

        /// <summary>
        /// Only the user is kept; the other arguments are ignored.
        /// </summary>
        public GadgetPrueba(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool designMode) { Usuario = usuario; }

        public Usuario Usuario { get; }
        /// <summary>
        /// The saved user gadget is expected to read back as EscritorioServer, not as this value.
        /// </summary>
        public GadgetType GadgetType => GadgetType.ANY;
        public long GadgetID => ID;
    }

    // Job 41: sales reports and dashboard gadgets, through the facades and the gadget facades.
    public class JobsReportesTests
    {
        [Fact]
        public void GadgetOfTheExtensionsFolderIsOfferedAndPlacedOnTheUsersDesktop()
        {
            // The branch's extensions folder, shared with the other plug-ins of the tests, holds the test assembly.
            Assert.NotNull(JobsCajaTests.carpetaExtensiones.Value);

            Assert.Contains(Db.Branch.GetAllAvailableGadgets(), x => x.GadgetID == GadgetPrueba.ID);
            var gadget = Db.Server.GetGadget(GadgetPrueba.ID);
            // Comparing full names rather than Type objects also holds when the instance comes
            // from another loaded copy of the assembly.
            Assert.Equal(typeof(GadgetPrueba).FullName, gadget.GetType().FullName);

            var usuario = Db.SignInServer(Db.NewUsuario(Db.RolAdmin).NombreUsuario);
            // The NaN width is expected to read back as 0.
            usuario.SaveUserGadget(new GadgetUsuario { ImplGadget = gadget.GadgetID, PosicionX = 1, PosicionY = 2, Width = double.NaN, Height = 200, Pagina = 1 });
            // Single works because the user is new, so this is the only gadget placed.
            var puesto = usuario.GetUserGadgets().Single();
            Assert.Equal(GadgetPrueba.ID, puesto.ImplGadget);
            Assert.Equal(GadgetType.EscritorioServer, (GadgetType)puesto.tGadgetType);
            Assert.Equal(0, puesto.Width);
        }

        [Fact]
        public void SalesSummaryOfTheBranchGrowsByTheSaleMade()
        {
            var hoy = DateTime.Today;
            var servidor = new GadgetServerFacade(Db.Admin, Db.Empresa, Db.Sucursal);
            // SingleOrDefault gives null when the branch has no sale today yet, and the ?? 0 below
            // then counts from zero.
            RptResumenVentas Resumen() => servidor.GetResumenVentas(hoy, hoy, true).SingleOrDefault(x => x.SucursalID == Db.Sucursal.ID);
            var antes = Resumen();

            var factura = JobsVentasTests.Venta.Vender(61);

            var despues = Resumen();
            // With no earlier sale, Importe must equal the invoice total; with an earlier Importe
            // of 100 and an invoice of 61, it must be 161.
            Assert.Equal((antes?.Importe ?? 0) + factura.TotalFinalIVAIncl, despues.Importe);
            Assert.Equal((antes?.Unidades ?? 0) + 1, despues.Unidades);
            Assert.Equal(Db.Moneda.ID, despues.MonedaID);
            // The server facade's summary must agree with the gadget facade's for the same day and
            // branch.
            Assert.Equal(despues.Importe, Db.Server.GetResumenVentas(hoy, hoy, true).Single(x => x.SucursalID == Db.Sucursal.ID).Importe);
        }

        [Fact]
        public void SaleIsCountedByItemByManagementUnitAndBySeller()
        {
            var hoy = DateTime.Today;
            var servidor = new GadgetServerFacade(Db.Admin, Db.Empresa, Db.Sucursal);
            var sku = JobsVentasTests.Venta.Sku(45);
            var ug = JobsCatalogoTests.Catalogo.M.UnidadGestion.ID;
            // Single, unlike the seller lookup, needs a row for the management unit to exist
            // before this test's sale.
            RptVentasPorAtributo PorUnidad() => servidor.GetResumenVentasPorUnidadGestion(hoy, null, Db.Moneda).Single(x => x.IdValor == ug);
            // GetVentasEmpleados is cast to a List so that SingleOrDefault finds the seller, who
            // may have no row yet.
            RptVentasEmpleado DelVendedor() => ((List<RptVentasEmpleado>)servidor.GetVentasEmpleados(hoy)).SingleOrDefault(x => x.NombreUsuarioEmpleado == Db.Admin.NombreUsuario);
            var unidadAntes = PorUnidad();
            var vendedorAntes = DelVendedor();

            var factura = JobsVentasTests.Venta.Cerrar(JobsVentasTests.Venta.Nueva(sku)).Item2;

            using (var q = new QueryHelper())
            {
                // The range runs from today to tomorrow, and the single row with one unit requires
                // the SKU to have no other sale in it.
                var porArticulo = Db.Server.GetVentasPorArticulo(new List<SKUEmpresaSelectionData> { new SKUEmpresaSelectionData { ID = sku.ID } },
                    new List<long> { Db.Sucursal.ID }, hoy, hoy.AddDays(1), TipoReporteVentas.UNIDADES_SKU_SUCURSAL, q).Single();
                Assert.Equal(1, porArticulo.Unidades);
                Assert.Equal(Db.Sucursal.ID, porArticulo.IDSucursal);
            }
            // The management-unit report grows by the line total, while the seller report below
            // grows by the invoice total with tax.
            var linea = factura.Lineas.Single().TotalLinea;
            var unidad = PorUnidad();
            Assert.Equal(unidadAntes.Importe + linea, unidad.Importe);
            Assert.Equal(unidadAntes.Unidades + 1, unidad.Unidades);
            var vendedor = DelVendedor();
            Assert.Equal((vendedorAntes?.VentaMonto ?? 0) + factura.TotalFinalIVAIncl, vendedor.VentaMonto);
            Assert.Equal((vendedorAntes?.VentaUnidades ?? 0) + 1, vendedor.VentaUnidades);
        }

        // The invoice names its seller's user; the report gives the sale to that user's employee. A customer is made
        // first, so that the new employee's id is not the user's.
        [Fact]
        public void SaleIsCountedForTheEmployeeOfItsSeller()
        {
            JobsVentasTests.Venta.Cliente();
            var vendedor = Db.NewUsuario();
            var venta = JobsVentasTests.Venta.Nueva(JobsVentasTests.Venta.Sku(30));
            venta.IDVendedor = vendedor.ID;
            var factura = JobsVentasTests.Venta.Cerrar(venta).Item2;

            var ventas = (List<RptVentasEmpleado>)new GadgetServerFacade(Db.Admin, Db.Empresa, Db.Sucursal).GetVentasEmpleados(DateTime.Today);
            // The new user has no earlier sales, so the amount equals the whole invoice total.
            Assert.Equal(factura.TotalFinalIVAIncl, ventas.Single(x => x.NombreUsuarioEmpleado == vendedor.NombreUsuario).VentaMonto);
        }

        [Fact]
        public void ReportsAndGadgetQueriesRunForTheBranch()
        {
            var hoy = DateTime.Today;
            var servidor = new GadgetServerFacade(Db.Admin, Db.Empresa, Db.Sucursal);
            var resumen = servidor.GetResumenVentas(hoy, hoy, true);
            // The summary has no duplicate pair of branch and currency.
            Assert.Equal(resumen.Count, resumen.Select(x => new { x.SucursalID, x.MonedaID }).Distinct().Count());
            // Only a non-null result is checked.
            Assert.NotNull(servidor.GetObjetivosSucursales("X" + Db.Tag, null, new[] { Db.Sucursal.GetEntityID() }, true));
            var sucursal = new GadgetBranchFacade(Db.Admin, Db.Sucursal, Db.Pos);
            Assert.NotNull(sucursal.GetObjetivosActualesSucursal(true));
        }
    }
}
