using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using MileLio.Branch.BL;
using MileLio.Common.BL;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;
using Xunit;

namespace MileLio.Tests
{
    // Jobs 19 and 20: branch <-> main-server sync control; branch database set-up and upkeep.
    // The branch database is a copy of the main one on the stand-in (what the replication snapshot gives a
    // branch), marked ES_SUCURSAL and pointing at the main database as its publisher.
    public class JobsReplicationUpkeepTests
    {
        const string Principal = "Data Source=127.0.0.1;Initial Catalog=milelio;User ID=sa;Password=milelio";
        // A new name each run: the stand-in keeps its PostgreSQL connections to a database open.
        static readonly string BaseSucursal = "milelio_suc21_" + Db.Tag;
        static readonly string ConexionSucursal = Conexion(BaseSucursal);
        static readonly Lazy<bool> sucursal = new Lazy<bool>(CrearBaseSucursal);

        // The EF connection to a database of the stand-in.
        internal static string Conexion(string nombreBase) => "metadata=res://*/EFModel.csdl|res://*/EFModel.ssdl|res://*/EFModel.msl;provider=System.Data.SqlClient;provider connection string=\"Data Source=127.0.0.1;Initial Catalog="
            + nombreBase + ";User ID=sa;Password=milelio;MultipleActiveResultSets=True;Connection Timeout=15\"";

        // Copies the main database to nombreBase, marked ES_SUCURSAL with the main database as its publisher; the copies
        // whose names start with prefijo are dropped first.
        internal static void CopiarPrincipal(string prefijo, string nombreBase)
        {
            var sh = new ProcessStartInfo("bash", "-c \"for d in $(psql -qAtc \\\"select datname from pg_database where datname like '" + prefijo + "%'\\\" postgres); do psql -qc \\\"DROP DATABASE $d WITH (FORCE)\\\" postgres; done; psql -qc 'CREATE DATABASE " + nombreBase + "' postgres && pg_dump milelio | psql -q " + nombreBase + " > /dev/null && psql -q -v ON_ERROR_STOP=1 -f ../../../../stubs/SqlServer/helpers.sql " + nombreBase + "\"") { UseShellExecute = false };
            foreach (var v in new[] { "PGHOST=127.0.0.1", "PGUSER=postgres", "PGPASSWORD=postgres" })
                sh.EnvironmentVariables[v.Split('=')[0]] = v.Split('=')[1];
            using (var p = Process.Start(sh)) { p.WaitForExit(); Assert.Equal(0, p.ExitCode); }
            using (var ctx = CommonFacade.CreateEmptyContext(Conexion(nombreBase)))
            {
                ctx.SetConfigurationDBValue("ES_SUCURSAL", "S");
                ctx.SetConfigurationDBValue("PUBLISHER_SERVER_NAME", "127.0.0.1");
                ctx.SetConfigurationDBValue("PUBLISHER_DB", "milelio");
            }
        }

        // Before the copy the server asks for a sync check and the branch gets its sync login; the copy carries both.
        static bool CrearBaseSucursal()
        {
            Assert.Equal("Validación Solicitada", Db.Server.SendSincroControlRequest(Db.Sucursal.Nombre));
            var ps = Db.Server.GetParametros(null, ParametrosCodes.USUARIO_SINCRONIZACION, ParametrosCodes.PASSWORD_SINCRONIZACION);
            Db.Server.SaveParametroInstList(ps.Select(p => new ParametroInst { IDParametro = p.ID, Entidad = Entidad.Sucursal, IDEntidadSistema = Db.Sucursal.ID, ValorPrimitivo = "sa" }).ToList(), new List<ParametroInst>());
            CopiarPrincipal("milelio_suc21_", BaseSucursal);
            return true;
        }

        // Runs the body signed in on a branch database, and gives the process its main connection back after.
        internal static void EnSucursal(string conexion, Action<BranchFacade> body)
        {
            var antes = CommonFacade.ConnectionString;
            try { body(new BranchFacade(Db.Admin.NombreUsuario, Db.Clave, new EntityID<Sucursal>(Db.Sucursal.ID), new EntityID<POS>(Db.Pos.ID), connectionString: conexion)); }
            finally { CommonFacade.ConnectionString = antes; }
        }

        static void EnSucursal(Action<BranchFacade> body)
        {
            Assert.True(sucursal.Value);
            EnSucursal(ConexionSucursal, body);
        }

