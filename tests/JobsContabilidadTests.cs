/*
 * Exercises the accounting and tax-book facades end to end against the shared Db fixture, writing
 * their output into folders under the system temp path. Accounts come from the Cuenta helper. The
 * company's accounting setup is saved through the branch facade before entry runs read it. Entry
 * runs write CSV files and a log for a whole company or a single till closing. The tax-book tests
 * read the branch's VAT sub-journal and run the retail sales export, which needs a point-of-sale
 * numbering, external code mappings and a company VAT rate set first. Sales and till openings come
 * from the helpers in JobsVentasTests and JobsCajaTests, so these tests see rows that other tests
 * leave on the same day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
        /// <summary>
        /// Creates and saves an account of the fixture company with a fresh code from Db.Code. The
        /// attached Empresa is marked unchanged, so the save treats it as an existing row rather
        /// than a new one. netear sets NetearCuenta, which decides whether
        /// GetCuentasContablesANetear returns the account.
        /// </summary>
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
            // Single requires that the filter on the new account's code matches this account and
            // nothing else.
            Assert.Equal(ventas.ID, s.GetCuentasContablesByFilter(ventas.Codigo).Single().ID);
            // Of the two accounts, only the one saved with netear comes back. The assertion also
            // expects no other account to net in the company.
            Assert.Equal(new[] { caja.Codigo }, Db.Branch.GetCuentasContablesANetear(Db.Empresa.ID).Select(x => x.Codigo));

            // The company's setup, made with the company, as the accounting editor loads it.
            var config = s.GetObjectByID<ConfiguracionContableEmpresa>(Db.Empresa.ID);
            // The setup was read, not created, so tracking starts before the change; this lets the
            // save pick up the changed field.
            config.StartTracking();
            config.NombreAuxiliarSucursales = "SUC";
            // Every related list is passed empty; only the company-level field is checked
            // afterwards.
            Db.Branch.SaveConfiguracionContable(config,
                new List<ConfiguracionContableUnidadGestion>(), new List<ImpuestoEmpresa>(), new List<ConfiguracionContableTarjetaCredito>(),
                new List<TipoMovimientoCajaEmpresa>(), new List<TipoMedioPagoEmpresa>(), new List<ConfiguracionContableVale>(),
                new List<ConfContableEmpresaGen>(), new List<Sucursal>());

            // A fresh read from the server shows that the value was stored, not just kept on the
            // tracked instance.
            Assert.Equal("SUC", s.GetObjectByID<ConfiguracionContableEmpresa>(Db.Empresa.ID).NombreAuxiliarSucursales);

            // The company's till closings of today (other tests' too): the run reads the setup and makes its folders.
            var empresa = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "asientos-empresa" + Db.Tag)).FullName;
            // A run for the whole company on today's date returns a non-null result and creates
            // the No_Balancean subfolder under the output folder.
            Assert.NotNull(Db.Branch.GenerarAsientos(Db.Empresa.GetEntityID(), DateTime.Today, false, empresa, Path.Combine(empresa, "log.txt"), false, ';', true, 1, false));
            Assert.True(Directory.Exists(Path.Combine(empresa, "No_Balancean")));
            // The output folder "no" was never created, and the run refuses it with a
            // BusinessException instead of creating it.
            Assert.Throws<Commons.Exceptions.BusinessException>(() =>
                Db.Branch.GenerarAsientos(Db.Empresa.GetEntityID(), DateTime.Today, false, Path.Combine(empresa, "no"), null, false, ';', true, 1, false));
            var salida = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "asientos" + Db.Tag)).FullName;

            // A till opened and closed: its entry is written once, then again when marked pending.
            var b = JobsCajaTests.NuevaCaja();
            JobsCajaTests.Abrir(b);
            Assert.NotNull(JobsCajaTests.cierreZ.Value);
            // The saved CIERRE_CAJA count is the closing whose ID drives the entry generation
            // below.
            var cierre = b.SaveArqueoCaja(b.CreateNewArqueoCaja(TipoArqueo.CIERRE_CAJA), false);
            var log = Path.Combine(salida, "log.txt");
            var hecho = b.GenerarAsientos(cierre.GetEntityID(), false, salida, log, true, ';', true, 1, null);
            // The first run for the closing reports 1 in Item1 and an empty string in Item3.
            Assert.Equal(1, hecho.Item1);
            Assert.Equal("", hecho.Item3);
            // A second run for the same closing returns null, because its entry has already been
            // generated.
            Assert.Null(b.GenerarAsientos(cierre.GetEntityID(), false, salida, log, true, ';', true, 1, null));
            // Marking the closing pending lets GenerarAsiento write it again, and it returns true.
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

            // The report covers today at the chosen branch; the last argument comes back unchanged
            // as the report's StartPage.
            var libro = Db.Server.GenerarSubDiarioIVAReport(DateTime.Today, DateTime.Today, sucursal, 7);
            Assert.Equal(7, libro.StartPage);
            // The data source holds one LibroIVAData per selected branch, so a single branch gives
            // exactly one.
            var datos = ((List<LibroIVAData>)libro.DataSource).Single();
            Assert.Equal(Db.Sucursal.ID, datos.Sucursal.ID);
            var fila = datos.Facturas.Single(x => x.ID == factura.ID);
            Assert.Equal(factura.TotalFinalIVAIncl, fila.TotalFinalIVAIncl);
            Assert.Equal(factura.TotalImpuestos, fila.TotalImpuestos);
            // The sale's invoice is one of possibly many from the same day, and every listed
            // invoice must belong to the chosen branch.
            Assert.All(datos.Facturas, x => Assert.Equal(Db.Sucursal.ID, x.IDSucursal));
        }

        [Fact]
        public void VatSubJournalOfAMonthWithoutSalesIsEmpty()
        {
            var sucursal = new SucursalSelectionData { ID = Db.Sucursal.ID, Nombre = Db.Sucursal.Nombre, Codigo = Db.Sucursal.Codigo };
            // The range is a past month with no sales at the branch: the report still yields one
            // branch entry, but its invoice list is empty.
            var libro = Db.Server.GenerarSubDiarioIVAReport(new DateTime(2001, 1, 1), new DateTime(2001, 1, 31), sucursal, 1);
            Assert.Empty(((List<LibroIVAData>)libro.DataSource).Single().Facturas);
        }

        [Fact]
        public void RetailSalesBookForAfipHoldsTheSaleByPointOfSaleAndRate()
        {
            var s = Db.Server;
            var tipo = JobsVentasTests.Venta.Cat.Factura;
            // An Argentine setup: VAT of 21%, point of sale 0003 numbering the branch's invoices, AFIP's codes.
            var iva = new Impuesto { Codigo = Db.Code("I"), Nombre = Db.Code("IVA 21 "), Tasa = 21, Tipo = "IVA" };
            s.SaveImpuesto(iva);
            // The existing non-temporary numerator for this branch and document type is reused if
            // there is one. Its SerieInt "0003" is written as point of sale 3 in the export.
            var numerador = s.GetAllEmptyObject<SucursalNumeradorDoc>().FirstOrDefault(x => x.IDSucursal == Db.Sucursal.ID && x.IDTipoDocumento == tipo.ID && !x.EsTemporal)
                ?? new SucursalNumeradorDoc { IDSucursal = Db.Sucursal.ID, IDTipoDocumento = tipo.ID };
            numerador.StartTracking();
            numerador.SerieInt = "0003";
            s.SaveListaSucursalNumeradorDoc(new List<SucursalNumeradorDoc> { numerador }, new List<SucursalNumeradorDoc>());
            // The AFIP external system is created only when it is missing, so repeated runs share
            // one row.
            var afip = s.GetSistemasExternos().FirstOrDefault(x => x.Nombre == "AFIP");
            if (afip == null)
                s.SaveSistemaExterno(afip = new SistemaExterno { Nombre = "AFIP" });
            // These mappings supply the document type and currency codes that the export writes,
            // "006" and "PES".
            s.SaveMapeoCodigosSistemaList(new List<MapeoCodigosSistema>
            {
                new MapeoCodigosSistema { IDSistemaExterno = afip.ID, IDSucursal = Db.Sucursal.ID, Entidad = MapeCodigosSistemaTipoEntidad.TIPO_DOCUMENTO, CodigoMileLio = tipo.Codigo, CodigoExterno = "006" },
                new MapeoCodigosSistema { IDSistemaExterno = afip.ID, IDSucursal = Db.Sucursal.ID, Entidad = MapeCodigosSistemaTipoEntidad.MONEDA, CodigoMileLio = Db.Moneda.Codigo, CodigoExterno = "PES" },
            }, new List<MapeoCodigosSistema>());

            // The branch is a shop of its own (employees' stores, EXCLUSIVO, are left out of the book).
            var tienda = s.GetObjectByID<Sucursal>(Db.Sucursal.ID);
            tienda.StartTracking();
            tienda.TipoSucursal = TipoSucursal.OTRO;
            s.SaveSucursal(tienda);

            // The start time is taken before the sale so that the export window, up to one minute
            // past now, contains it.
            var desde = DateTime.Now;
            var factura = JobsVentasTests.Venta.Vender(100);
            JobsVentasTests.Venta.MapearPos();
            JobsVentasTests.Venta.Imprimir(factura);
            var salida = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "afip" + Db.Tag)).FullName;
            // The company's VAT is 21% for the run only (other tests give the company their own).
            var empresa = s.GetObjectByID<Empresa>(Db.Empresa.ID);
            var ivaAntes = empresa.IDImpuestoIVA;
            empresa.StartTracking();
            empresa.IDImpuestoIVA = iva.ID;
            s.SaveEmpresa(empresa);
            try
            {
                s.GenerateVentasMinoristasReport(desde, DateTime.Now.AddMinutes(1), salida);
            }
            finally
            {
                // The company is read again before it is restored. Being in finally, the restore
                // also runs when the export throws.
                empresa = s.GetObjectByID<Empresa>(Db.Empresa.ID);
                empresa.StartTracking();
                empresa.IDImpuestoIVA = ivaAntes;
                s.SaveEmpresa(empresa);
            }

            // The invoice type calculates no tax: the sale is one exempt receipt of point of sale 3, numbered when printed.
            var numero = s.GetObjectByID<Factura>(factura.ID).NumeroInterno.ToString();
            // The CBTE file must hold exactly one line, meaning the window catches only this sale;
            // its fields are separated by ';'.
            var cbte = File.ReadAllLines(Path.Combine(salida, "REGINFO_CV_VENTAS_CBTE.CSV")).Single().Split(';');
            // Field 0 is skipped, and fields 1 to 7 are compared in order.
            Assert.Equal(new[] { "006", "3", numero, numero, "96", "12345678", "CONSUMIDOR FINAL" }, cbte.Skip(1).Take(7));
            // Fields 8 and 9 are parsed with the invariant culture, and both equal the sale's
            // total of 100.
            Assert.Equal(100m, decimal.Parse(cbte[8], CultureInfo.InvariantCulture));
            Assert.Equal(100m, decimal.Parse(cbte[9], CultureInfo.InvariantCulture));
            Assert.Equal(new[] { "PES", "0001000000", "1", "E" }, cbte.Skip(16).Take(4));
            // The rates file must hold a line for this receipt, keyed by document type, point of
            // sale and number.
            Assert.Contains("006;3;" + numero + ";0;3;0.0000", File.ReadAllLines(Path.Combine(salida, "REGINFO_CV_VENTAS _ALICUOTAS.CSV")));
            // The TXT version holds one record of exactly 266 characters.
            Assert.Equal(266, File.ReadAllLines(Path.Combine(salida, "REGINFO_CV_VENTAS_CBTE.TXT")).Single().Length);
        }
    }
}
