namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Entidad a la que se refiere una notificación.
    /// </summary>
    public enum EntidadNotificacion
    {
        Remito = 0,
        Pedido = 1,
        ArqueoCaja = 2,
        Mensaje = 3
    }
}
