using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using MileLio.Branch.BL;
using MileLio.Common.BL;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;

namespace MileLio.Tests
{
    // Shared organisation of the job tests, made once through the facades on the SQL Server stand-in
    // (127.0.0.1:1433, connection string MileLioEntities of tests/App.config). The codes carry Tag, so a
    // second run on the same database makes a new organisation beside the first.
    public static class Db
    {
        public const string Clave = "Clave1";
        public static readonly string Tag = DateTime.Now.ToString("ddHHmmss") + new Random().Next(10, 99);
        static int siguiente;

        public class Org
        {
            public GrupoComercial Grupo;
            public Moneda Moneda;
            public Empresa Empresa;
            public Sucursal Sucursal;
            public Deposito Deposito;
            public Caja Caja;
            public POS Pos;
            public TipoDocumento TipoDocumento;
            public TipoEmpleado TipoEmpleado;
            public CategoriaClienteRetail Categoria;
            public Rol RolAdmin;
            public Usuario Admin;
            public ServerFacade Server;
            public BranchFacade Branch;
        }

        static readonly Lazy<Org> org = new Lazy<Org>(Crear);

        public static GrupoComercial Grupo => org.Value.Grupo;
        public static Moneda Moneda => org.Value.Moneda;
        public static Empresa Empresa => org.Value.Empresa;
        public static Sucursal Sucursal => org.Value.Sucursal;
        public static Deposito Deposito => org.Value.Deposito;
        public static Caja Caja => org.Value.Caja;
        public static POS Pos => org.Value.Pos;
        public static TipoDocumento TipoDocumento => org.Value.TipoDocumento;
        public static TipoEmpleado TipoEmpleado => org.Value.TipoEmpleado;
        public static CategoriaClienteRetail Categoria => org.Value.Categoria;
        public static Rol RolAdmin => org.Value.RolAdmin;
        /// <summary>Signs in with its NombreUsuario and Clave; holds every security function at the group.</summary>
        public static Usuario Admin => org.Value.Admin;
        /// <summary>Signed in as Admin on Empresa and Sucursal, as the back-office client does.</summary>
        public static ServerFacade Server => org.Value.Server;
        /// <summary>Signed in as Admin on Sucursal and Pos, as the POS client does.</summary>
        public static BranchFacade Branch => org.Value.Branch;

        /// <summary>A code no other test or run has used: prefix + Tag + counter.</summary>
        public static string Code(string prefix) => prefix + Tag + System.Threading.Interlocked.Increment(ref siguiente);

        public static ServerFacade SignInServer(string usuario, string clave = Clave) => new ServerFacade(usuario, clave, Empresa, Sucursal);
        public static BranchFacade SignInBranch(string usuario, string clave = Clave) =>
            new BranchFacade(usuario, clave, new EntityID<Sucursal>(Sucursal.ID), new EntityID<POS>(Pos.ID));

        /// <summary>
        /// A new enabled employee of Empresa with a user that signs in with Clave, holding the given role
        /// (if any) at the given level (the group when null).
        /// </summary>
        public static Usuario NewUsuario(Rol rol = null, ISTEntity nivel = null) => NuevoUsuario(org.Value, Server, rol, nivel);

        static Usuario NuevoUsuario(Org o, ServerFacade f, Rol rol, ISTEntity nivel)
        {
            var codigo = Code("U");
            var e = new Empleado
            {
                Nombre = "Emp " + codigo, Apellido = codigo, DocumentoIdentidad = codigo, IDEmpresa = o.Empresa.ID,
                IDTipoDocIdentidad = (long)TipoDocIdentidad.DNI, IDCategoriaCliente = o.Categoria.ID, IDTipoEmpleado = o.TipoEmpleado.ID,
                NumeroEmpleado = long.Parse(codigo.Substring(1)), EmpleadoHabilitado = true, FechaInicioTrabajo = DateTime.Today,
                User = new Usuario { NombreUsuario = codigo, Password = Clave, CodigoBarras = codigo },
            };
            f.SaveEmpleado(e);
            if (rol != null)
                Permiso(f, e.User, rol, nivel ?? o.Grupo);
            return e.User;
        }

