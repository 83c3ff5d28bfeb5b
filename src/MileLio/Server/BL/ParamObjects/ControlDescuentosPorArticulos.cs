/*
 * Holds one article line of a sales or return document for a discount report and derives signed
 * and discount amounts from it. Quantity and line total are kept as unsigned values, and
 * DocEsDevolucion turns each signed property negative for a return. The discount amount is the
 * line's list value with tax minus the total actually charged.
 */
using MileLio.Entities;
using System;

namespace MileLio.Server.BL.ParamObjects
{
    public class ControlDescuentosPorArticulos
    {
        private const int CIFRAS_REDONDEO = 2;

        public Int64 IDDocumento { get; set; }
        public Int64 IDSKUEmpresa { get; set; }
        public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        public string Sucursal { get; set; }
        public DateTime FechaDocumento { get; set; }
        public string Serie { get; set; }
        public Int64 Numero { get; set; }
        public string SerieYNumero { get { return Documento.GetSerieYNumero(Serie, Numero); } }

        public double DtoUsuario { get; set; }
        public double DtoPromociones { get; set; }
        public double DtoTotal { get { return (double)Factura.MultipicarDescuentos((decimal)this.DtoUsuario, (decimal)this.DtoPromociones); } }

        public string Cliente { get; set; }
        public string CategoriaCliente { get; set; }
        public string Comentarios { get; set; }

        public decimal TotalLineaIVAInc { get; set; }
        /// <summary>
        /// Uses the unsigned quantity and ImpuestoTasa as a percentage, so for 2 units at 100 with
        /// a rate of 21 the list value is 2 * 100 * 1.21 = 242; with TotalLineaIVAInc at 200 the
        /// discount is 42.
        /// </summary>
        public decimal TotalDescuentosMonto { get { return (decimal)this._CantArticulosSinSigno * this.PrecioUnitario * (1 + this.ImpuestoTasa / 100) - TotalLineaIVAInc; } }

        public bool DocEsDevolucion { get; set; }

        public double _CantArticulosSinSigno { get; set; }
        /// <summary>
        /// For a return of 3 units the stored 3 becomes -3, and ImporteLinea then comes out
        /// negative as well.
        /// </summary>
        public double CantArticulos { get { return _CantArticulosSinSigno * (DocEsDevolucion ? - 1 : 1); } }
        public decimal PrecioUnitario { get; set; }
        public decimal ImporteLinea { get { return (decimal)CantArticulos * this.PrecioUnitario; } }

        /// <summary>
        /// Applies the return sign and then rounds to two decimals, so 242.456 on a return gives
        /// -242.46.
        /// </summary>
        public decimal TotalLineaIVAIncConSigno
        {
            get {
                return Math.Round(this.TotalLineaIVAInc * (DocEsDevolucion ? - 1 : 1), 2);
            }
        }
        public decimal TotalDescuentosMontoConSigno
        {
            get
            {
                return Math.Round(this.TotalDescuentosMonto * (DocEsDevolucion ? - 1 : 1), 2);
            }
        }

        public string Promocion { get; set; }

        public decimal ImpuestoTasa { get; set; }

		#region SKU Compra

		public Int64 IDTipoDocumento { get; set; }
		public string TipoDocumento { get; set; }
		public string Proveedor { get; set; }

		public string CajeroNombreUsuario { get; set; }
		public string VendedorNombreUsuario { get; set; }

		#endregion
	}
}
