/*
 * Invoice contract exposed only through getters plus one method, grouping identity, document type,
 * customer, currency, seller, rates, totals, lines and payments;
 * IFirmadorElectronico.GetSiguienteNumeroCFE takes an IFactura.
 */
using System.Collections.Generic;
using MileLio.Commons.Utils;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Factura vista por las impresoras, los firmadores y los movimientos de stock y caja.
    /// </summary>
    public interface IFactura
    {
        string SerieYNroInterno { get; }
        long Referencia { get; }
        string TipoDocumentoNombre { get; }
        bool TipoDocumentoEsDevolucion { get; }
        ModoTipoDocumento TipoDocumentoModo { get; }
        CondicionIVA TipoDocumentoCondicionIVA { get; }
        string NumRegImpositivo { get; }
        string ClienteString { get; }
        string ClienteNroDocumento { get; }
        string ClienteTipoDocIdentidad { get; }
        string Direccion { get; }
        string Mensaje { get; }
        string NroFacturaAnulacion { get; }
        string MonedaSimbolo { get; }
        decimal ValorCotizacion { get; }
        string VendedorNombreUsuario { get; }
        long VendedorNumero { get; }
        /// <summary>
        /// Rates and percentages here are double, while every money amount in this interface is
        /// decimal, so mixing them in arithmetic needs an explicit conversion.
        /// </summary>
        double ImpuestoEmpresaTasa { get; }
        double DescuentoTotalPorcentaje { get; }
        double DescuentoTotalPorcentajeSinConsiderarVales { get; }
        decimal TotalDescuentos { get; }
        decimal Recargo { get; }
        decimal Redondeo { get; }
        decimal TotalFinalIVAIncl { get; }
        List<IFacturaLinea> LineasReales { get; }
        List<IFacturaMedioPago> IFacturaMediosPagoSinVales { get; }
        /// <summary>
        /// Unlike the other totals, plan interest is obtained through a method call rather than a
        /// property.
        /// </summary>
        decimal GetTotalInteresesPlanesPago();
    }
}
