/*
 * Tests sign-in and start-up through the branch and server facades, the branch properties that
 * decide whether the POS app starts, role permissions scoped to organisation levels, and password
 * changes. NuevoRol builds a role from function names found by walking the tree of function
 * groups, and LoginsAuditados counts a user's LOGIN rows in AUDIT_LOG. Each test makes its own
 * users and roles through Db, so the per-user counts and permissions do not depend on other tests.
 */
using System.Collections.Generic;
using System.Linq;
using MileLio.Branch.BL;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Entities.Utils;
using MileLio.Server.BL;
using Xunit;

namespace MileLio.Tests
{
    // Jobs 1 and 3: sign-in and start-up on the branch and the server; users, roles, permissions and passwords.
    public class JobsSignInSecurityTests
    {
        /// <summary>
        /// A new EntityID is built from Db's branch and POS on each access.
        /// </summary>
        static EntityID<Sucursal> IdSucursal => new EntityID<Sucursal>(Db.Sucursal.ID);
        static EntityID<POS> IdPos => new EntityID<POS>(Db.Pos.ID);

        /// <summary>
        /// Flattens a group recursively: its own functions first, then those of each child group in
        /// turn; a root with f1 and a child with f2 gives f1, f2.
        /// </summary>
        static IEnumerable<Funcion> Funciones(FuncionAgrupador a) => a.Funciones.Concat(a.FuncionesAgrupadoresHijos.SelectMany(Funciones));

        static Rol NuevoRol(params string[] funciones)
        {
            var rol = new Rol { Nombre = Db.Code("R") };
            // The functions of every root group and all their descendants are gathered once, then
            // searched by name.
            var todas = Db.Server.GetAllFuncionAgrupadorRoot().SelectMany(Funciones).ToList();
            foreach (var f in funciones)
                rol.Funciones.Add(todas.First(x => x.Nombre == f));
            Db.Server.SaveRol(rol);
            return rol;
        }

        static int LoginsAuditados(Usuario u)
        {
            // The user name is passed as the @usr parameter and compared with OBSERVACIONES; the
            // count in the first cell of the first row is converted to int.
            using (var ctx = CommonFacade.CreateEmptyContext())
                return System.Convert.ToInt32(ctx.ExecuteQuery("SELECT COUNT(*) FROM AUDIT_LOG WHERE TIPO = 'LOGIN' AND OBSERVACIONES = @usr",
                    new StoredProcedureParameter("usr", u.NombreUsuario)).Rows[0][0]);
        }

        [Fact]
        public void PosAndBackOfficeSignInStartTheAppsAndAuditTheLogin()
        {
            // The role holds both login functions at Db's branch, which the branch and server
            // facades below each require.
            var u = Db.NewUsuario(NuevoRol(FuncionesSeguridadCodes.LOGIN_SALES, FuncionesSeguridadCodes.LOGIN_MANAGER), Db.Sucursal);

            // The branch and POS are resolved statically, before any user signs in.
            BranchFacade.GetSucursalAndPOSForLogin(out Sucursal suc, out POS pos, IdSucursal, IdPos, null);
            Assert.Equal(Db.Sucursal.Nombre, suc.Nombre);
            Assert.Equal(Db.Pos.Descripcion, pos.Descripcion);
            Assert.True(BranchFacade.CanStartUpApp(IdSucursal, IdPos));
            Assert.True(ServerFacade.CanStartUpApp());
            Assert.Contains(BranchFacade.GetSucursalesForConfiguracion(null).Single(x => x.ID == Db.Sucursal.ID).POSs, x => x.ID == Db.Pos.ID);
            Assert.Contains(ServerFacade.GetCompleteGrupoComercial(true).Empresas.SelectMany(x => x.Sucursales).SelectMany(x => x.POSs), x => x.ID == Db.Pos.ID);

            var branch = new BranchFacade(u.NombreUsuario, Db.Clave, IdSucursal, IdPos);
            Assert.Equal(u.ID, branch.CallerUser.ID);
            Assert.Equal(Db.Empresa.ID, branch.Empresa.ID);
            // A version string tagged for this run, so the value read back cannot come from
            // another run.
            branch.SetVersionSistema("2.5." + Db.Tag);
            Assert.Equal("2.5." + Db.Tag, branch.GetVersionSistema());
            Assert.True(BranchFacade.ConectadoAlServidor());

            var server = new ServerFacade(u.NombreUsuario, Db.Clave, Db.Empresa, Db.Sucursal);
            Assert.Equal(Db.Grupo.ID, server.GrupoComercial.ID);
            // Two rows, one for each facade built above, because the user is new and has no
            // earlier logins.
            Assert.Equal(2, LoginsAuditados(u));
        }

