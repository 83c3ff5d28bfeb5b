namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Aplicación en ejecución: Manager (servidor), Sales (sucursal) o la app de ventas Android.
    /// </summary>
    public enum ApplicationID
    {
        Manager = 0,
        Sales = 1,
        APP_SALES_ANDROID = 2
    }
}
