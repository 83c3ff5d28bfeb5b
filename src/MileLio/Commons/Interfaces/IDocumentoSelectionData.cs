/*
 * Lets printers and electronic invoice signers read a document's selection data. The only members
 * they can set are the internal series and number, the print date, and the Via1 pre-printed series
 * and number. Everything else is read-only.
 */
using System;
using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// A document's selection data as printers and electronic invoice signers read it;
    /// DocumentoSelectionData implements it.
    /// </summary>
    public interface IDocumentoSelectionData
    {
        long ID { get; }
        string SerieInterna { get; set; }
        long NumeroInterno { get; set; }
        DateTime FechaDocumento { get; }
        /// <summary>
        /// Nullable, unlike FechaDocumento, so a document can have no print date.
        /// </summary>
        DateTime? FechaImpresion { get; set; }
        string TipoDocumentoNombre { get; }
        ModoTipoDocumento TipoDocumentoModo { get; }
        bool TipoDocumentoEsDevolucion { get; }
        bool TipoDocumentoEsManual { get; }
        string EmpresaNombre { get; }
        string SucursalNombre { get; }
        string SucursalDireccion { get; }
        string NroRegImpositivoSucursal { get; }
        string SeriePreImpresaFormVia1 { get; set; }
        long? NumeroPreImpresoFormVia1 { get; set; }
        string ClienteRUT { get; }
        int CantLineas { get; }
    }
}
