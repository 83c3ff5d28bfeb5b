namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Categoría de una imagen, guardada por nombre en Imagen.Dato4. El código no nombra ningún valor.
    /// </summary>
    public enum CategoriaImagen
    {
    }
}
