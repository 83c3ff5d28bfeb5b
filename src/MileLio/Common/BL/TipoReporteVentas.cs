namespace MileLio.Common.BL
{
    /// <summary>
    /// Units shown by the sales-per-article report (CommonFacade.GetVentasPorArticulo).
    /// </summary>
    public enum TipoReporteVentas
    {
        /// <summary>Units relative to the sales history.</summary>
        UNIDADES_RELATIVAS,
        /// <summary>Units per SKU and branch.</summary>
        UNIDADES_SKU_SUCURSAL
    }
}
