namespace MileLio.Common.BL
{
    /// <summary>
    /// How the accounting entries of a cash closing are grouped (AsientosMgr).
    /// </summary>
    public enum TipoAsientoGenerar
    {
        /// <summary>One entry per closing.</summary>
        CIERRE_CAJA,
        /// <summary>One entry for the closings of the period, summarized.</summary>
        CIERRE_CAJA_GLOBALIZADO,
        /// <summary>One entry per month.</summary>
        CIERRE_CAJA_MENSUAL,
        /// <summary>A single entry: cash movements add only their counter line.</summary>
        AsientoUnico,
        /// <summary>One entry per movement date.</summary>
        UnoPorMovimiento
    }
}
