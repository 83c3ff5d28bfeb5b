namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Marca las extensiones (plug-ins) que la aplicación carga desde la carpeta de extensiones.
    /// </summary>
    public interface IExtension
    {
    }
}
