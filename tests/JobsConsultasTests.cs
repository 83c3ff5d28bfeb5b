/*
 * Runs saved SQL queries, user custom tables and interface log entries through Db.Branch and
 * Db.Server. Consulta saves a query, optionally limited to given roles. The first test instead
 * builds a query with a declared parameter, runs it through ExecuteConsulta and stores layout
 * views for it. Role access is checked by signing in two fresh users, and only one of them is
 * granted the role. Custom tables are created with plain ADO.NET and listed in
 * TABLAS_CUSTOM_USUARIO, then read and updated through the server facade, which refuses tables
 * that are not listed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Commons.Exceptions;
using MileLio.Commons.Utils;
using MileLio.Entities;
using Xunit;

namespace MileLio.Tests
{
    // Job 42: ad-hoc SQL queries, custom tables and interface logs, through the facades.
    public class JobsConsultasTests
    {
        /// <summary>
        /// Roles go into RolesAutorizados before the save so they are stored with the query; with
        /// no roles given, the query is open to the caller.
        /// </summary>
        static ConsultaSQL Consulta(string query, params Rol[] roles)
        {
            var c = new ConsultaSQL { Nombre = Db.Code("Consulta "), Grupo = "Ventas", SubGrupo = "Clientes", Descripcion = "Prueba", Query = query };
            foreach (var r in roles)
                c.RolesAutorizados.Add(r);
            Db.Server.SaveConsultaSQL(c);
            return c;
        }

        [Fact]
        public void SavedQueryRunsWithItsParameterAndTheSessionValuesAndKeepsAView()
        {
            var b = Db.Branch;
            // {IDSucursal} takes the declared parameter's value, while [IDEmpresa] and [IDUsuario]
            // are filled from the caller's session, as the row checks below confirm; the "--"
            // comment ends at the CRLF, so the FROM line still runs.
            var consulta = new ConsultaSQL
            {
                Nombre = Db.Code("Sucursal "), Grupo = "Org", Descripcion = "Sucursal por id",
                Query = "SELECT Nombre, ID_Empresa, [IDUsuario] AS Usuario -- la sucursal pedida\r\nFROM Sucursal WHERE ID_Sucursal = {IDSucursal} AND ID_Empresa = [IDEmpresa]",
            };
            consulta.Parametros.Add(new ConsultaSQLParam { Nombre = "IDSucursal", Tipo = TipoParametroConsultaSQL.NUMERO_GRANDE, Orden = 1 });
            Db.Server.SaveConsultaSQL(consulta);

            var todas = b.GetAllConsultasSQLHabilitadasUsuario();
            var listada = todas.Single(x => x.ID == consulta.ID);
            Assert.Equal("Org", listada.Grupo);
            // The parameter value is passed as text and matched to its definition through
            // Parameter.
            var filas = b.ExecuteConsulta(consulta, new List<ConsultaSQLParamInstance>
            {
                new ConsultaSQLParamInstance { Parameter = consulta.Parametros.Single(), Value = Db.Sucursal.ID.ToString() },
            }).Rows.Cast<DataRow>();
            var fila = filas.Single();
            Assert.Equal(Db.Sucursal.Nombre, fila["Nombre"]);
            Assert.Equal(Db.Empresa.ID, Convert.ToInt64(fila["ID_Empresa"]));
            Assert.Equal(Db.Admin.ID, Convert.ToInt64(fila["Usuario"]));

            // With no view given (null) a new one is saved and gets an ID; passing that view back
            // updates it in place, so the query ends with one view named "Tabla 2".
            var vista = b.SaveConsultaSQLView(consulta, null, "<layout/>", "Tabla", default(TipoViewConsultaSQL));
            Assert.True(vista.ID > 0);
            b.SaveConsultaSQLView(consulta, vista, "<layout v=\"2\"/>", "Tabla 2", default(TipoViewConsultaSQL));
            var views = b.GetAllConsultasSQLHabilitadasUsuario().Single(x => x.ID == consulta.ID).Views.ToList();
            Assert.Equal("Tabla 2", views.Single().Nombre);
        }

        [Fact]
        public void QueryOfARoleIsListedOnlyToItsHolders()
        {
            var rol = new Rol { Nombre = Db.Code("Reportes "), Descripcion = "Reportes" };
            Db.Server.SaveRol(rol);
            var consulta = Consulta("SELECT 1 AS Uno", rol);
            // Both users hold RolAdmin at the branch and only conRol is granted the query's role,
            // so the listing turns on that role alone.
            var conRol = Db.SignInBranch(Db.NewUsuario(Db.RolAdmin, Db.Sucursal).NombreUsuario);
            Db.Permiso(conRol.CallerUser, rol, Db.Sucursal);
            var sinRol = Db.SignInBranch(Db.NewUsuario(Db.RolAdmin, Db.Sucursal).NombreUsuario);

            Assert.Contains(conRol.GetAllConsultasSQLHabilitadasUsuario(), x => x.ID == consulta.ID);
            Assert.DoesNotContain(sinRol.GetAllConsultasSQLHabilitadasUsuario(), x => x.ID == consulta.ID);
        }

        [Fact]
        public void FailingQueryReportsTheSqlItRan()
        {
            var consulta = Consulta("SELECT * FROM Tabla_Que_No_Existe");
            // The exception type is left open; ToString includes inner exceptions, so the table
            // name may appear anywhere in the chain.
            var ex = Assert.ThrowsAny<Exception>(() => Db.Branch.ExecuteConsulta(consulta, null));
            Assert.Contains("Tabla_Que_No_Existe", ex.ToString());
        }

        [Fact]
        public void CustomTableOfTheUserIsListedReadAndUpdatedAndOthersAreRefused()
        {
            var s = Db.Server;
            // The table name is a fresh Db.Code value and is concatenated into the SQL text below.
            var tabla = Db.Code("custom_");
            // The deployment creates its custom tables and lists them in TABLAS_CUSTOM_USUARIO.
            using (var cn = new SqlConnection(Db.Sql))
            {
                cn.Open();
                new SqlCommand("CREATE TABLE " + tabla + " (Codigo varchar(20) PRIMARY KEY, Valor int)", cn).ExecuteNonQuery();
                new SqlCommand("INSERT INTO " + tabla + " (Codigo, Valor) VALUES ('A', 1)", cn).ExecuteNonQuery();
                var alta = new SqlCommand("INSERT INTO TABLAS_CUSTOM_USUARIO (NOMBRE_TABLA) VALUES (@t)", cn);
                alta.Parameters.AddWithValue("@t", tabla);
                alta.ExecuteNonQuery();
            }

            Assert.Contains(s.GetTablasCustomUsuario().Rows.Cast<DataRow>(), x => (string)x["NOMBRE_TABLA"] == tabla);
            var datos = s.GetDataTableCustom(tabla);
            Assert.Equal("A", datos.Rows.Cast<DataRow>().Single()["Codigo"]);
            // Usuario is not listed as a custom table, so reading it is refused.
            Assert.ThrowsAny<Exception>(() => s.GetDataTableCustom("Usuario"));

            // The user's edits go back to the table: A changed, B added, then A deleted.
            datos.Rows[0]["Valor"] = 5;
            datos.Rows.Add("B", 2);
            s.UpdateTableCustom(datos, tabla);
            // Rows are read back as code plus value and sorted, giving "A5" and "B2".
            Assert.Equal(new[] { "A5", "B2" }, s.GetDataTableCustom(tabla).Rows.Cast<DataRow>().Select(x => x["Codigo"] + "" + x["Valor"]).OrderBy(x => x));
            // Delete only marks the row in the DataTable, so the next update sends the removal of
            // A.
            datos.Rows[0].Delete();
            s.UpdateTableCustom(datos, tabla);
            Assert.Equal("B", s.GetDataTableCustom(tabla).Rows.Cast<DataRow>().Single()["Codigo"]);
            // Updating a table that is not listed is refused as well.
            Assert.ThrowsAny<Exception>(() => s.UpdateTableCustom(datos, "Usuario"));
        }

        [Fact]
        public void InterfaceLogIsWrittenAndReadBackByInterfaceAndDate()
        {
            var interfaz = Db.Code("SHOP");
            Db.Branch.WriteInterfaceLog(interfaz, "OK", "Factura", "F-1", "Enviada", "<xml/>", false);
            Db.Branch.WriteInterfaceLog(Db.Code("OTRA"), "OK", "Factura", "F-2", "Enviada", null, false);

            // The entry written under the other interface code is filtered out, so Single finds
            // just this one; a today-to-today range includes entries written during the day.
            var fila = Db.Server.GetLogsInterfaz(DateTime.Today, DateTime.Today, interfaz).Rows.Cast<DataRow>().Single();
            Assert.Equal("F-1", fila["Referencia"]);
            Assert.Equal("<xml/>", fila["Dato1"]);
            // A range ending yesterday returns nothing for this interface.
            Assert.Empty(Db.Server.GetLogsInterfaz(DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-1), interfaz).Rows);
            // A null interface lists entries for all interfaces.
            Assert.Contains(Db.Server.GetLogsInterfaz(DateTime.Today, DateTime.Today, null).Rows.Cast<DataRow>(), x => (string)x["INTERFAZ"] == interfaz);
        }
    }
}
