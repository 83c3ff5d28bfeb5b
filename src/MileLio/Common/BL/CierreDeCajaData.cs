/*
 * Plain property holders for the cash-closing report. CierreDeCajaData carries the closing and
 * opening counts, the local currency, the movements and lists of the summary types declared below,
 * which hold amounts by currency, card or form type. None of these types computes anything, so
 * whoever fills them sets every value. Only ValoresArqueados and Documentos start as empty lists;
 * the other lists stay null until assigned.
 */
using System.Collections.Generic;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// What the cash-closing report prints (FacturacionCommonMgr.CreateCierreCajaDataForPrintArqueo).
    /// </summary>
    public class CierreDeCajaData
    {
        public ArqueoCaja CierreActual { get; set; }
        public ArqueoCaja AperturaActual { get; set; }
        public bool IsApertura { get; set; }
        public bool IsCierre { get; set; }
        public string TipoArqueoTxt { get; set; }
        public string TipoArqueoAntTxt { get; set; }
        public Moneda MonedaLocal { get; set; }
        public List<VW_Movimientos_Caja> Movimientos { get; set; }
        public List<CierreCajaControlFormularioData> ControlFormulatrios { get; set; }
        public List<CierreCajaResumenIVAData> ResumenIVA { get; set; }
        /// <summary>
        /// The credit sales, cash sales and receipts lists all use CierreCajaResumenVentaData,
        /// whose fields match CierreCajaResumenIVAData one for one. A row has no field of its own
        /// saying which kind it is, so the list it sits in is what tells them apart.
        /// </summary>
        public List<CierreCajaResumenVentaData> ResumenVentaCredito { get; set; }
        public List<CierreCajaResumenVentaData> ResumenVentaContado { get; set; }
        public List<CierreCajaResumenVentaData> ResumenRecibos { get; set; }
        public List<MonedaCotizacion> Cotizaciones { get; set; }
        /// <summary>
        /// Unlike the other lists here, this one starts empty, so a filler can append counted
        /// values without creating the list first. A reader gets an empty list rather than null
        /// when nothing is added.
        /// </summary>
        public List<CierreDeCajaValorArqueado> ValoresArqueados { get; set; } = new List<CierreDeCajaValorArqueado>();
        public List<CierreCajaResumenTC> ResumenTC { get; set; }
    }

    /// <summary>Collected and handed-in amounts of one card in one currency.</summary>
    public class CierreCajaResumenTC
    {
        public string Tarjeta { get; set; }
        public string Moneda { get; set; }
        public decimal Rendido { get; set; }
        public decimal Resumen { get; set; }
    }

    /// <summary>First and last form of one form type used in the shift, and its documents.</summary>
    public class CierreCajaControlFormularioData
    {
        public string Formulario { get; set; }
        public string FirstSerie { get; set; }
        public long? FirstNumero { get; set; }
        public string LastSerie { get; set; }
        public long? LastNumero { get; set; }
        /// <summary>
        /// Get-only and created along with the object. Entries can be added to this list, but the
        /// list itself can't be replaced, and each instance starts with no document types.
        /// </summary>
        public List<CierreCajaControlFormularioDataTipoDoc> Documentos { get; } = new List<CierreCajaControlFormularioDataTipoDoc>();
    }

    /// <summary>
    /// One document-type row inside CierreCajaControlFormularioData.Documentos, with its own from
    /// and to serie-and-number pairs and its document count.
    /// </summary>
    public class CierreCajaControlFormularioDataTipoDoc
    {
        public string TipoDocumento { get; set; }
        public int Vias { get; set; }
        public string SerieDesde { get; set; }
        public long? NumeroDesde { get; set; }
        public string SerieHasta { get; set; }
        public long? NumeroHasta { get; set; }
        public int TotalDocumentos { get; set; }
    }

    /// <summary>Taxed sales and tax of one currency.</summary>
    public class CierreCajaResumenIVAData
    {
        public Moneda Moneda { get; set; }
        public decimal Tasa { get; set; }
        public decimal VentaGravada { get; set; }
        public decimal IVA { get; set; }
    }

    /// <summary>Sales (credit, cash) or receipts of one currency.</summary>
    public class CierreCajaResumenVentaData
    {
        public Moneda Moneda { get; set; }
        public decimal Tasa { get; set; }
        public decimal VentaGravada { get; set; }
        public decimal IVA { get; set; }
    }

    /// <summary>One counted value of the closing: collected, handed in and the difference.</summary>
    public class CierreDeCajaValorArqueado
    {
        public string Moneda { get; set; }
        public string NombreValorArqueo { get; set; }
        public string TarjetaNombre { get; set; }
        public decimal Recaudado { get; set; }
        public decimal Rendido { get; set; }
        public decimal RendidoML { get; set; }
        public decimal RendidoApertura { get; set; }
        public decimal Diferencia { get; set; }
        public decimal DiferenciaML { get; set; }
    }
}
