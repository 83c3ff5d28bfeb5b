namespace MileLio.Common.BL
{
    /// <summary>
    /// Whether invoice and product queries load images.
    /// </summary>
    public enum TipoIncluirImagen
    {
        No,
        /// <summary>The thumbnail bytes are loaded.</summary>
        ThumbnailByte
    }
}
