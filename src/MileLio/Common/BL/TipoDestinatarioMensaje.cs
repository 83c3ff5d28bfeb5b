namespace MileLio.Common.BL
{
    /// <summary>
    /// Who a notification message is for: a branch, a user or an area
    /// (CommonFacade.CreateNotificacionMensaje takes the id of each).
    /// </summary>
    public enum TipoDestinatarioMensaje
    {
        Sucursal,
        Usuario,
        Area
    }
}