        [Fact]
        public void RequestedSyncCheckCountsBranchAndMainRowsAndStoresTheOutcome()
        {
            Assert.True(sucursal.Value);
            Assert.Equal("Validación Solicitada", Db.Server.GetCurrentSincroControlStatus()[Db.Sucursal.Nombre]);
            EnSucursal(b =>
            {
                Assert.Equal("REQUEST", b.CheckSincroControlStatus(Db.Sucursal.ID));
                var r = b.SincroControl();
                Assert.Equal(new[] { "Movimiento_Stock", "Movimiento_Caja", "SKU_Empresa", "Factura", "Factura_Medio_Pago", "Espacio" }, r.Keys.ToArray());
                Assert.All(r.Where(x => x.Key != "Espacio"), x => Assert.Equal(x.Value.Item1, x.Value.Item2));
                Assert.True(decimal.Parse(r["Espacio"].Item1) > 0);
                b.SincroControlSetNextStatus(r);
                Assert.StartsWith("OK-", b.CheckSincroControlStatus(Db.Sucursal.ID));
                // The branch's properties reach the server by replication: read here where they were written.
                var s = new ServerFacade(Db.Admin.NombreUsuario, Db.Clave, Db.Empresa, Db.Sucursal, false, ConexionSucursal);
                Assert.StartsWith("OK-", s.GetCurrentSincroControlStatus()[Db.Sucursal.Nombre]);
                Assert.Equal(r["Espacio"].Item1, s.GetCurrentSpaceData()[Db.Sucursal.Nombre]);
            });
        }

        [Fact]
        public void SyncAlertSettingsAreStoredPerSubscription()
        {
            var suscriptor = Db.Code("SUC");
            using (var c = new SqlConnection(Principal))
            {
                // The subscription row that merge replication keeps for a branch.
                var cmd = new SqlCommand("insert into sysmergesubscriptions (subscriber_server, db_name, description, subscriber_type, last_sync_date, last_sync_summary) values (@s, 'milelio', 'Sucursal', 2, @f, 'ok')", c);
                cmd.Parameters.AddWithValue("@s", suscriptor);
                cmd.Parameters.AddWithValue("@f", DateTime.Now.AddMinutes(-90));
                c.Open();
                cmd.ExecuteNonQuery();
            }
            var f = Db.Server;
            var t = f.GetAlertasSincronizacion();
            var fila = t.Rows.Cast<DataRow>().Single(x => (string)x["subscriber_server"] == suscriptor);
            Assert.InRange(Convert.ToInt32(fila["Minutos_Sin_Sync"]), 90, 91);
            Assert.True(fila.IsNull("Tiempo_Sin_Sincronizar_Envio_Alerta"));
            fila["Horario_Completo_Apertura"] = "09:00";
            fila["Horario_Completo_Cierre"] = "21:00";
            // Every hour is given: an empty one is saved as no hour (null).
            fila["Horario_Parcial_Apertura"] = "09:00";
            fila["Horario_Parcial_Cierre"] = "13:00";
            fila["Tipo_Horario_Lunes"] = true;
            fila["Tiempo_Sin_Sincronizar_Envio_Alerta"] = 120m;
            f.SaveConfiguracionAlertasSincronizacion(t);

            fila = f.GetAlertasSincronizacion().Rows.Cast<DataRow>().Single(x => (string)x["subscriber_server"] == suscriptor);
            Assert.Equal(120m, Convert.ToDecimal(fila["Tiempo_Sin_Sincronizar_Envio_Alerta"]));
            Assert.Equal(new TimeSpan(21, 0, 0), ((DateTime)fila["Horario_Completo_Cierre"]).TimeOfDay);
            Assert.Equal(true, fila["Tipo_Horario_Lunes"]);
        }

        [Fact]
        public void BranchStartUpRunsThePostSnapshotScriptOnceAndTheDailyUpkeep()
        {
            var script = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PostSnapshotScript.sql");
            System.IO.File.WriteAllText(script, "update CONFIG_DB set VALOR = 'A' where CLAVE = 'ES_SUCURSAL'\nGO\nupdate CONFIG_DB set VALOR = 'S' where CLAVE = 'ES_SUCURSAL'\ngo\n");
            EnSucursal(b =>
            {
                using (var ctx = CommonFacade.CreateEmptyContext(ConexionSucursal))
                {
                    b.FinishConfigDBIfNeeded();
                    Assert.Equal("S", ctx.GetConfigurationDBValue("POSTSNAPSHOT_EJECUTADO"));
                    System.IO.File.Delete(script);
                    b.FinishConfigDBIfNeeded();

                    ctx.SetConfigurationDBValue("CATEGORIAS_TABLES_LAST_EXEC", "01/01/20");
                    ctx.SetConfigurationDBValue("INDEXES_LAST_REBUILD", "01/01/20");
                    b.DoDBMaintenanceIfNeeded();
                    var hoy = string.Format("{0:dd/MM/yy}", DateTime.Today);
                    Assert.Equal(hoy, ctx.GetConfigurationDBValue("CATEGORIAS_TABLES_LAST_EXEC"));
                    Assert.Equal(hoy, ctx.GetConfigurationDBValue("INDEXES_LAST_REBUILD"));
                }
            });
        }
    }
}
