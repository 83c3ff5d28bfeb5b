using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using MileLio.Common.BL;

namespace MileLio.Example
{
    /// <summary>
    /// What a MileLio client does first: take the connection string from the settings and check
    /// the licence. A licence that is not valid stops the program with exit code 1.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            // PropertiesManager.GetConnectionString with the connection file ignored
            // (IgnoreMilelioConnectionConfigTxt) gives the ConnectionString user setting. Mono drops
            // the values of user settings inherited from the exe's App.config (their ValueXml is
            // null), so the same string is read from connectionStrings.
            CommonFacade.ConnectionString = ConfigurationManager.ConnectionStrings["MileLioEntities"].ConnectionString;
            var baseDatos = new SqlConnectionStringBuilder(new EntityConnectionStringBuilder(CommonFacade.ConnectionString).ProviderConnectionString);
            Console.WriteLine("Base de datos: " + baseDatos.InitialCatalog + " en " + baseDatos.DataSource);

            bool licenciaValida = CommonFacade.IsLicenceValid("MileLio");
            Console.WriteLine(licenciaValida ? "Licencia válida." : "Licencia no válida.");
            return licenciaValida ? 0 : 1;
        }
    }
}
