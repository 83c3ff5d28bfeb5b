namespace Hasar
{
    /// <summary>
    /// Printer error reported by a fiscal printer status request.
    /// </summary>
    public enum FiscalError
    {
        SIN_ERROR = 0,
        ERROR_IMPRESORA,
        IMPRESORA_OFFLINE,
        SIN_PAPEL_DIARIO,
        SIN_PAPEL_TICKETS,
        BUFFER_IMPR_LLENO,
        TAPA_ABIERTA,
        ERROR_CAJON
    }
}
