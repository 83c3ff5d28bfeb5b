namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Base de datos contra la que se consulta: la local o la del servidor principal. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoConexion
    {
        Local = 0,
        Servidor = 1
    }
}
