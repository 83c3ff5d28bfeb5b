/*
 * Holds one pending order line for a single SKU, with its destination, stock and pending quantity.
 * ServirPedidoPorProductoItem.AddSubItem reads the size, stock, pending quantity and order SKU ID
 * from it.
 */
using Entities = MileLio.Entities;
using System.Collections.Generic;

namespace MileLio.Common.BL.ParamObjects
{
    public class ServirPedidoPorProductoItemAux
    {
        public Entities.SKUEmpresaSelectionData SKUEmpresa { get; set; }
        public Entities.Sucursal SucursalDestino { get; set; }
        public Entities.ClienteMayorista ClienteDestino { get; set; }
        public Entities.Pedido Pedido { get; set; }
        public string Item { get; set; }

        public double Stock { get; set; }

        public double CantidadPendiente { get; set; }

        /// <summary>
        /// AddSubItem stores this under the SKU's ID.
        /// </summary>
        public long IDPedidoSKU { get; set; }

        public List<Entities.TuplaCategoriaValor> ValoresCategoria { get; set; }

        public ServirPedidoPorProductoItemAux()
        {
            // Starts with an empty list of category values.
            ValoresCategoria = new List<Entities.TuplaCategoriaValor>();
        }

        public string ClienteSucursal { get; set; }

        public string DepositoDestino { get; set; }
    }
}
