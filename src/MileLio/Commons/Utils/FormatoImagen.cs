namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Formato de una imagen (Imagen.tFormato). El código no nombra ningún valor.
    /// </summary>
    public enum FormatoImagen
    {
    }
}
