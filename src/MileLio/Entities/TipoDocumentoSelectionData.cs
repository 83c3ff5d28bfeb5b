/*
 * Selection row for a document type, holding flags for stock, cash, tax, accounting entries and
 * cancellation, plus menu image data. Manual and Fiscal are both derived from Modo, so they are
 * never true together and can only change through Modo.
 */
using MileLio.Commons.Utils;

namespace MileLio.Entities
{
    public class TipoDocumentoSelectionData : EntitySelectionData<TipoDocumento>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
        public bool InternoSistema { get; set; }
        public bool AdmiteCancelacion { get; set; }
        public bool CalculaImpuestos { get; set; }
        public bool EsContado { get; set; }
        public bool EsDevolucion { get; set; }
        public bool GeneraAsiento { get; set; }
        public bool Manual { get { return Modo == ModoTipoDocumento.Manual; } }
        public bool Fiscal { get { return Modo == ModoTipoDocumento.Fiscal; } }
        public bool MueveStock { get; set; }
        public bool MueveCaja { get; set; }
        public bool PreImpresoCorrelativo { get; set; }
        public bool RequiereFactura { get; set; }
        public TipoDoc Tipo { get; set; }
        public ModoTipoDocumento Modo { get; set; }
        public byte[] Thumbnail { get; set; }
        public long? IDImagenMenu { get; set; }
    }
}
