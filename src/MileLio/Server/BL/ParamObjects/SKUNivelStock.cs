/*
 * Builds one row of stock levels of a single kind, such as reorder point, minimum or maximum, with
 * a display title and a value for each branch.
 */
using MileLio.Entities;
using System;
using System.Collections.Generic;

namespace MileLio.Server.BL.ParamObjects
{
    public enum SKUNivelStockType
    {
        PUNTO_PEDIDO,
        MAX_STOCK,
        MIN_STOCK
    }

    public class SKUNivelStock
    {
        public SKUNivelStockType Type { get; set; }
        public string Title { get; set; }
        public Dictionary<Sucursal, Double> Data { get; set; }

        public SKUNivelStock(SKUNivelStockType type, List<Sucursal> sucursales)
        {
            this.Type = type;

            // Sets the title shown for the row from its type.
            switch (this.Type)
            {
                case SKUNivelStockType.PUNTO_PEDIDO: this.Title = "Punto Pedido"; break;
                case SKUNivelStockType.MIN_STOCK: this.Title = "Stock Mínimo"; break;
                case SKUNivelStockType.MAX_STOCK: this.Title = "Stock Máximo"; break;
            }

            this.Data = new Dictionary<Sucursal, Double>();

            // Every given branch starts at 0. A branch equal to one already added makes
            // Dictionary.Add throw, and a null list throws as well.
            sucursales.ForEach(x => this.Data.Add(x, 0));
        }
    }
}
