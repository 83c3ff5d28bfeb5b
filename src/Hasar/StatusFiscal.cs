namespace Hasar
{
    /// <summary>
    /// Fiscal controller state reported by a fiscal printer status request.
    /// </summary>
    public enum StatusFiscal
    {
        SIN_ERROR = 0,
        ERROR_MEMORIA_FISCAL,
        ERROR_MEMORIA_TRABAJO,
        COMANDO_DESCONOCIDO,
        DATOS_INVALIDOS,
        COMANDO_NO_VALIDO,
        DESBORDE_DEL_TOTAL,
        MEMORIA_FISCAL_LLENA,
        MEMORIA_FISCAL_POR_LLENARSE,
        ERROR_FECHA,
        DOCUMENTO_ABIERTO,
        DOCUMENTO_FISCAL_ABIERTO
    }
}
