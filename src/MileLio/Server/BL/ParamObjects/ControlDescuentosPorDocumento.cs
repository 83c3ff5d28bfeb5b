/*
 * Holds the totals of one sales or return document for a per-document discount report and derives
 * signed, percentage and payment-promotion figures from them. Amounts are stored unsigned, and
 * each signed property multiplies by -1 when EsDevolucion is set. Total discounts are split into
 * an article part, taken from product amounts with and without line discounts, and a document
 * part, which is what remains. Card promotion figures come from the MediosPagoPromocion list and
 * are null when that list is not set.
 */
using MileLio.Common.BL.ParamObjects;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using MileLio.Commons.Utils;

namespace MileLio.Server.BL.ParamObjects
{
    public class ControlDescuentosPorDocumento
    {
        private const int CIFRAS_REDONDEO = 2;

        #region Propiedades

        public Int64 IDDocumento { get; set; }
        public string Sucursal { get; set; }
        public DateTime FechaDocumento { get; set; }
        public string Serie { get; set; }
        public Int64 Numero { get; set; }
        public string SerieYNumero { get { return Documento.GetSerieYNumero(Serie, Numero); } }
        public string ListaPrecios { get; set; }

        public double DtoUsuario { get; set; }
        public double DtoPromociones { get; set; }
        public decimal MontoDtoTarjetas { get; set; }
        public decimal TotalFinalIVAInc { get; set; }
        public decimal TotalImpuestos { get; set; }
        public decimal TotalDescuentosDocumentoYArticulos { get; set; }
        /// <summary>
        /// Subtracts the line-discounted product amount from the undiscounted one and then applies
        /// the sign; if either value is null, the result is null. For 1000 undiscounted and 900
        /// discounted the result is 100, or -100 on a return.
        /// </summary>
        public decimal? TotalDescuentosArticulosConSigno {
            get {
                decimal? totalSinDtoArt = (decimal?)this.ImporteProductosSinDto;
                decimal? totalConDtoArt = this.ImporteProductosConDtosLineas;

                decimal? descuentoTotalArticulos = totalSinDtoArt - totalConDtoArt;

                decimal dtoSigno = (this.EsDevolucion ? -1 : 1);
                return descuentoTotalArticulos * dtoSigno;
            }
        }
        /// <summary>
        /// Subtracts the article discounts from the document's total discounts, leaving the
        /// document-level part. With total discounts of 150 and article discounts of 100 the result
        /// is 50, and on a return it is -150 - (-100) = -50. Only the first term is rounded to two
        /// decimals.
        /// </summary>
        public decimal? TotalDescuentosMontoConSigno {
            get
            {
                decimal totalDctosConSigno = this.TotalDescuentosDocumentoYArticulosConSigno;
                decimal? totalDctosArticulosConSigno = this.TotalDescuentosArticulosConSigno;

                if (!totalDctosArticulosConSigno.HasValue)
                    return null;

                return totalDctosConSigno - totalDctosArticulosConSigno;
            }
        }

        public decimal TotalFinalIVAIncConSigno
        {
            get
            {
                return Math.Round(this.TotalFinalIVAInc * (this.EsDevolucion ? -1 : 1), 2);
            }
        }
        public decimal TotalImpuestosConSigno
        {
            get
            {
                return Math.Round(this.TotalImpuestos * (this.EsDevolucion ? -1 : 1), 2);
            }
        }
        public decimal TotalDescuentosDocumentoYArticulosConSigno
        {
            get {
                return Math.Round(this.TotalDescuentosDocumentoYArticulos * (this.EsDevolucion ? -1 : 1), 2);
            }
        }
        public double TotalArticulosConSigno
        {
            get
            {
                // A missing article count becomes 0 here, while the product amounts below stay
                // null.
                if (!this.TotalArticulos.HasValue)
                    return 0;

                return this.TotalArticulos.Value * (this.EsDevolucion ? -1 : 1);
            }
        }
        public double? ImporteProductosSinDtoConSigno
        {
            get
            {
                if (!this.ImporteProductosSinDto.HasValue)
                    return null;

                return this.ImporteProductosSinDto.Value * (this.EsDevolucion ? -1 : 1);
            }
        }

