namespace MileLio.Commons.Utils
{
    /// <summary>
    /// State of a signed electronic document (CFE), as both signers report it and CFE_DATA keeps it.
    /// </summary>
    public enum EstadoCFE
    {
        /// <summary>Not signed yet.</summary>
        PENDIENTE_FIRMA = 0,
        /// <summary>Signed, waiting for the tax office's answer.</summary>
        ESPERANDO_RESULTADO = 1,
        ACEPTADO = 2,
        /// <summary>Accepted with observations.</summary>
        OBSERVADO = 3,
        RECHAZADO = 4,
        /// <summary>Signed in contingency, still to be sent.</summary>
        CONTINGENCIA = 5,
        /// <summary>Marked not to be signed.</summary>
        PARA_NO_FIRMAR = 6
    }
}
