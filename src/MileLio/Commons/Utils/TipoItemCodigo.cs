namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Dato del producto que ocupa un tramo del código de barras (ConfiguracionCodBarrasItem.tTipoItemCodigo).
    /// </summary>
    public enum TipoItemCodigo
    {
        CodigoProducto = 0,
        Categoria = 1,
        Talle = 2,
        Calidad = 3,
        Temporada = 4
    }
}
