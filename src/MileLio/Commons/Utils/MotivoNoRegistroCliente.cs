namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Motivo por el que no se registró al cliente. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum MotivoNoRegistroCliente
    {
        CLIENTE_EXTRANJERO = 0,
        NO_DESEA_SER_REGISTRADO = 1,
        NO_HAY_TIEMPO_PARA_REGISTRO = 2,
        OTRO = 3,
        TOCA_ESCAPE = 4
    }
}