        public decimal? ImporteProductosConDtosLineasConSigno
        {
            get {
                if (!this.ImporteProductosConDtosLineas.HasValue)
                    return null;

                return this.ImporteProductosConDtosLineas.Value * (this.EsDevolucion ? -1 : 1);
            }
        }

        /// <summary>
        /// Gives the card discount as a percentage of the total before that discount, with the
        /// surcharge left out. For TotalFinalIVAInc 950, Recargo 0 and MontoDtoTarjetas 50, the
        /// base is 1000 and the result is 5. A base of zero or less returns 0 and so avoids
        /// dividing by zero.
        /// </summary>
        public double DtoTarjetas
        {
            get
            {
                decimal dtoTarjetasDecimal = 0;

                decimal totalSinRecargo = this.TotalFinalIVAInc - this.Recargo + this.MontoDtoTarjetas;

                if (totalSinRecargo > 0)
                    dtoTarjetasDecimal = Math.Round((this.MontoDtoTarjetas / totalSinRecargo) * 100, 8);

                return (double)dtoTarjetasDecimal;
            }
        }
        public double DtoTotal { get; set; }

        public string Cliente { get; set; }

        public string CategoriaCliente { get; set; }

        public string Comentarios{ get; set; }

        public string UsuarioAudiatado { get; set; }

        public long? IDUsuarioAuditado { get; set; }

        public bool EsDevolucion { get; set; }

        public string PromocionesReglas { get; set; }

        public decimal Recargo { get; set; }
        /// <summary>
        /// Unlike the other signed totals, this one is not rounded.
        /// </summary>
        public decimal RecargoConSigno
        {
            get
            {
                return this.Recargo * (this.EsDevolucion ? -1 : 1);
            }
        }

        public IEnumerable<ConsultaMediosPagoData> MediosPagoPromocion { get; set; }
        /// <summary>
        /// Joins each payment method's promotion with commas, and returns null rather than an empty
        /// value when no payment list is set.
        /// </summary>
        public string PromocionesFinancieras
        {
            get
            {
                if (this.MediosPagoPromocion == null)
                    return null;

                return StringUtils.Flatten(MediosPagoPromocion.Select(x => x.PromocionFinanciera), ",");
            }
        }
        public string Bancos
        {
            get
            {
                if (this.MediosPagoPromocion == null)
                    return null;

                return StringUtils.Flatten(MediosPagoPromocion.Select(x => x.Banco), ",");
            }
        }
        /// <summary>
        /// Adds up the amount the company absorbs across the payment methods, and returns null when
        /// the list is not set.
        /// </summary>
        public decimal? MontoAbsorcionPromoEmpresa
        {
            get
            {
                if (this.MediosPagoPromocion == null)
                    return null;

                return MediosPagoPromocion.Sum(x => x.MontoAbsorcionPromoEmpresa);
            }
        }
        public decimal? MontoAbsorcionPromoBanco
        {
            get
            {
                if (this.MediosPagoPromocion == null)
                    return null;

                return MediosPagoPromocion.Sum(x => x.MontoAbsorcionPromoBanco );
            }
        }

        /// <summary>
        /// These three raw values feed the article-discount and signed product properties above,
        /// and any of them may be null.
        /// </summary>
        public double? TotalArticulos { get; set; }
        public decimal? ImporteProductosConDtosLineas { get; set; }
        public double? ImporteProductosSinDto { get; set; }

        public decimal Redondeo { get; set; }

        public string CajeroNombreUsuario { get; set; }
        public string VendedorNombreUsuario { get; set; }
        #endregion
    }
}
