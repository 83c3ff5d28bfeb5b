namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de valor de un parámetro del sistema (Parametro.TipoParametro).
    /// </summary>
    public enum TipoParametro
    {
        Texto = 0,
        Entero = 1,
        Decimal = 2,
        Fecha = 3,
        Booleano = 4,
        /// <summary>Lista de valores: el valor es uno de Parametro.ValoresPosibles.</summary>
        LOV = 5,
        IDEntidad = 6
    }
}
