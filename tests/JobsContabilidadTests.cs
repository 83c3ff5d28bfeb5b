using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.ParamObjects;
using Xunit;

namespace MileLio.Tests
{
    // Job 40: accounting entries and tax books, through the facades.
    public class JobsContabilidadTests
    {
        static CuentaContable Cuenta(string nombre, bool netear = false)
        {
            var c = new CuentaContable
            {
                Codigo = Db.Code("CC"), Nombre = nombre, IDEmpresa = Db.Empresa.ID, NetearCuenta = netear,
                Empresa = new Empresa { IDEmpresa = Db.Empresa.ID }.MarkAsUnchanged(),
            };
            Db.Server.SaveCuentaContable(c);
            return c;
        }

        [Fact]
        public void AccountsAndTheCompanysSetupAreKeptAndAnEntryRunWritesItsFolder()
        {
            var s = Db.Server;
            var ventas = Cuenta("Ventas");
            var caja = Cuenta("Caja", true);
            Assert.Equal(ventas.ID, s.GetCuentasContablesByFilter(ventas.Codigo).Single().ID);
            Assert.Equal(new[] { caja.Codigo }, Db.Branch.GetCuentasContablesANetear(Db.Empresa.ID).Select(x => x.Codigo));

            // The company's setup, made with the company, as the accounting editor loads it.
            var config = s.GetObjectByID<ConfiguracionContableEmpresa>(Db.Empresa.ID);
            config.StartTracking();
            config.NombreAuxiliarSucursales = "SUC";
            Db.Branch.SaveConfiguracionContable(config,
                new List<ConfiguracionContableUnidadGestion>(), new List<ImpuestoEmpresa>(), new List<ConfiguracionContableTarjetaCredito>(),
                new List<TipoMovimientoCajaEmpresa>(), new List<TipoMedioPagoEmpresa>(), new List<ConfiguracionContableVale>(),
                new List<ConfContableEmpresaGen>(), new List<Sucursal>());

            Assert.Equal("SUC", s.GetObjectByID<ConfiguracionContableEmpresa>(Db.Empresa.ID).NombreAuxiliarSucursales);

            // The company's till closings of today (other tests' too): the run reads the setup and makes its folders.
            var empresa = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "asientos-empresa" + Db.Tag)).FullName;
            Assert.NotNull(Db.Branch.GenerarAsientos(Db.Empresa.GetEntityID(), DateTime.Today, false, empresa, Path.Combine(empresa, "log.txt"), false, ';', true, 1, false));
            Assert.True(Directory.Exists(Path.Combine(empresa, "No_Balancean")));
            Assert.Throws<Commons.Exceptions.BusinessException>(() =>
                Db.Branch.GenerarAsientos(Db.Empresa.GetEntityID(), DateTime.Today, false, Path.Combine(empresa, "no"), null, false, ';', true, 1, false));
            var salida = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "asientos" + Db.Tag)).FullName;

            // A till opened and closed: its entry is written once, then again when marked pending.
            var b = JobsCajaTests.NuevaCaja();
            JobsCajaTests.Abrir(b);
            Assert.NotNull(JobsCajaTests.cierreZ.Value);
            var cierre = b.SaveArqueoCaja(b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA), false);
            var log = Path.Combine(salida, "log.txt");
            var hecho = b.GenerarAsientos(cierre.GetEntityID(), false, salida, log, true, ';', true, 1, null);
            Assert.Equal(1, hecho.Item1);
            Assert.Equal("", hecho.Item3);
            Assert.Null(b.GenerarAsientos(cierre.GetEntityID(), false, salida, log, true, ';', true, 1, null));
            b.MarcarAsientoPendienteGeneracion(cierre.GetEntityID());
            Assert.True(b.GenerarAsiento(cierre.GetEntityID(), salida, log, true, ';', true, 1));
            Assert.Contains("- OK - ", File.ReadAllText(log));
            // It balances: the file is in the output folder, not in No_Balancean.
            Assert.Single(Directory.GetFiles(salida, "asiento_*.csv"));
            Assert.Empty(Directory.GetFiles(Path.Combine(salida, "No_Balancean")));
        }

        [Fact]
        public void VatSubJournalOfTheBranchListsTheSaleWithItsTax()
        {
            var factura = JobsVentasTests.Venta.Vender(122);
            // The branch as the book's branch picker hands it over.
            var sucursal = new SucursalSelectionData { ID = Db.Sucursal.ID, Nombre = Db.Sucursal.Nombre, Codigo = Db.Sucursal.Codigo };

            var libro = Db.Server.GenerarSubDiarioIVAReport(DateTime.Today, DateTime.Today, sucursal, 7);
            Assert.Equal(7, libro.StartPage);
            var datos = ((List<LibroIVAData>)libro.DataSource).Single();
            Assert.Equal(Db.Sucursal.ID, datos.Sucursal.ID);
            var fila = datos.Facturas.Single(x => x.ID == factura.ID);
            Assert.Equal(factura.TotalFinalIVAIncl, fila.TotalFinalIVAIncl);
            Assert.Equal(factura.TotalImpuestos, fila.TotalImpuestos);
            Assert.All(datos.Facturas, x => Assert.Equal(Db.Sucursal.ID, x.IDSucursal));
        }
    }
}
