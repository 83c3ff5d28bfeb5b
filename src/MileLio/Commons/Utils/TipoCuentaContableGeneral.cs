namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Cuenta contable general de la empresa. El valor es la posición de su etiqueta en el LabelConverter.
    /// </summary>
    public enum TipoCuentaContableGeneral
    {
        DIF_CAMBIO_GANADA = 0,
        DIF_CAMBIO_PERDIDA = 1,
        DEUDORES_VARIOS_MAYORISTA = 2,
        DEUDORES_VARIOS_RETAIL = 3,
        DEUDORES_VARIOS_EMPLEADOS = 4,
        REDONDEOS = 5,
        RECARGOS = 6,
        ACREEDORES_VARIOS = 7
    }
}