        [Fact]
        public void SignInRefusesWrongPasswordUnknownBranchAndUsersWithoutTheLoginRight()
        {
            var sinDerechos = Db.NewUsuario();
            var soloPos = Db.NewUsuario(NuevoRol(FuncionesSeguridadCodes.LOGIN_SALES), Db.Sucursal);

            // A wrong password gives the generic invalid-user message.
            var e = Assert.Throws<BusinessException>(() => Db.SignInBranch(Db.Admin.NombreUsuario, "otra"));
            Assert.Equal(Messages.Facade_UsuarioInvalido, e.Message);
            Assert.Throws<BusinessException>(() => Db.SignInServer(Db.Admin.NombreUsuario, "otra"));
            // The password is compared ignoring case.
            Assert.Equal(Db.Admin.ID, Db.SignInBranch(Db.Admin.NombreUsuario, Db.Clave.ToUpper()).CallerUser.ID);

            // A user with no role is refused, and the message names the branch.
            e = Assert.Throws<BusinessException>(() => Db.SignInBranch(sinDerechos.NombreUsuario));
            Assert.Equal(string.Format(Messages.Facade_NoPermiso_EntrarSucursal, Db.Sucursal.Nombre), e.Message);
            // LOGIN_SALES alone is enough for the branch but not for the server.
            Assert.Throws<BusinessException>(() => Db.SignInServer(soloPos.NombreUsuario));
            Assert.Equal(soloPos.ID, Db.SignInBranch(soloPos.NombreUsuario).CallerUser.ID);

            // Branch id -5 matches no branch, so the branch lookup fails with its own message.
            e = Assert.Throws<BusinessException>(() => BranchFacade.GetSucursalAndPOSForLogin(out Sucursal s, out POS p, new EntityID<Sucursal>(-5), IdPos, null));
            Assert.Equal(Messages.Facade_SucursalInvalida, e.Message);
        }

        [Fact]
        public void BranchPropertiesDecideWhetherThePosAppStarts()
        {
            using (var ctx = CommonFacade.CreateEmptyContext())
            {
                // A POS id of null saves the value for the whole branch.
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_APP_SALES_HABILITADA", "false", Db.Sucursal.ID, null);
                Assert.False(BranchFacade.CanStartUpApp(IdSucursal, IdPos));
                // The POS's own value comes before the branch's.
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_APP_SALES_HABILITADA", "True", Db.Sucursal.ID, Db.Pos.ID);
                Assert.True(BranchFacade.CanStartUpApp(IdSucursal, IdPos));
                // With both values blank, the app starts, as it does with no setting.
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_APP_SALES_HABILITADA", "", Db.Sucursal.ID, Db.Pos.ID);
                ctx.SavePropiedadSucursal("PROPIEDAD_SUCURSAL_APP_SALES_HABILITADA", "", Db.Sucursal.ID, null);
                Assert.True(BranchFacade.CanStartUpApp(IdSucursal, IdPos));
            }
        }

