/*
 * Projects an order and its lines into selection rows. Order-level quantities are sums over
 * Lineas, and each line works out its own served and pending amounts from ordered, supplied,
 * reserved and not-to-supply quantities. EstadoPedidoConBackOrder refines the stored state from
 * those totals. CreateSelectionDataFromEntity builds the order first, then its lines, each holding
 * a back-reference to the order; most other display fields are set by whoever builds the row.
 */
using MileLio.Commons.Utils;
using MileLio.Entities.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Entities
{
    public class PedidoSelectionData : EntitySelectionData<Pedido>
    {
        [SourceEntityProperty("ProveedorID")]
        public long? IDProveedor { get; set; }

        [SourceEntityProperty("VersionApp")]
        public string VersionApp { get; set; }

        [SourceEntityProperty("SerieInterna")]
        public string SerieInterna { get; set; }

        [SourceEntityProperty("NumeroInterno")]
        public long NumeroInterno { get; set; }

        /// <summary>
        /// Serie "A" and number 7 give "A-7", and an empty serie gives "".
        /// </summary>
        public string SerieYNroInterno
        {
            get
            {
                if (!string.IsNullOrEmpty(this.SerieInterna))
                {
                    return string.Format("{0}-{1}", this.SerieInterna, this.NumeroInterno);
                }
                return "";
            }
        }

        [SourceEntityProperty("SucursalOrigen", "IDSucursal")]
        public long IDSucursalOrigen { get; set; }

        [SourceEntityProperty("SucursalDestino", "IDSucursal")]
        public long? IDSucursalDestino { get; set; }

        [SourceEntityProperty("DepositoDestino", "IDDeposito")]
        public long? IDDepositoDestino { get; set; }

        /// <summary>
        /// CreateSelectionDataFromEntity fills these with branch names, storing "" instead of null
        /// when a branch is missing.
        /// </summary>
        public string SucursalOrigen { get; set; }
        public string SucursalDestino { get; set; }

        public long IDDireccion { get; set; }
        public long? IDCliente { get; set; }

        public string UsuarioPicking { get; set; }
        public long? IDUsuarioPicking { get; set; }

        public string Cliente { get; set; }
        public string ClienteRazonSocial { get; set; }
        public string ClienteSucursal { get; set; }

        public string SucursalDepositoDestino { get; set; }

        public bool Selected { get; set; }

        public string SucursalDireccionCliente { get; set; }

        public string Descripcion { get; set; }


        /// <summary>
        /// This total and those below sum over Lineas on every read. An empty list gives 0, and
        /// Lineas must be set first, since Sum on null throws ArgumentNullException.
        /// </summary>
        public double CantidadPedida
        {
            get
            {
                return this.Lineas.Sum(x => x.Cantidad);
            }
        }

        public double CantidadAbastecida
        {
            get
            {
                return this.Lineas.Sum(x => x.CantidadAbastecida);
            }
        }

        public double CantidadReservada
        {
            get
            {
                return this.Lineas.Sum(x => x.CantidadReservada);
            }
        }

        /// <summary>
        /// Sums the per-line pending amounts, each already floored at 0, so a line supplied beyond
        /// its quantity cannot offset another line's shortfall: lines pending 5 and 0 give 5.
        /// </summary>
        public double CantidadPendiente
        {
            get
            {
                return this.Lineas.Sum(x => x.CantidadPendiente);
            }
        }
        public double CantidadNoAbastecer
        {
            get
            {
                return this.Lineas.Sum(x => x.CantidadNoAbastecer);
            }
        }
        /// <summary>
        /// Adds supplied plus reserved for each line, with no floor applied.
        /// </summary>
        public double CantidadServida
        {
            get
            {
                return this.Lineas.Sum(x => x.CantidadServida);
            }
        }

        /// <summary>
        /// Groups lines by the SKU's unit name, and a line without a SKU falls into a null-key
        /// group. One group returns its key. Several groups give "Varios (n): " followed by the
        /// keys passed through Flatten with "|" and LimitMaxLength with 200. Null or empty Lineas
        /// gives null.
        /// </summary>
        public string UnidadGestion
        {
            get
            {
                if (this.Lineas == null || !this.Lineas.Any())
                {
                    return null;
                }
                var agrupador = this.Lineas.GroupBy(x => x.SKUEmpresa?.UnidadGestionNombre).ToList();
                if (agrupador.Count == 1)
                {
                    return agrupador.First().Key;
                }
                else
                {
                    return StringUtils.FormatString("Varios ({0}): {1}", agrupador.Count, StringUtils.LimitMaxLength(StringUtils.Flatten(agrupador.Select(x => x.Key), "|"), 200, true));
                }
            }
        }

        /// <summary>
        /// A client takes priority over the destination branch. The mapper stores empty strings
        /// rather than nulls, so an empty client name counts as no client and the destination
        /// branch is returned instead.
        /// </summary>
        public string Destino
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Cliente))
                {
                    return this.Cliente;
                }
                if (this.SucursalDestino != null)
                {
                    return this.SucursalDestino;
                }
                // Reached only when SucursalDestino is null. CreateSelectionDataFromEntity stores
                // "" for a missing branch, so rows it builds return "" at the check above.
                return "";
            }
        }

        /// <summary>
        /// Cliente only decides whether text is shown. The text itself comes from
        /// ClienteRazonSocial and ClienteSucursal, so "R" and "S" give "R | S", and
        /// CreateSelectionDataFromEntity sets neither of them.
        /// </summary>
        public string ClienteYSucursal
        {
            get
            {
                if (string.IsNullOrEmpty(this.Cliente))
                {
                    return "";
                }
                else
                {
                    return string.Format("{0} | {1}", this.ClienteRazonSocial, this.ClienteSucursal);
                }
            }
        }

        public DateTime? FechaPedido { get; set; }

        public DateTime? FechaLimite { get; set; }


        public DateTime? FechaDocumento { get; set; }

        public MileLio.Commons.Utils.EstadoPedido EstadoPedido { get; set; }

        /// <summary>
        /// Refines an open order using its lines. With nothing pending it shows as CERRADO. If
        /// anything has been supplied or reserved it shows as PENDIENTE_SERVIDO. Any other state is returned
        /// unchanged. For example, 10 ordered, 4 supplied and 6 reserved leaves 0 pending, which
        /// gives CERRADO.
        /// </summary>
        public MileLio.Commons.Utils.EstadoPedido EstadoPedidoConBackOrder
        {
            get
            {
                if (this.EstadoPedido == MileLio.Commons.Utils.EstadoPedido.PENDIENTE && this.CantidadPendiente <= 0)
                {
                    return MileLio.Commons.Utils.EstadoPedido.CERRADO;
                }
                else if (this.EstadoPedido == MileLio.Commons.Utils.EstadoPedido.PENDIENTE && (this.CantidadAbastecida > 0 || this.CantidadReservada > 0))
                {
                    return MileLio.Commons.Utils.EstadoPedido.PENDIENTE_SERVIDO;
                }
                else
                {
                    return this.EstadoPedido;
                }
            }
        }

        [SourceEntityProperty("TipoDocumento", "IDTipoDocumento")]
        public long IDTipoDocumento { get; set; }

        public string TipoDocumentoNombre { get; set; }

        public string RazonSocial { get; set; }

        public IEnumerable<PedidoLineaSelectionData> Lineas { get; set; }

		#region PedidoLinea

		/// <summary>
		/// Holds one order line. Pedido points back to the owning order, and the order's
		/// CreateSelectionDataFromEntity sets it for every line it builds.
		/// </summary>
		public class PedidoLineaSelectionData : EntitySelectionData<PedidoSKU>
        {
            public long IDSKUEmpresa { get; set; }

            public PedidoSelectionData Pedido { get; set; }

            public SKUEmpresaSelectionData SKUEmpresa { get; set; }

            public string CodigoSKU { get; set; }
            public double Cantidad { get; set; }
            public double CantidadAbastecida { get; set; }

            /// <summary>
            /// Supplied plus reserved, so 3 supplied and 4 reserved give 7; unlike the pending
            /// values, this is not floored.
            /// </summary>
            public double CantidadServida
            {
                get
                {
                    return this.CantidadAbastecida + this.CantidadReservada;
                }
            }

            /// <summary>
            /// Takes reserved stock off the unreserved pending amount and floors at 0. With 10
            /// ordered, 2 not to supply and 3 supplied, 5 remain; reserving 4 leaves 1, and
            /// reserving 7 leaves 0.
            /// </summary>
            public double CantidadPendiente
            {
                get
                {
                    return Math.Max(this.CantidadPendienteSinReservada - this.CantidadReservada, 0);
                }
            }

            /// <summary>
            /// The floor at 0 keeps over-supply from producing a negative pending amount.
            /// </summary>
            public double CantidadPendienteSinReservada
            {
                get
                {
                    return Math.Max(this.Cantidad - this.CantidadNoAbastecer - this.CantidadAbastecida, 0);
                }
            }

            public double CantidadReservada { get; set; }

            public double CantidadNoAbastecer { get; set; }

            /// <summary>
            /// Both branch names must be non-blank, and whitespace counts as missing. "Centro" and
            /// "Norte" give "Centro --&gt; Norte"; otherwise the result is "".
            /// </summary>
            public string PedidoSucursalOrigenYDestino
            {
                get
                {
                    if (this.Pedido != null && !string.IsNullOrWhiteSpace(this.Pedido.SucursalOrigen) && !string.IsNullOrWhiteSpace(this.Pedido.SucursalDestino))
                    {
                        return this.Pedido.SucursalOrigen + " --> " + this.Pedido.SucursalDestino;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }
        #endregion

        #region "Checkeo de estado de pedido de pedido"

        /// <summary>
        /// Reads the stored EstadoPedido, not EstadoPedidoConBackOrder, so a PENDIENTE order whose
        /// lines are all covered still cannot be reopened.
        /// </summary>
        public bool CanOpenPedido
        {
            get
            {
                return this.EstadoPedido == EstadoPedido.CERRADO || this.EstadoPedido == EstadoPedido.PENDIENTE_SERVIDO;
            }
        }

        /// <summary>
        /// Only a NUEVO order can be closed.
        /// </summary>
        public bool CanClosePedido
        {
            get
            {
                return this.EstadoPedido == EstadoPedido.NUEVO;
            }
        }
        #endregion

        [SourceEntityProperty("SucursalDestino", "Codigo")]
        public string CodSucursalDestino { get; set; }

        [SourceEntityProperty("SucursalOrigen", "Codigo")]
        public string CodSucursalOrigen { get; set; }

        public string NroPedidoExterno { get; set; }
        public double? Dato2 { get; set; }
        public double? Dato1 { get; set; }
        public string Dato4 { get; set; }
        public double? Dato3 { get; set; }
        public string Dato5 { get; set; }
        public string Dato6 { get; set; }

        public string Temporada { get; set; }
        
        /// <summary>
        /// Requires SucursalOrigen and Direccion to be present, since their IDs are read without a
        /// null check. Other related records may be missing, in which case names become "" and IDs
        /// null. Fields not assigned here, such as ClienteRazonSocial, UsuarioPicking or
        /// FechaDocumento, keep their defaults.
        /// </summary>
        public override EntitySelectionData<Pedido> CreateSelectionDataFromEntity(Pedido x)
        {
            var retorno = new PedidoSelectionData()
            {
                ID = x.ID,
                VersionApp = x.VersionApp,
                IDTipoDocumento = x.IDTipoDocumento,
                TipoDocumentoNombre = x.TipoDocumento?.Nombre,
                SerieInterna = x.SerieInterna,
                NumeroInterno = x.NumeroInterno,

                FechaPedido = x.FechaPedido,
                FechaLimite = x.Fechalimite,

                IDSucursalOrigen = x.SucursalOrigen.IDSucursal,
                SucursalOrigen = x.SucursalOrigen?.Nombre ?? string.Empty,
                CodSucursalOrigen = x.SucursalOrigen?.Codigo ?? string.Empty,

                IDSucursalDestino = x.SucursalDestino?.IDSucursal,
                SucursalDestino = x.SucursalDestino?.Nombre ?? string.Empty,
                CodSucursalDestino = x.SucursalDestino?.Codigo ?? string.Empty,

                IDDireccion = x.Direccion.IDDireccion,

                IDCliente = x.Cliente?.IDCliente,
                Cliente = x.Cliente?.Nombre ?? string.Empty,

                EstadoPedido = x.EstadoPedido,

                Dato1 = x.Dato1,
                Dato2 = x.Dato2,
                Dato3 = x.Dato3,
                Dato4 = x.Dato4,
                Dato5 = x.Dato5,
                Dato6 = x.Dato6
			};
            // Lines are built after the order so each can reference it. ToList builds them once,
            // because the totals enumerate Lineas repeatedly and would otherwise create new line
            // objects on every read. Each SKU row needs SKUEmpresa and its CodigoInterno.
            // Supplied, reserved and not-to-supply amounts stay 0, so every line starts fully
            // pending.
            retorno.Lineas = x.SKUs.Select(y => new PedidoSelectionData.PedidoLineaSelectionData()
            {
                Pedido = retorno,
                SKUEmpresa = new SKUEmpresaSelectionData().CreateSelectionDataFromEntity(y.SKUEmpresa) as SKUEmpresaSelectionData,
                CodigoSKU = y.SKUEmpresa.CodigoInterno.CodigoBarras,
                Cantidad = y.CantidadPedida,
                IDSKUEmpresa = y.SKUEmpresa.IDSKUEmpresa
            }).ToList();
            return retorno;
        }
    }
}
