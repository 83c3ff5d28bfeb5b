/*
 * Represents one row when serving orders by product: a destination, either a branch or a client,
 * and an order for one product, with per-size maps of stock, pending quantity and quantity to
 * serve. AddSubItem fills those maps from one ServirPedidoPorProductoItemAux per SKU.
 * ResetCantidad restores an edited quantity to its pending value, and Remitido notifies bound
 * views through INotifyPropertyChanged.
 */
using Entities = MileLio.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MileLio.Common.BL.ParamObjects
{
    public class ServirPedidoPorProductoItem : INotifyPropertyChanged
    {
        private bool _Remitido = false;

        public long? SucursalDestinoID { get; set; }

        public string SucursalDestinoNombre { get; set; }

        public string DepositoDestinoNombre { get; set; }

        public int? SucursalDestinoPrioridad { get; set; }

        public long? ClienteDestinoID { get; set; }

        public string ClienteDestinoNombre { get; set; }

        public int? ClienteDestinoPrioridad { get; set; }

        public bool ClienteDestinoSuspendido { get; set; }

        public string ClienteSucursal { get; set; }

        public long? TipoDocumentoRemitoClienteID { get; set; }

        public long IDPedido { get; set; }

        public DateTime? FechaPedido { get; set; }

        public DateTime? FechaLimitePedido { get; set; }

        public long IDProducto { get; set; }

        public string Item { get; set; }

        public long IDCalidad { get; set; }

        public string SuPedido { get; set; }

        /// <summary>
        /// Uses the client name when a client ID is set, otherwise the branch name, then appends
        /// the client branch and the warehouse when they are present. For example, "Store" with
        /// warehouse "Main" gives "Store | Main".
        /// </summary>
        public string Destino
        {
            get
            {
                string result = (this.ClienteDestinoID.HasValue ? this.ClienteDestinoNombre : this.SucursalDestinoNombre);

                if (!string.IsNullOrWhiteSpace(this.ClienteSucursal))
                {
                    result = result + " | " + this.ClienteSucursal;
                }
                if (!string.IsNullOrWhiteSpace(this.DepositoDestinoNombre))
                {
                    result = result + " | " + this.DepositoDestinoNombre;
                }
                return result;
            }
        }

        /// <summary>
        /// The branch priority wins when it has a value; otherwise the client priority is used, and
        /// 0 when neither is set.
        /// </summary>
        public int Prioridad
        {
            get
            {
                return (this.SucursalDestinoPrioridad.HasValue ? this.SucursalDestinoPrioridad.Value :
                        (this.ClienteDestinoPrioridad.HasValue ? this.ClienteDestinoPrioridad.Value : 0));
            }
        }

        public List<Entities.TuplaCategoriaValor> ValoresCategoria { get; set; }

        public List<ServirPedidoPorProductoItem> Group { get; set; }

        #region Map a data GROUPED ITEM

        /// <summary>
        /// Merges stock across the rows in Group, keyed by size ID; the first row that has a size
        /// supplies its stock. The constructor does not create Group, so it must be assigned before
        /// this is read.
        /// </summary>
        public Dictionary<long, double> GroupStock
        {
            get
            {
                Dictionary<long, double> result = new Dictionary<long, double>();
                foreach (ServirPedidoPorProductoItem item in this.Group)
                    foreach (long idTalle in item.Talles.Keys)
                        if (!result.ContainsKey(idTalle))
                            result.Add(idTalle, item.Stock[idTalle]);
                return result;
            }
        }

        #endregion

        /// <summary>
        /// Keyed by size ID, like Stock, CantidadesOriginales and Cantidades; IDsPedidoSKU is keyed
        /// by SKU ID instead.
        /// </summary>
        public Dictionary<long, Entities.Talle> Talles { get; set; }

        public Dictionary<long, double> CantidadesOriginales { get; set; }

        /// <summary>
        /// Starts equal to CantidadesOriginales for each size, and can then be edited apart from
        /// it.
        /// </summary>
        public Dictionary<long, double> Cantidades { get; set; }

        public Dictionary<long, double> Stock { get; set; }

        public Dictionary<long, long> IDsPedidoSKU { get; set; }

        public ServirPedidoPorProductoItem()
        {
            this.CantidadesOriginales = new Dictionary<long, double>();
            this.Cantidades = new Dictionary<long, double>();
            this.Talles = new Dictionary<long, Entities.Talle>();
            this.Stock = new Dictionary<long, double>();
            this.IDsPedidoSKU = new Dictionary<long, long>();
        }

        /// <summary>
        /// Adds or overwrites the entries for this SKU's size. A second SKU with the same size
        /// replaces the stock and both quantities, while Talles keeps the size object it stored
        /// first. Because Talles and Stock get their keys together here, the Stock lookup in
        /// GroupStock finds every size listed in Talles.
        /// </summary>
        internal void AddSubItem(ServirPedidoPorProductoItemAux sku)
        {
            long sizeID = sku.SKUEmpresa.Talle.ID;
            double stock = sku.Stock;
            double originalAmount = sku.CantidadPendiente;
            long skuID = ((Entities.EntitySelectionData<Entities.SKUEmpresa>)sku.SKUEmpresa).ID;

            if (!this.Talles.ContainsKey(sizeID))
                this.Talles.Add(sizeID, sku.SKUEmpresa.Talle);

            if (!this.Stock.ContainsKey(sizeID))
                this.Stock.Add(sizeID, stock);
            else
                this.Stock[sizeID] = stock;

            if (!this.CantidadesOriginales.ContainsKey(sizeID))
                this.CantidadesOriginales.Add(sizeID, originalAmount);
            else
                this.CantidadesOriginales[sizeID] = originalAmount;

            if (!this.Cantidades.ContainsKey(sizeID))
                this.Cantidades.Add(sizeID, originalAmount);
            else
                this.Cantidades[sizeID] = originalAmount;

            if (!this.IDsPedidoSKU.ContainsKey(skuID))
                this.IDsPedidoSKU.Add(skuID, sku.IDPedidoSKU);
            else
                this.IDsPedidoSKU[skuID] = sku.IDPedidoSKU;
        }

        /// <summary>
        /// Does nothing unless the size exists in both maps.
        /// </summary>
        public void ResetCantidad(long idTalle)
        {
            if (this.Cantidades.ContainsKey(idTalle) && this.CantidadesOriginales.ContainsKey(idTalle))
                this.Cantidades[idTalle] = this.CantidadesOriginales[idTalle];
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value does not
        /// change.
        /// </summary>
        public bool Remitido
        {
            get
            {
                return _Remitido;
            }
            set
            {
                _Remitido = value;
                RaisePropertyChanged("Remitido");
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string property)
        {
            // Checks for subscribers first, since invoking an event with none attached would
            // throw.
            if (this.PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        public bool SucursalDestinoEsConsignacion { get; set; }
    }
}
