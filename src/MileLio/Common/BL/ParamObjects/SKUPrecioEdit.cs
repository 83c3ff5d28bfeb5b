/*
 * Holds one price of one SKU in one price list, for editing. It converts between the net price and
 * the tax-included price using the SKU's tax rate, and a list type decides which of the two is
 * shown and edited.
 */
using Entities = MileLio.Entities;
using CommonUtils = MileLio.Commons.Utils;

namespace MileLio.Common.BL.ParamObjects
{
    public class SKUPrecioEdit
    {
        public long IDPrecioSKU { get; set; }
        public long IDListaPrecio { get; set; }
        public decimal Precio { get; set; }
        public bool EsHeredado { get; set; }
        public string ListaPrecio { get; set; }
        public string SimboloMoneda { get; set; }
        public CommonUtils.TipoListaPrecios TipoListaPrecio { get; set; }
        public long IDSKUEmpresa { get; set; }
        public Entities.SKUEmpresaSelectionData SKU { get; set; }

        /// <summary>
        /// Adds the tax rate as a percentage. For example, Precio 100 with ImpuestoTasa 22 reads as
        /// 122, and setting 122 stores 100 back. SKU must be set before this is used.
        /// </summary>
        public decimal PrecioIVAInc
        {
            get
            {
                double tasaImpuesto = SKU.ImpuestoTasa;
                return this.Precio * (1 + ((decimal)tasaImpuesto / 100));
            }
            set
            {
                double tasaImpuesto = SKU.ImpuestoTasa;
                this.Precio = value / (1 + ((decimal)tasaImpuesto / 100));
            }
        }

        /// <summary>
        /// Wholesale lists (MAYORISTA) read and write the net Precio; every other list type goes
        /// through the tax-included price.
        /// </summary>
        public decimal PrecioIVASegunLista
        {
            get
            {
                if (this.TipoListaPrecio == CommonUtils.TipoListaPrecios.MAYORISTA)
                {
                    return this.Precio;
                }
                else
                {
                    return this.PrecioIVAInc;
                }
            }
            set
            {
                if (this.TipoListaPrecio == CommonUtils.TipoListaPrecios.MAYORISTA)
                {
                    this.Precio = value;
                }
                else
                {
                    this.PrecioIVAInc = value;
                }
            }
        }

        /// <summary>
        /// A label that matches PrecioIVASegunLista: "+ IVA" when the shown price is net, "IVA
        /// Inc." when it includes tax.
        /// </summary>
        public string StrIVA
        {
            get
            {
                if (this.TipoListaPrecio == CommonUtils.TipoListaPrecios.MAYORISTA)
                {
                    return "+ IVA";
                }
                else
                {
                    return "IVA Inc.";
                }
            }
        }
    }
}
