/*
 * Groups the editable prices of a single SKU, one per price list, keyed by the price list ID.
 */
using Entities = MileLio.Entities;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Common.BL.ParamObjects
{
    public class SKUPrecioEditContainer
    {
        private Dictionary<long, SKUPrecioEdit> Precios { get; set; }

        public long IDSKUEmpresa { get; set; }

        public SKUPrecioEditContainer(long idSKUEmpresa)
        {
            this.IDSKUEmpresa = idSKUEmpresa;
            // The initial capacity of 5 is only a sizing hint; more prices can still be added.
            this.Precios = new Dictionary<long, SKUPrecioEdit>(5);
        }

        public void SetPrecio(long idListaPrecio, SKUPrecioEdit precio)
        {
            // Uses Dictionary.Add, so setting a second price for the same list ID throws
            // ArgumentException instead of replacing the first.
            this.Precios.Add(idListaPrecio, precio);
        }

        /// <summary>
        /// Returns null when no price has been set for that list.
        /// </summary>
        public SKUPrecioEdit GetPrecio(long idListaPrecio)
        {
            if (this.Precios.ContainsKey(idListaPrecio))
            {
                return this.Precios[idListaPrecio];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the SKU data of the first entry the dictionary enumerates, or null when no price
        /// has been added.
        /// </summary>
        public Entities.SKUEmpresaSelectionData GetSKUData()
        {
            if (this.Precios.Any())
            {
                return this.Precios.First().Value.SKU;
            }
            else
            {
                return null;
            }
        }
    }
}