        /// <summary>Grants the role to the user at a level (GrupoComercial, Empresa, Sucursal, POS or Deposito).</summary>
        public static void Permiso(Usuario usuario, Rol rol, ISTEntity nivel) => Permiso(Server, usuario, rol, nivel);

        static void Permiso(ServerFacade f, Usuario usuario, Rol rol, ISTEntity nivel) =>
            f.SavePermisosSeguridad(new List<long>(), new List<PermisoSeguridad>
            {
                new PermisoSeguridad { IDUsuario = usuario.ID, IDRol = rol.ID, Entidad = ConfiguracionCommonMgr.EstructuraToEntidad(nivel), IDEntidad = nivel.ID }
            });

        /// <summary>The SqlClient connection string inside tests/App.config's EF connection (the stand-in's milelio database).</summary>
        public static string Sql => new System.Data.Entity.Core.EntityClient.EntityConnectionStringBuilder(
            System.Configuration.ConfigurationManager.ConnectionStrings["MileLioEntities"].ConnectionString).ProviderConnectionString;

        static void Guard()
        {
            var servidor = new System.Data.SqlClient.SqlConnectionStringBuilder(Sql).DataSource.Split(',');
            using (var c = new TcpClient())
                if (!c.ConnectAsync(servidor[0], servidor.Length > 1 ? int.Parse(servidor[1]) : 1433).Wait(2000))
                    throw new InvalidOperationException("The SQL Server stand-in is not listening on " + string.Join(":", servidor) + ": start it with `bash stubs/SqlServer/start.sh`.");
        }

