namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Entrega de una orden web. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum OrdenWebTipoPickup
    {
        PICKUP = 0,
        DELIVERY = 1
    }
}
