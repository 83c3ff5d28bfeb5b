namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Datos para llegar a la impresora de un documento (sacados del mapeo de impresoras).
    /// </summary>
    public class ParametrosAccesoImpresora
    {
        public string PinrterIP { get; set; }
        public string PrinterModelo { get; set; }
        public string PrinterNroSerie { get; set; }
        public string PrinterPuerto { get; set; }
        public string PrinterName { get; set; }
    }
}
