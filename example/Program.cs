using System;
using System.Configuration;
using MileLio.Common.BL;
using MileLio.Commons.Utils;

namespace MileLio.Example
{
    /// <summary>
    /// What a MileLio client does first: take the connection string from the settings and check
    /// the licence. A refused licence stops the program with exit code 1.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            // PropertiesManager.GetConnectionString with the connection file ignored gives the
            // ConnectionString user setting. Mono drops the values of user settings inherited from
            // the exe's App.config (their ValueXml is null), so the same string is read from
            // connectionStrings.
            if (!PropertiesManager.IgnoreMileLioConnectionConfigFile && PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME() != null)
                Console.WriteLine("Se ignora " + PropertiesManager.GetMILELIO_CONNECTION_CONFIG_TXT_FILE_NAME() + ": el ejemplo usa App.config.");
            CommonFacade.ConnectionString = ConfigurationManager.ConnectionStrings["MileLioEntities"].ConnectionString;
            Console.WriteLine("Conexión: " + CommonFacade.ConnectionString);

            bool licenciaValida = CommonFacade.IsLicenceValid("MileLio");
            Console.WriteLine(licenciaValida ? "Licencia válida." : "Licencia no válida: el servidor de licencias la rechazó.");
            return licenciaValida ? 0 : 1;
        }
    }
}
