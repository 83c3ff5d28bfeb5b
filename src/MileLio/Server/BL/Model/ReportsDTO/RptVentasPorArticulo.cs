/*
 * Sales row for one item at one branch in one currency, with amounts, units, tax rate, unit price
 * and last sale date. Setting the item or branch object also copies its ID into IDSkuEmpresa or
 * IDSucursal. The sale price is derived from the unit price and the tax rate.
 */
using System;
using MileLio.Entities;


namespace MileLio.Server.BL.Model.ReportsDTO
{
    public class RptVentasPorArticulo
    {
        public string MonedaNombre { get; set; }
        public string MonedaSimbolo { get; set; }
        public long MonedaID { get; set; }

        public double Unidades { get; set; }

        public decimal Importe { get; set; }

        public decimal ImporteML { get; set; }

        private SKUEmpresaSelectionData _SKUEmpresaData;

        public SKUEmpresaSelectionData SKUEmpresaData
        {
            get
            {
                return this._SKUEmpresaData;
            }
            set
            {
                this._SKUEmpresaData = value;
                // Assigning null clears the object but leaves the previously copied ID unchanged.
                if (value != null)
                {
                    this.IDSkuEmpresa = value.ID;
                }
            }
        }

        private Sucursal _Sucursal;

        public Sucursal Sucursal
        {
            get
            {
                return this._Sucursal;
            }
            set
            {
                this._Sucursal = value;
                if (value != null)
                {
                    this.IDSucursal = value.ID;
                }
            }
        }

        public long IDSkuEmpresa { get; set; }
        public long IDSucursal { get; set; }

        public override string ToString()
        {
            // Requires SKUEmpresaData to be set; with it null, this throws NullReferenceException.
            return string.Format("{0} {1} {2}", this.SKUEmpresaData.CodigoInterno, this.MonedaSimbolo, this.Importe);
        }

        public decimal Impuesto { get; set; }

        public decimal PrecioUnitario { get; set; }

        public decimal PrecioVenta
        {
            get
            {
                // Impuesto is a percentage: PrecioUnitario 10 with Impuesto 21 gives 10 * 1.21 =
                // 12.10. The result is rounded to two decimals, with midpoints going to the even
                // digit by default.
                return Math.Round((PrecioUnitario * (1 + Impuesto / 100)), 2);
            }
        }

        public decimal? CostoVenta { get; set; }

        public bool EsSaldoVenta { get; set; }

        public DateTime UltimaVenta { get; set; }


    }
}
