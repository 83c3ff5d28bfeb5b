namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de auditoría de un arqueo de caja (ArqueoCaja.tEstadoAuditoria).
    /// </summary>
    public enum EstadoAuditoria
    {
        NoAuditado = 0,
        Pendiente = 1,
        Observada = 2,
        Aprobada = 3,
        Rechazada = 4,
        Baja = 5
    }
}
