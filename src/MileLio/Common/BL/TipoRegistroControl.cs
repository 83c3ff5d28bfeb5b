namespace MileLio.Common.BL
{
    /// <summary>
    /// Kinds of row of the forms control view (VWControlFormularios.TipoRegistro).
    /// </summary>
    public static class TipoRegistroControl
    {
        public const string Formulario = "FORMULARIO";
        public const string AnulacionFormularios = "ANULACION_FORMULARIOS";
        public const string Generado = "GENERADO";
        public const string Anulado = "ANULADO";
        public const string AnuladoDesdeGenerado = "ANULADO_DESDE_GENERADO";
    }
}
