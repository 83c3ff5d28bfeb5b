using MileLio.Commons.Utils;
using MileLio.Commons.WSLicenceManager;
using System;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Consulta la licencia de este PC al servicio de licencias (endpoint
    /// "WSLicenceManager.WSLicenseManagerServiceSoap" de la configuración). Sin respuesta positiva
    /// del servicio la licencia no es válida.
    /// </summary>
    public static class LicenceManager
    {
        public static bool IsValidLicence(string codigoEmpresa, string codigoSucursal, string nombreAplicacion)
        {
            WSLicenseManagerServiceSoapClient client = null;
            try
            {
                client = new WSLicenseManagerServiceSoapClient();
                bool valid = client.CheckLicence(codigoEmpresa, codigoSucursal, Environment.MachineName, Environment.MachineName, Environment.UserName, nombreAplicacion);
                client.Close();
                return valid;
            }
            catch (Exception ex)
            {
                client?.Abort();
                LogHelper.LogUnhandledException(ex, "No se pudo verificar la licencia");
                return false;
            }
        }
    }
}