        static Org Crear()
        {
            Guard();
            var o = new Org();
            // The first rows (group, security functions, identity document types, parameters, a company
            // with its price list) come from database/.
            var usuarioSetup = new Usuario { NombreUsuario = "setup" };
            ServerFacade setup;
            using (var ctx = CommonFacade.CreateEmptyContext())
                setup = new ServerFacade(ctx, usuarioSetup, null, null);
            o.Grupo = setup.GrupoComercial;

            // One local currency for every run, so the rates a test needs stay few.
            o.Moneda = setup.GetAllEmptyObject<Moneda>().FirstOrDefault(x => x.Codigo == "UYU");
            if (o.Moneda == null)
                setup.SaveMoneda(o.Moneda = new Moneda { Codigo = "UYU", Nombre = "Peso uruguayo", Simbolo = "$" });

            o.Empresa = new Empresa
            {
                Nombre = "Empresa " + Tag, RazonSocial = "Empresa " + Tag + " SA", NroRegImpositivo = Code("R"),
                IDGrupoComercial = o.Grupo.ID, IDMoneda = o.Moneda.ID, IDMonedaLocal = o.Moneda.ID, IDPais = 1,
                // A company needs a price list and a price list its company: the first list is a seed row.
                IDListaPrecioValuacionSaldos = setup.GetAllEmptyObject<ListaPrecio>().First().ID,
                Imagen = new Imagen { Nombre = "logo" + Tag, Img = new byte[] { 0x89, 0x50, 0x4E, 0x47 } },
                TerminoPagoDefault = new TerminoPago { Codigo = Code("C"), Nombre = "Contado " + Tag, CantidadVencimientos = 1 },
                // Receipts print the company's address.
                Direccion = new Direccion { Calle = "Calle " + Tag, Numero = "1", Ciudad = "Montevideo" },
            };
            setup.SaveEmpresa(o.Empresa);

            var imagen = new Imagen { Nombre = "suc" + Tag, Img = new byte[] { 0x89, 0x50, 0x4E, 0x47 } };
            o.Caja = new Caja { NombreCaja = "Caja " + Tag };
            o.Sucursal = new Sucursal
            {
                Codigo = Code("S"), Nombre = "Sucursal " + Tag, IDEmpresa = o.Empresa.ID, PrefijoNumeracion = "S",
                Direccion = new Direccion { Calle = "Calle " + Tag, Numero = "1", Ciudad = "Montevideo" },
                Imagen = imagen, ImagenReportes = imagen, Zona = new Zona { Codigo = Code("Z"), Nombre = "Zona " + Tag },
            };
            o.Sucursal.Cajas.Add(o.Caja);
            setup.SaveSucursal(o.Sucursal);

            // The deposit goes to the branch as read back, as the client does.
            o.Sucursal = setup.GetObjectByID<Sucursal>(o.Sucursal.ID);
            o.Sucursal.StartTracking();
            o.Deposito = new Deposito { Codigo = Code("D"), Nombre = "Deposito " + Tag, Sucursal = o.Sucursal };
            setup.SaveDeposito(o.Deposito);

            using (var ctx = CommonFacade.CreateEmptyContext())
                setup = new ServerFacade(ctx, usuarioSetup, o.Empresa, o.Sucursal);

            o.TipoDocumento = new TipoDocumento { Codigo = Code("F"), Nombre = "Factura " + Tag, Prefijo = "F", CantViasImprimir = 1, EsContado = true, Fiscal = false };
            setup.SaveTipoDocumento(o.TipoDocumento);

            o.Pos = new POS
            {
                Numero = 1, Descripcion = "Caja 1 " + Tag, IDSucursal = o.Sucursal.ID, IDCajaAcumula = o.Caja.ID,
                IDMonedaFacturacionDefault = o.Moneda.ID, IDTipoDocumentoFacturacionDefault = o.TipoDocumento.ID, PuedeCerrarVta = true,
            };
            setup.SavePOS(o.Pos);

            o.TipoEmpleado = new TipoEmpleado { Nombre = "Admin " + Tag, PuedeSerVendedorFactura = true, HabilitadoControlHorario = true };
            setup.SaveTipoEmpleado(o.TipoEmpleado);
            o.Categoria = new CategoriaClienteRetail { Nombre = "Empleados " + Tag, Habilitado = true };
            setup.SaveCategoriaClienteRetail(o.Categoria);

            // The admin role holds every security function of the database.
            o.RolAdmin = new Rol { Nombre = "Admin " + Tag, Descripcion = "Todas las funciones" };
            foreach (var f in Funciones(setup.GetAllFuncionAgrupadorRoot()))
                o.RolAdmin.Funciones.Add(f);
            setup.SaveRol(o.RolAdmin);

            o.Admin = NuevoUsuario(o, setup, o.RolAdmin, o.Grupo);

            o.Server = new ServerFacade(o.Admin.NombreUsuario, Clave, o.Empresa, o.Sucursal);
            o.Branch = new BranchFacade(o.Admin.NombreUsuario, Clave, new EntityID<Sucursal>(o.Sucursal.ID), new EntityID<POS>(o.Pos.ID));
            return o;
        }

        static IEnumerable<Funcion> Funciones(IEnumerable<FuncionAgrupador> agrupadores) =>
            agrupadores.SelectMany(a => a.Funciones.Concat(Funciones(a.FuncionesAgrupadoresHijos))).Distinct();

        /// <summary>Sets a parameter at a level (ParametroInst), taking over the value another test gave it there.</summary>
        internal static ParametroInst Parametro(ISTEntity nivel, string codigo, string valor)
        {
            var param = Server.GetParametros(null, codigo).Single();
            var inst = Server.GetValorParametro(nivel, codigo, false)
                ?? new ParametroInst { IDParametro = param.ID, Entidad = ConfiguracionCommonMgr.EstructuraToEntidad(nivel), IDEntidadSistema = nivel.ID };
            inst.StartTracking();
            if (param.TipoParametro == TipoParametro.LOV)
                inst.IDValor = Server.GetAllObject<Parametro>(null, true, x => x.ValoresPosibles).Single(x => x.ID == param.ID)
                    .ValoresPosibles.Single(x => x.Codigo == valor).ID;
            else
                inst.ValorPrimitivo = valor;
            Server.SaveParametroInstList(new List<ParametroInst> { inst }, new List<ParametroInst>());
            return inst;
        }
    }
}
