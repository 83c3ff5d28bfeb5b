/*
 * Plain carriers that CommonDAL fills from queries: code-and-name views of qualities, sizes and
 * variant categories, category values, per-branch stock levels, and products paired with their
 * SKUs.
 */
using System.Collections.Generic;
using System.Linq;
using MileLio.Entities;

namespace MileLio.Data.DAL
{
    public class CalidadSelectionData : EntitySelectionData<Calidad>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }

    public class TalleSelectionData : EntitySelectionData<Talle>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }

    /// <summary>A product category whose values tell variants apart (colour, ...).</summary>
    public class CategoriaVarianteSelectionData : EntitySelectionData<CategoriaProducto>
    {
        public string Codigo { get; set; }
        public string Nombre { get; set; }
    }

    public class ValorCategoriaSelectionData : EntitySelectionData<ValorCategoria>
    {
        public long IDCategoria { get; set; }
        public string Codigo { get; set; }
        public string Valor { get; set; }
    }

    /// <summary>Stock levels of a SKU at one branch.</summary>
    public class SKUEmpresaStockSucursalSelectionData : EntitySelectionData<SKUSucursal>
    {
        public long IDSKUEmpresa { get; set; }
        public long IDSucursal { get; set; }
        /// <summary>
        /// The three levels are doubles, copied as stored from the SKUSucursal row.
        /// </summary>
        public double StockMinimo { get; set; }
        public double StockMaximo { get; set; }
        public double PuntoPedido { get; set; }
    }

    /// <summary>A product with its SKUs (stocks).</summary>
    public class Product2Selection
    {
        public Producto Producto { get; set; }
        public List<SKUEmpresaSelectionData> Stocks { get; set; }
        /// <summary>
        /// A second name for Stocks that returns the same list instance, not a copy.
        /// </summary>
        public List<SKUEmpresaSelectionData> StockList => Stocks;
    }

    /// <summary>A product seen through its SKUs; ID and name come from the first one.</summary>
    public class Product2SelectionData
    {
        public long ID { get; set; }
        public string Nombre { get; set; }
        public List<SKUEmpresaSelectionData> Stocks { get; set; }

        /// <summary>
        /// ID and Nombre come from the first SKU, so an empty list gives ID 0 and a null Nombre. A
        /// null list throws, because FirstOrDefault needs a sequence.
        /// </summary>
        public Product2SelectionData(List<SKUEmpresaSelectionData> stocks)
        {
            Stocks = stocks;
            var first = stocks.FirstOrDefault();
            ID = first?.IDProducto ?? 0;
            Nombre = first?.Producto;
        }
    }

    public class Product2SelectionDataVariance : Product2SelectionData
    {
        /// <summary>
        /// Stays null until the caller sets it, because the constructor only fills the inherited
        /// members.
        /// </summary>
        public List<ProductoImagenSelectionData> ImagenVariantes { get; set; }

        public Product2SelectionDataVariance(List<SKUEmpresaSelectionData> stocks) : base(stocks)
        {
        }
    }
}
