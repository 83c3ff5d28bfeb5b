/*
 * Covers organisation and master data through the server and branch facades. It builds a company
 * with its branch, deposit, document type and POS and signs in on them. It enables payment types
 * per branch and per branch group, and resolves a parameter across levels. It also covers currency
 * rates, the employee time clock, turning a customer into an employee, and the purchase limit
 * reset day. New rows take their references, such as address, images, zone and payment term, from
 * the fixture's company and branch, and they get unique codes from Db.Code so that repeated runs
 * do not collide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Branch.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Jobs 44 and 43: organisation and master data; employees, time clock and purchase limits.
    public class JobsOrganisationTests
    {
        [Fact]
        public void NewCompanyBranchDepositAndPosTakeASignInOnThatPos()
        {
            var f = Db.Server;
            var empresa = new Empresa
            {
                Nombre = Db.Code("E"), RazonSocial = "Otra SA", IDGrupoComercial = Db.Grupo.ID, IDMoneda = Db.Moneda.ID, IDMonedaLocal = Db.Moneda.ID,
                IDPais = Db.Empresa.IDPais, IDImagen = Db.Empresa.IDImagen, IDTerminoPagoDefault = Db.Empresa.IDTerminoPagoDefault,
                IDListaPrecioValuacionSaldos = Db.Empresa.IDListaPrecioValuacionSaldos,
            };
            f.SaveEmpresa(empresa);
            var caja = new Caja { NombreCaja = Db.Code("Caja") };
            var sucursal = new Sucursal
            {
                Codigo = Db.Code("S"), Nombre = Db.Code("Sucursal"), IDEmpresa = empresa.ID, PrefijoNumeracion = "O", IDDireccion = Db.Sucursal.IDDireccion,
                IDImagen = Db.Sucursal.IDImagen, IDImagenReportes = Db.Sucursal.IDImagenReportes, IDZona = Db.Sucursal.IDZona,
            };
            // The till is added to the branch before the save, so it is stored with the branch and
            // has an ID when the POS refers to it.
            sucursal.Cajas.Add(caja);
            f.SaveSucursal(sucursal);
            sucursal.StartTracking();
            var deposito = new Deposito { Codigo = Db.Code("D"), Nombre = "Central", Sucursal = sucursal };
            f.SaveDeposito(deposito);
            var tipoDoc = new TipoDocumento { Codigo = Db.Code("T"), Nombre = "Ticket", Prefijo = "T", CantViasImprimir = 1, EsContado = true };
            f.SaveTipoDocumento(tipoDoc);
            var pos = new POS
            {
                Numero = 7, Descripcion = Db.Code("Caja 7 "), IDSucursal = sucursal.ID, IDCajaAcumula = caja.ID,
                IDMonedaFacturacionDefault = Db.Moneda.ID, IDTipoDocumentoFacturacionDefault = tipoDoc.ID,
            };
            f.SavePOS(pos);

            // Signing in on the new branch and POS loads the new company, the POS's till and the
            // branch's deposits.
            var b = new Branch.BL.BranchFacade(Db.Admin.NombreUsuario, Db.Clave, new EntityID<Sucursal>(sucursal.ID), new EntityID<POS>(pos.ID));
            Assert.Equal(empresa.ID, b.Empresa.ID);
            Assert.True(b.EsMultiEmpresa);
            Assert.Equal(caja.ID, b.Pos.CajaAcumula.ID);
            // The deposit saved for the branch becomes both its sales deposit and its transfer
            // deposit.
            Assert.Equal(deposito.ID, b.Sucursal.IDDepositoVentas);
            Assert.Equal(deposito.ID, b.Sucursal.IDDepositoTransferencias);
            // A POS of that branch is refused on the fixture's branch.
            var e = Assert.Throws<BusinessException>(() => new BranchFacade(Db.Admin.NombreUsuario, Db.Clave, new EntityID<Sucursal>(Db.Sucursal.ID), new EntityID<POS>(pos.ID)));
            Assert.Equal(string.Format(Messages.Facade_POSFromAnotherSucursal, pos.Numero, Db.Sucursal.Nombre), e.Message);
        }

        [Fact]
        public void PaymentTypeNewlyEnabledAtAnExistingBranchIsSavedWithIt()
        {
            var f = Db.Server;
            var sucursal = new Sucursal
            {
                Codigo = Db.Code("S"), Nombre = Db.Code("Sucursal"), IDEmpresa = Db.Empresa.ID, PrefijoNumeracion = "M", IDDireccion = Db.Sucursal.IDDireccion,
                IDImagen = Db.Sucursal.IDImagen, IDImagenReportes = Db.Sucursal.IDImagenReportes, IDZona = Db.Sucursal.IDZona,
            };
            sucursal.Cajas.Add(new Caja { NombreCaja = Db.Code("Caja") });
            f.SaveSucursal(sucursal);
            var tipo = new TipoMedioPago { Codigo = Db.Code("CC"), Nombre = Db.Code("Cuenta "), TipoMPago = TipoMPago.CuentaCorriente };
            f.SaveTipoMedioPago(tipo);

            // The branch is read back and tracked, so adding to its enabled payment types is saved
            // as a change of that existing branch.
            var leida = f.GetSucursal(sucursal.ID, null);
            leida.StartTracking();
            leida.TiposMediosPagoHabilitados.Add(f.GetObjectByID<TipoMedioPago>(tipo.ID));
            f.SaveSucursal(leida);
            Assert.Equal(tipo.ID, f.GetTiposMedioPagoSucursalHabilitados(null, leida).Single().ID);
        }

        [Fact]
        public void PaymentTypeIsEnabledAtEveryBranchOfTheGivenGroupAndRemovedFromOne()
        {
            var f = Db.Server;
            Func<Sucursal> nueva = () =>
            {
                var s = new Sucursal
                {
                    Codigo = Db.Code("S"), Nombre = Db.Code("Sucursal"), IDEmpresa = Db.Empresa.ID, PrefijoNumeracion = "G", IDDireccion = Db.Sucursal.IDDireccion,
                    IDImagen = Db.Sucursal.IDImagen, IDImagenReportes = Db.Sucursal.IDImagenReportes, IDZona = Db.Sucursal.IDZona,
                };
                f.SaveSucursal(s);
                return s;
            };
            // A second group is saved first, so the later call has to limit itself to the group it
            // is given.
            f.SaveGrupoSucursales(new GrupoSucursales { Nombre = Db.Code("Otro ") });
            var grupo = new GrupoSucursales { Nombre = Db.Code("Grupo ") };
            grupo.Sucursales.Add(nueva());
            grupo.Sucursales.Add(nueva());
            f.SaveGrupoSucursales(grupo);
            var tipo = new TipoMedioPago { Codigo = Db.Code("CC"), Nombre = Db.Code("Cuenta "), TipoMPago = TipoMPago.CuentaCorriente };
            f.SaveTipoMedioPago(tipo);
            var tipos = new List<TipoMedioPago> { tipo };

            // Enabled at the first branch, then at every branch of the group: the second one gets it too.
            f.SaveSucursalTiposMedioPago(grupo.Sucursales[0], null, tipos);
            // Enabling the type for the whole group must still leave exactly one enabled type at
            // the first branch, which already had it.
            f.SaveSucursalTiposMedioPago(null, grupo, tipos);
            Assert.All(grupo.Sucursales, s => Assert.Equal(tipo.ID, f.GetTiposMedioPagoSucursalHabilitados(null, s).Single().ID));

            // Taken off the second branch in the back office.
            var leida = f.GetObjectByID<Sucursal>(grupo.Sucursales[1].ID, null, true, x => x.TiposMediosPagoHabilitados);
            leida.StartTracking();
            leida.TiposMediosPagoHabilitados.Remove(leida.TiposMediosPagoHabilitados.Single());
            f.SaveSucursal(leida);
            Assert.Empty(f.GetObjectByID<Sucursal>(leida.ID, null, true, x => x.TiposMediosPagoHabilitados).TiposMediosPagoHabilitados);
            Assert.Empty(f.GetTiposMedioPagoSucursalHabilitados(null, leida));
            // Removing the type from the second branch leaves the first branch's type in place.
            Assert.Single(f.GetTiposMedioPagoSucursalHabilitados(null, grupo.Sucursales[0]));
        }

        [Fact]
        public void ParameterIsTakenFromThePosThenTheBranchThenTheCompanyThenTheGroup()
        {
            var f = Db.Branch;
            const string codigo = ParametrosCodes.PRODUCT_DATA_EXPORT_SQL_QUERY;
            var parametro = f.GetParametros(null, codigo).Single();
            // A group-level instance may exist from earlier runs, so it is reused and given a
            // value tagged with Db.Tag.
            var grupo = parametro.Instanciaciones.FirstOrDefault(x => x.Entidad == Entidad.GrupoComercial && x.IDEntidadSistema == Db.Grupo.ID);
            if (grupo == null)
                grupo = new ParametroInst { IDParametro = parametro.ID, Entidad = Entidad.GrupoComercial, IDEntidadSistema = Db.Grupo.ID };
            grupo.StartTracking();
            grupo.ValorPrimitivo = "grupo " + Db.Tag;
            var niveles = new List<ParametroInst>
            {
                grupo,
                new ParametroInst { IDParametro = parametro.ID, Entidad = Entidad.Empresa, IDEntidadSistema = Db.Empresa.ID, ValorPrimitivo = "empresa" },
                new ParametroInst { IDParametro = parametro.ID, Entidad = Entidad.Sucursal, IDEntidadSistema = Db.Sucursal.ID, ValorPrimitivo = "sucursal" },
                new ParametroInst { IDParametro = parametro.ID, Entidad = Entidad.POS, IDEntidadSistema = Db.Pos.ID, ValorPrimitivo = "pos" },
            };
            Db.Server.SaveParametroInstList(niveles, new List<ParametroInst>());

            // Each round checks the value and then deletes the lowest remaining level, which is
            // the list's last entry. The expected values therefore run pos, sucursal, empresa,
            // then the group's value.
            foreach (var esperado in new[] { "pos", "sucursal", "empresa", "grupo " + Db.Tag })
            {
                Assert.Equal(esperado, f.GetValorParametro(f.Pos, codigo).ValorPrimitivo);
                var masBajo = niveles.Last();
                niveles.Remove(masBajo);
                Db.Server.SaveParametroInstList(new List<ParametroInst>(), new List<ParametroInst> { masBajo });
            }
            // With all four levels deleted, no value is resolved for the POS.
            Assert.Null(f.GetValorParametro(f.Pos, codigo));
        }

        [Fact]
        public void TodaysRatesConvertPricesBetweenTheLocalAndAForeignCurrency()
        {
            var dolar = new Moneda { Codigo = Db.Code("USD"), Nombre = "Dolar " + Db.Tag, Simbolo = "U$S" };
            Db.Server.SaveMoneda(dolar);
            // Every currency other than the local one needs a rate at the branch (one another test gave
            // today stays); the dollar's is 40.
            foreach (var m in Db.Server.GetAllEmptyObject<Moneda>().Where(x => x.ID != Db.Moneda.ID))
                try { Db.Server.SaveMonedaCotizacion(new EntityID<Moneda>(m.ID), DateTime.Today, m.ID == dolar.ID ? 40 : 1, 0, new EntityID<Sucursal>(Db.Sucursal.ID), null); }
                catch (MileLio.Commons.Exceptions.Validation.UniqueConstraintException) when (m.ID != dolar.ID) { }
            // An older rate of 30, from three days ago, must not be the one picked up as current.
            Db.Server.SaveMonedaCotizacion(new EntityID<Moneda>(dolar.ID), DateTime.Today.AddDays(-3), 30, 30, new EntityID<Sucursal>(Db.Sucursal.ID), null);

            var f = Db.Branch;
            var cotizacion = f.GetCotizacionesActuales().Single(x => x.IDMoneda == dolar.ID);
            Assert.Equal(40m, cotizacion.Compra);
            // Ten dollars at today's rate of 40 give 400 in the local currency.
            Assert.Equal(400m, f.ConvertPrecio(10m, dolar, Db.Moneda));
            // 100 in the local currency divided by 40 gives 2.5 dollars.
            Assert.Equal(2.5m, f.ConvertPrecio(100m, new EntityID<Moneda>(Db.Moneda.ID), new EntityID<Moneda>(dolar.ID)));
        }

        [Fact]
        public void EmployeeClocksInAndOutAtTheBranch()
        {
            var u = Db.NewUsuario(Db.RolAdmin);
            var b = Db.SignInBranch(u.NombreUsuario);
            var entrada = DateTime.Today.AddHours(8);
            // The user clocks in at 08:00 today with an employee type and a comment.
            b.SaveEntrada(new EntityID<Usuario>(u.ID), entrada, new EntityID<TipoEmpleado>(Db.TipoEmpleado.ID), "turno");

            var activa = b.GetEntradasSalidasActivasSucursal().Single(x => x.IDUsuario == u.ID);
            Assert.Equal(entrada, activa.Entrada);
            // A second entry while one is still open is refused with the pending-record message.
            var e = Assert.Throws<BusinessException>(() => b.SaveEntrada(new EntityID<Usuario>(u.ID), entrada.AddHours(1), null, null));
            Assert.Equal(ExceptionsMsgs.EntradaSalida_RegistroPendiente, e.Message);
            // An exit at 07:00, before the 08:00 entry, is refused as an invalid time.
            e = Assert.Throws<BusinessException>(() => b.SaveSalida(new EntityID<EntradaSalida>(activa.ID), entrada.AddHours(-1), null));
            Assert.Equal(ExceptionsMsgs.EntradaSalida_HoraInvalida, e.Message);

            // An exit at 17:00 closes the record, and the user drops out of the branch's active
            // list.
            b.SaveSalida(new EntityID<EntradaSalida>(activa.ID), entrada.AddHours(9), "fin");
            Assert.DoesNotContain(b.GetEntradasSalidasActivasSucursal(), x => x.IDUsuario == u.ID);
        }

        [Fact]
        public void RetailCustomerBecomesAnEmployeeWhoMaySignIn()
        {
            var doc = Db.Code("9");
            var id = Db.Server.SaveClienteFinalRetail(new ClienteFinalRetail
            {
                Nombre = "Ana", Apellido = doc, DocumentoIdentidad = doc, IDEmpresa = Db.Empresa.ID,
                IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI, IDCategoriaCliente = Db.Categoria.ID,
            });
            var usuario = Db.Code("ana");
            // Drops the code's first character and keeps the rest modulo 1,000,000,000 so it fits
            // an int; for example, a remainder of 12345678901 gives 345678901.
            var numero = (int)(long.Parse(doc.Substring(1)) % 1000000000);

            Db.Server.ConvertirCliAEmp(new ClienteFinalRetailSelectionData { ID = id }, numero, Db.TipoEmpleado.ID, usuario, Db.Clave);

            // The employee is read by the same ID that the retail customer was saved with.
            var emp = Db.Server.GetEmpleadoByID(id);
            Assert.Equal(numero, emp.NumeroEmpleado);
            Assert.True(emp.EmpleadoHabilitado);
            // The new user gets the admin role at the fixture branch; sign-in there depends on it.
            Db.Permiso(new Usuario { IDUsuario = emp.User.ID }, Db.RolAdmin, Db.Sucursal);
            Assert.Equal(emp.User.ID, Db.SignInBranch(usuario).CallerUser.ID);
        }

        [Fact]
        public void PurchaseLimitResetDayIsKeptInTheDatabaseSettings()
        {
            Db.Server.SetDiaReseteoLimitesCompraEmpleados(5);
            Assert.Equal(5, Db.Server.GetDiaReseteoLimitesCompraEmpleados());
            // The second call leaves the reset day at 1, and reading it back confirms that the
            // value was overwritten.
            Db.Server.SetDiaReseteoLimitesCompraEmpleados(1);
            Assert.Equal(1, Db.Server.GetDiaReseteoLimitesCompraEmpleados());
        }
    }
}
