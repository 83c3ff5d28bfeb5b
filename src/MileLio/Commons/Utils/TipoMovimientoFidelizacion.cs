namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de movimiento de puntos de fidelización (MovimientoFidelizacion.tTipoMovimiento):
    /// 0 generación, 1 canje.
    /// </summary>
    public enum TipoMovimientoFidelizacion
    {
        GENERACION = 0,
        USO = 1
    }
}
