namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de objetivo de una sucursal (ObjetivoSucursal.tTipo). El código no nombra ningún valor.
    /// </summary>
    public enum TipoObjetivo
    {
    }
}
