/*
 * Classifies a BusinessException. ERROR is the default of its message constructors, and
 * TimeOutException uses ERROR_TECNICO.
 */
namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// Tipo de una <see cref="BusinessException"/>.
    /// </summary>
    public enum ExceptionType
    {
        ERROR,
        ERROR_TECNICO,
        WARNING,
        INFORMATION,
        VALIDATION,
        CONFIGURACION,
        ARGUMENTS_ERROR,
        SERVIDOR_COMUNICACION,
        SERVIDOR_LOGICA,
        DbmsNotConfigured,
        /// <summary>
        /// These four values name why an invoice could not be issued.
        /// </summary>
        IMPOSIBLE_FACTURAR_POR_DIFERENCTA_ENTRE_SALDOS,
        IMPOSIBLE_FACTURAR_POR_ERROR_DE_COMUNICACION_CONLA_AFIP,
        IMPOSIBLE_FACTURAR_POR_ERROR_DE_COMUNICACION_CON_SERVIDOR,
        IMPOSIBLE_FACTURAR_POR_SALDO_INEXISTENTE
    }
}
