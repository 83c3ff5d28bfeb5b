using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Datos de la aplicación en ejecución: carpeta de logs y si corre en un PC de desarrollo o pruebas.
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
    }
}
