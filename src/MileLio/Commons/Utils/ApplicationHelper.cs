using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Datos de la aplicación en ejecución (cuál es, versión, carpeta de logs, si corre en un PC de
    /// desarrollo o pruebas) y los valores que guarda en la base: configuración, propiedades de
    /// sucursal y log de auditoría.
    /// </summary>
    public static class ApplicationHelper
    {
        /// <summary>Un PC de desarrollo es uno con el depurador conectado.</summary>
        public static bool EsPCDesarrollo()
        {
            return Debugger.IsAttached;
        }

        /// <summary>Desarrollo, o un PC marcado de pruebas con el appSetting "EsPCTesting" = true.</summary>
        public static bool EsPCDesarrolloOTesting()
        {
            return EsPCDesarrollo() || string.Equals(ConfigurationManager.AppSettings["EsPCTesting"], "true", StringComparison.OrdinalIgnoreCase);
        }

        public static string GetLogsFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MileLio", "Logs");
        }

        /// <summary>La aplicación que corre, según el appSetting "ApplicationID" (Manager si no está).</summary>
        public static ApplicationID GetCurrentApplication()
        {
            ApplicationID app;
            return Enum.TryParse(ConfigurationManager.AppSettings["ApplicationID"], true, out app) ? app : ApplicationID.Manager;
        }

        /// <summary>Versión de la aplicación que corre (la publicada por ClickOnce es la del ejecutable).</summary>
        public static string GetApplicationClickOnceVersion()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
        }

        /// <summary>Valor de una clave de la tabla CONFIG_DB; null si no está.</summary>
        public static string GetConfigDB(string key, DbConnection connection)
        {
            return Scalar(connection, "SELECT VALOR FROM CONFIG_DB WHERE CLAVE = @clave", "@clave", key) as string;
        }

        public static void SetConfigDB(string key, string value, DbConnection connection)
        {
            Execute(connection, "IF EXISTS (SELECT * FROM CONFIG_DB WHERE CLAVE = @clave) UPDATE CONFIG_DB SET VALOR = @valor WHERE CLAVE = @clave "
                + "ELSE INSERT INTO CONFIG_DB (CLAVE, VALOR) VALUES (@clave, @valor)", "@clave", key, "@valor", value);
        }

        /// <summary>
        /// Valor de una propiedad de sucursal (tabla Propiedades_Sucursal) para la sucursal y el POS
        /// dados. Recursivo: si no está para el POS se busca la de la sucursal y luego la general.
        /// </summary>
        public static string GetPropiedadSucursal(string key, long? idSucursal, long? idPos, bool recursivo, DbConnection connection)
        {
            object valor = PropiedadSucursal(key, idSucursal, idPos, connection);
            if (valor == null && recursivo && idPos.HasValue)
                valor = PropiedadSucursal(key, idSucursal, null, connection);
            if (valor == null && recursivo && idSucursal.HasValue)
                valor = PropiedadSucursal(key, null, null, connection);
            return valor as string;
        }

        public static void SavePropiedadSucursal(string key, string value, long? idSucursal, long? idPos, DbConnection connection)
        {
            const string donde = "CLAVE = @clave AND ISNULL(ID_SUCURSAL, -1) = ISNULL(@id_sucursal, -1) AND ISNULL(ID_POS, -1) = ISNULL(@id_pos, -1)";
            Execute(connection, "IF EXISTS (SELECT * FROM Propiedades_Sucursal WHERE " + donde + ") UPDATE Propiedades_Sucursal SET VALOR = @valor WHERE " + donde
                + " ELSE INSERT INTO Propiedades_Sucursal (ID_SUCURSAL, ID_POS, CLAVE, VALOR, EDITABLE_USUARIO) VALUES (@id_sucursal, @id_pos, @clave, @valor, 0)",
                "@clave", key, "@valor", value, "@id_sucursal", idSucursal, "@id_pos", idPos);
        }

        /// <summary>Agrega una fila al log de auditoría (tabla AUDIT_LOG) con el usuario de Windows y la fecha.</summary>
        public static void AuditLog(string tipo, long? idEmpresa, long? idSucursal, long? idPos, string observaciones, DbConnection connection,
            string dato4 = null, string dato1 = null, string dato2 = null, string winUsr = null)
        {
            Execute(connection, "INSERT INTO AUDIT_LOG (TIPO, ID_EMPRESA, ID_SUCURSAL, ID_POS, OBSERVACIONES, DATO1, DATO2, DATO4, WIN_USR, FECHA) "
                + "VALUES (@tipo, @id_empresa, @id_sucursal, @id_pos, @observaciones, @dato1, @dato2, @dato4, @win_usr, GETDATE())",
                "@tipo", tipo, "@id_empresa", idEmpresa, "@id_sucursal", idSucursal, "@id_pos", idPos, "@observaciones", observaciones,
                "@dato1", dato1, "@dato2", dato2, "@dato4", dato4, "@win_usr", winUsr ?? Environment.UserDomainName + "\\" + Environment.UserName);
        }

        private static object PropiedadSucursal(string key, long? idSucursal, long? idPos, DbConnection connection)
        {
            return Scalar(connection, "SELECT VALOR FROM Propiedades_Sucursal WHERE CLAVE = @clave AND ISNULL(ID_SUCURSAL, -1) = ISNULL(@id_sucursal, -1) AND ISNULL(ID_POS, -1) = ISNULL(@id_pos, -1)",
                "@clave", key, "@id_sucursal", idSucursal, "@id_pos", idPos);
        }

        private static object Scalar(DbConnection connection, string sql, params object[] parametros)
        {
            using (DbCommand cmd = Command(connection, sql, parametros))
            {
                object valor = cmd.ExecuteScalar();
                return valor == DBNull.Value ? null : valor;
            }
        }

        private static void Execute(DbConnection connection, string sql, params object[] parametros)
        {
            using (DbCommand cmd = Command(connection, sql, parametros))
                cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Comando sobre la conexión de la base (la de un contexto EF es su StoreConnection, en su
        /// transacción si hay una), abierta si hace falta.
        /// </summary>
        private static DbCommand Command(DbConnection connection, string sql, object[] parametros)
        {
            EntityConnection entityConnection = connection as EntityConnection;
            DbConnection store = entityConnection != null ? entityConnection.StoreConnection : connection;
            if (store.State != ConnectionState.Open)
                store.Open();
            DbCommand cmd = store.CreateCommand();
            if (entityConnection != null && entityConnection.CurrentTransaction != null)
                cmd.Transaction = entityConnection.CurrentTransaction.StoreTransaction;
            cmd.CommandText = sql;
            for (int i = 0; i < parametros.Length; i += 2)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = (string)parametros[i];
                p.Value = parametros[i + 1] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }
    }
}