        [Fact]
        public void UserGivenARoleAtABranchMayUseItsFunctionsThereAndChangeHisPassword()
        {
            var rol = NuevoRol(FuncionesSeguridadCodes.LOGIN_SALES);
            var u = Db.NewUsuario();
            // The role is granted to the user only for the branch, not for the company.
            Db.Server.SavePermisosSeguridad(new List<long>(), new List<PermisoSeguridad>
            {
                new PermisoSeguridad { IDUsuario = u.ID, IDRol = rol.ID, Entidad = Entidad.Sucursal, IDEntidad = Db.Sucursal.ID }
            });

            var branch = Db.SignInBranch(u.NombreUsuario);
            var permisos = branch.GetAllPermisosUsuario();
            // Exactly one permission is expected, coming from the one role with its one function.
            Assert.Equal(new[] { FuncionesSeguridadCodes.LOGIN_SALES }, permisos.Select(x => x.NombreFuncion));
            Assert.Equal(Entidad.Sucursal, permisos[0].Entidad);
            // The POS lies below the branch, so the branch-scoped grant covers it; LOGIN_MANAGER
            // is not in the role.
            Assert.True(branch.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_SALES, branch.Pos, u.ID));
            Assert.False(branch.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_MANAGER, branch.Pos, u.ID));

            branch.CambiarClaveUsr(Db.Clave, "Nueva9");
            // After the change, the old Db.Clave is refused.
            Assert.Throws<BusinessException>(() => Db.SignInBranch(u.NombreUsuario));
            // The new password is stored as the MD5 of its upper case, which is what a client then sends.
            var clave = "NUEVA9".EncryptMD5(true);
            Assert.Equal(u.ID, Db.SignInBranch(u.NombreUsuario, clave).CallerUser.ID);

            // The user, as read back, gets a barcode to sign in with.
            u = Db.Server.GetObjectByID<Usuario>(u.ID);
            u.StartTracking();
            u.CodigoBarras = Db.Code("B");
            Db.Server.SaveUsuario(u);
            // The barcode is accepted in place of the user name, with the same hashed password.
            Assert.Equal(u.ID, Db.SignInBranch(u.CodigoBarras, clave).CallerUser.ID);
        }

        [Fact]
        public void PermissionsReachDownTheOrganisationButNotUp()
        {
            var rol = NuevoRol(FuncionesSeguridadCodes.LOGIN_MANAGER);
            var enEmpresa = Db.NewUsuario(rol, Db.Empresa);
            var enSucursal = Db.NewUsuario(rol, Db.Sucursal);
            var f = Db.Branch;
            var empresa = f.Pos.Sucursal.Empresa;

            // A grant at the company covers a POS and the company itself, but not the commercial
            // group above it.
            Assert.True(f.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_MANAGER, f.Pos, enEmpresa.ID));
            Assert.True(f.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_MANAGER, empresa, enEmpresa.ID));
            Assert.False(f.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_MANAGER, empresa.GrupoComercial, enEmpresa.ID));
            Assert.True(f.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_MANAGER, f.Sucursal, enSucursal.ID));
            // A grant at the branch covers the branch but not its company.
            Assert.False(f.UsuarioTienePermiso(FuncionesSeguridadCodes.LOGIN_MANAGER, empresa, enSucursal.ID));
            // A function the database does not know is a programming error, not a refusal.
            Assert.ThrowsAny<System.Exception>(() => f.UsuarioTienePermiso("NO_EXISTE_" + Db.Tag, f.Pos, enEmpresa.ID));
        }

        [Fact]
        public void PasswordChangeRefusesAWrongOrBlankPassword()
        {
            // The new user has the admin role, so only the password checks can fail.
            var f = Db.SignInBranch(Db.NewUsuario(Db.RolAdmin).NombreUsuario);
            var e = Assert.Throws<BusinessException>(() => f.CambiarClaveUsr("mala", "Nueva9"));
            Assert.Equal(Messages.CambioClaveUsr_ClaveViejaIncorrecta, e.Message);
            // A new password of only a space counts as blank.
            e = Assert.Throws<BusinessException>(() => f.CambiarClaveUsr(Db.Clave, " "));
            Assert.Equal(Messages.CambioClaveUsr_ClaveNuevaVacia, e.Message);
        }
    }
}
