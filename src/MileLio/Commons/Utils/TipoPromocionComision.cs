namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de un grupo de promociones (PromocionesGrupo.tTipoPromocionComision): de ventas o de comisiones.
    /// </summary>
    public enum TipoPromocionComision
    {
        Ventas = 0,
        ComisionAlVendedor = 1,
        ByRuleAndEmployee = 2
    }
}
