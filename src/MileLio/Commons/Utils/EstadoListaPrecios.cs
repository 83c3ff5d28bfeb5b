namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de una lista de precios (ListaPrecio.tEstado). Solo se nombra Abierta.
    /// </summary>
    public enum EstadoListaPrecios
    {
        Abierta = 0
    }
}
