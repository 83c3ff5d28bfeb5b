namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de un parámetro de consulta SQL (ConsultaSQLParam.tTipo).
    /// </summary>
    public enum TipoParametroConsultaSQL
    {
        TEXTO = 0,
        NUMERO_ENTERO = 1,
        NUMERO_GRANDE = 2,
        NUMERO_DECIMAL = 3,
        FECHA = 4,
        FECHA_HORA = 5,
        FECHA_CON_FORMATO = 6,
        SI_NO = 7,
        SELECCION_TEXTO_NO_CONFIGURABLE = 8,
        SELECCION_ENTIDAD = 9
    }
}
