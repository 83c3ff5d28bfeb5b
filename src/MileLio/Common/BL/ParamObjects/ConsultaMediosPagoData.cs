/*
 * Carries one row of a payment-method query for a sale or a return, with columns for card, cheque,
 * promotion and interest data. Amounts are stored unsigned in the SinSigno properties and read
 * through getters that apply Signo, which negates them when EsDevolucion is true, so returns come
 * out negative. Derived values such as the promotion discount and its split between company and
 * bank are built on those signed getters. Several of them return null instead of zero.
 */
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Text;

namespace MileLio.Common.BL.ParamObjects
{
    public class ConsultaMediosPagoData : EntitySelectionData<FacturaMedioPago>
    {
        /// <summary>
        /// Static and public, so a single converter instance is shared by every row and can be
        /// replaced for all of them at once.
        /// </summary>
        public static TipoMPagoLabelConverter TipoMPConverter = new TipoMPagoLabelConverter();

        public string Sucursal { get; set; }
        public string Caja { get; set; }
        public string Moneda { get; set; }
        /// <summary>
        /// For example, VentaSinSigno 500 gives Venta 500 on a sale and -500 when EsDevolucion is
        /// true.
        /// </summary>
        public decimal Venta { get { return (VentaSinSigno * (EsDevolucion ? -1 : 1)); } }
        public TipoMPago TipoMedioPagoTipo { get; set; }
        public string TipoMedioPago { get; set; }
        public string TarjetaCredito { get; set; }
        public bool TarjetaCredito_Externa { get; set; }
        public int? TarjetaCredito_Lote { get; set; }
        public string TarjetaCredito_Ticket { get; set; }
        public long? TarjetaCredito_UltDigitos { get; set; }
        public string TarjetaCredito_Autorizacion { get; set; }
        public int? Cuotas { get; set; }
        public string Cliente { get; set; }
        public string TipoCliente { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Cotizacion { get; set; }
        /// <summary>
        /// The local-currency amount is the signed sale times the rate, so a return of -500 at
        /// Cotizacion 40 gives -20000.
        /// </summary>
        public decimal VentaML { get { return Venta * Cotizacion; } }
        public string FormaPago
        {
            get
            {
                // For current-account payments the label comes from the shared converter, based on
                // the enum value. For any other type the stored payment-method name is shown.
                if (TipoMedioPagoTipo == TipoMPago.CuentaCorriente)
                    return (string)TipoMPConverter.Convert(TipoMedioPagoTipo, null, null, null);
                return TipoMedioPago;
            }
        }
        public string DocumentoSerieNumero { get { return Documento.GetSerieYNumero(DocumentoSerie, DocumentoNro); } }
        public long IDDocumento { get; set; }
        public long DocumentoNro { get; set; }
        public string DocumentoSerie { get; set; }

        public string PromocionFinanciera { get; set; }
        public string Banco { get; set; }
        public double? DescuentoEstadoCuenta { get; set; }
        public double? DescuentoEnFactura { get; set; }
        public decimal? TopeReinetgro { get; set; }
        public double? PorcentajeAbosrcionPromo { get; set; }

        public double? PorcentajeAbosrcionPromoBanco
        {
            get
            {
                // Comparisons with a null discount are false, so the bank share is computed only
                // when at least one discount is positive. A null company percentage counts as 0,
                // which gives the bank 100.
                if (DescuentoEnFactura > 0 || DescuentoEstadoCuenta > 0)
                {
                    return 100 - PorcentajeAbosrcionPromo.GetValueOrDefault();
                }
                return null;
            }
        }

        public decimal? InteresesTotalSinSigno { get; set; }
        public decimal? InteresesTotal { get { return Signo(InteresesTotalSinSigno); } }

        public decimal? InteresesBancoSinSigno { get; set; }
        public decimal? InteresesBanco { get { return Signo(InteresesBancoSinSigno); } }
        public decimal? InteresesEmpresaSinSigno { get; set; }
        public decimal? InteresesEmpresa { get { return Signo(InteresesEmpresaSinSigno); } }

        public decimal? InteresesCliente { get
            {
                // Each missing part counts as 0. For example, total 50, bank 20 and company 10
                // leave 20 for the customer. On a return all three are negated, so the result is
                // negated too.
                var val = InteresesTotal.GetValueOrDefault()
                        - InteresesBanco.GetValueOrDefault()
                        - InteresesEmpresa.GetValueOrDefault()
                        ;
                // A zero result becomes null rather than 0.
                if (val != 0)
                    return val;
                return null;
            }
        }

        public decimal? MontoDescuentoPromo {
            get
            {
                // Both parts are already signed, so on a return the total discount is negative.
                var val = MontoDescuentoEstadoCta.GetValueOrDefault()
                        + MontoDescuentoFactura.GetValueOrDefault()
                        ;
                if (val != 0)
                    return val;
                return null;
            }
        }
        
        public decimal? MontoAbsorcionPromoEmpresa
        {
            get
            {
                var pAbsEmpresa = 100;
                // If either the discount or the percentage is null, the lifted arithmetic yields
                // null. Null differs from 0, so null is what gets returned. Example: discount 200
                // at 30 percent gives 60.
                var val = (
                        (
                            (this.MontoDescuentoPromo * (decimal?)this.PorcentajeAbosrcionPromo)
                        )
                        / (decimal)pAbsEmpresa
                        );
                if (val != (decimal)0)
                    return val;
                return null;
            }
        }
        public decimal? MontoAbsorcionPromoBanco
        {
            get
            {
                // Unlike the company share, a null percentage counts as 0 here, so the bank takes
                // the whole discount. With 200 at 30 percent, the factor is 0.7 and the result is
                // 140.
                var pAbsBanco = (100 - (decimal)this.PorcentajeAbosrcionPromo.GetValueOrDefault()) / 100;
                var val = (
                        this.MontoDescuentoPromo
                        * pAbsBanco
                        );
                if (val != (decimal)0)
                    return val;
                return null;
            }
        }
        public long? TarjetaCreditoIDDocDevIVAPromo { get; set; }
        public bool? TarjetaCreditoIvaPromoDevuelto
        {
            get
            {
                // A null percentage fails the comparison, so the answer is null unless there is a
                // statement discount and a positive company percentage. In that case it is true
                // exactly when a return document ID is set.
                if (DescuentoEstadoCuenta != null && PorcentajeAbosrcionPromo > 0)
                    return (TarjetaCreditoIDDocDevIVAPromo != null);

                return null;
            }
        }
        public long IDMoneda { get; set; }
        public long IDSucursal { get; set; }
        public long? IDTarjetaCredito { get; set; }
        public long IDFacturaMedioPago { get; set; }
        public decimal? MontoDescuentoFacturaSinSigno { get; set; }
        public decimal? MontoDescuentoFactura { get { return Signo(MontoDescuentoFacturaSinSigno); } }
        public decimal? MontoDescuentoEstadoCtaSinSigno { get; set; }
        public decimal? MontoDescuentoEstadoCta { get { return Signo(MontoDescuentoEstadoCtaSinSigno); } }
        public decimal VentaSinSigno { get; set; }
        public bool EsDevolucion { get; set; }

        /// <summary>
        /// The lifted multiplication keeps null as null. Every signed getter in this class depends
        /// on this helper.
        /// </summary>
        decimal? Signo(decimal? value) { return value * (EsDevolucion ? -1 : 1); }
        public bool EsFactura { get; set; }
        /// <summary>
        /// Any value other than true shows "RECIBO".
        /// </summary>
        public string StrEsFactura { get { return EsFactura ? "FACTURA" : "RECIBO"; } }
        public string ChequeNumero { get; set; }
        public string ChequeSerie { get; set; }
        public string ChequeTitular { get; set; }
        public DateTime? ChequeVencimiento { get; set; }
        public string ChequeBancoNombre { get; set; }
        public string ChequeDescripcion { get; set; }
        public long? IDBancoCheque { get; set; }
    }
}
