namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Modo de un tipo de documento (TipoDocumento.tModo).
    /// </summary>
    public enum ModoTipoDocumento
    {
        Normal = 0,
        Fiscal = 1,
        Manual = 2,
        /// <summary>Se imprime en el cliente.</summary>
        Cliente = 3,
        /// <summary>Comprobante fiscal electrónico (códigos CFE 101/102, 111/112; e-Remito 181).</summary>
        CFE = 4,
        /// <summary>CFE de contingencia (códigos 201/202, 211/212).</summary>
        ManualContingencia = 5,
        ManualOffLine = 6,
        ManualSinContingencia = 7,
        /// <summary>CFE de exportación (códigos 121/122; e-Remito de exportación 124).</summary>
        ModoExportacionElectronica = 8,
        /// <summary>CFE de exportación de contingencia (códigos 221/222).</summary>
        ModoExportacion = 9
    }
}
