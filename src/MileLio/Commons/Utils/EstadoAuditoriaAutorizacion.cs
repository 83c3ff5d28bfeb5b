namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Estado de auditoría de una autorización (Autorizacion.EstadoAuditoria). El código no nombra ningún valor.
    /// </summary>
    public enum EstadoAuditoriaAutorizacion
    {
    }
}
