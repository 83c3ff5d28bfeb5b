namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de vista de una consulta SQL (ConsultaSQLView.tTipoVista). El código no nombra ningún valor.
    /// </summary>
    public enum TipoViewConsultaSQL
    {
    }
}
