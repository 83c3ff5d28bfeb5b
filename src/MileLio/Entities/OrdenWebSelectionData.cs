/*
 * Serializable rows for web orders and their lines, plus flat category and employee-limit DTOs. An
 * order row can carry its client, invoice and line rows, and each line row points back to its
 * order, so the two link both ways when both ends are filled. Most string properties here are card
 * and grid labels built on each read from stored values, including an elapsed-time label measured
 * against the current clock.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;
using System.Collections.Generic;

namespace MileLio.Entities {
    [Serializable]
    public class OrdenWebSelectionData : EntitySelectionData<OrdenWeb> {

        public OrdenWebSelectionData() {
        }

        public long? IDSucursalFacturacion { get; set; }
        public long? IDSucursalRetiro { get; set; }
        public ClienteFinalRetailSelectionData ClienteRetail { get; set; }
        public ClienteMayoristaSelectionData ClienteMayorista { get; set; }
        public FacturaSelectionData Factura { get; set; }
        public List<OrdenWebLineaSelectionData> Lineas { get; set; }

        public long IDFactura { get; set; }
        public string MailCliente { get; set; }
        public long? IDCliente { get; set; }
        public long IDOrdenWeb { get; set; }
        public string SucursalRetiroNombre { get; set; }
        public string SucursalFacturacionNombre { get; set; }
        public OrdenWebTipoPickup TipoPickup { get; set; }
        /// <summary>
        /// Only PICKUP shows "PICKUP"; every other TipoPickup value shows "DELIVERY".
        /// </summary>
        public string TipoPickupString {
            get { return TipoPickup == OrdenWebTipoPickup.PICKUP ? "PICKUP" : "DELIVERY"; }
        }
        public int? CantidadArticulos { get; set; }
        public bool RequiereAtencion { get; set; }
        public OrdenWebEstado Estado { get; set; }
        public string EsperandoA { get; set; }
        public DateTime FechaCreacion { get; set; }
        public bool Facturado { get; set; }
        public string NumeroTracking { get; set; }
        public string PersonaPickup { get; set; }
        public string Observaciones { get; set; }

        /// <summary>
        /// Formats with the current culture's default date and time pattern.
        /// </summary>
        public string FechaCreacionString {
            get { return FechaCreacion.ToString(); }
        }
        public string ReferenciaString {
            get { return string.Format("Referencia: {0}", IDOrdenWeb); }
        }
        public string PersonaPickupString {
            get { return "Persona Pickup: " + PersonaPickup; }
        }
        /// <summary>
        /// A null count leaves the label as "Cantidad: " with nothing after it.
        /// </summary>
        public string CantidadArticulosString {
            get { return string.Format("Cantidad: {0}", CantidadArticulos); }
        }
        public string TipoPickupStringCard {
            get { return "Tipo: " + TipoPickupString; }
        }
        /// <summary>
        /// Picks one unit from the time since creation. From 1 to 48 hours it shows whole hours (30
        /// hours gives "Hace 30h "), and other non-zero spans show whole days (72 hours gives "Hace
        /// 3d "). Under an hour with a non-zero minute part, minutes replace that (45 minutes gives
        /// "Hace 45m "), while under a minute stays "Hace 0d ". Each result keeps a trailing space.
        /// </summary>
        public string SolicitadoHaceString {
            get {
                // Measured against DateTime.Now, so the label changes between reads without any
                // field changing.
                var diff = DateTime.Now - FechaCreacion;
                string days = string.Format("{0}d ", (int)diff.TotalDays);
                string hrs = string.Format("{0}h ", (int)diff.TotalHours);
                string min = string.Format("{0}m ", (int)diff.TotalMinutes);
                var str = "";
                if (diff.TotalHours >= 1 && diff.TotalHours <= 48) {
                    str += "Hace " + hrs;
                }
                else if (diff.TotalHours != 0) {
                    str += "Hace " + days;
                }
                if (diff.TotalHours < 1 && diff.Minutes > 0) {
                    str = "Hace " + min;
                }
                return str;
            }
        }

        /// <summary>
        /// Three states get spaced or renamed labels (PRONTO_RETIRO shows "A RETIRAR"); any other
        /// state shows its enum name as is.
        /// </summary>
        public string EstadoString {
            get {
                if (this.Estado == OrdenWebEstado.EN_TRANSITO) {
                    return "EN TRANSITO";
                }
                if (this.Estado == OrdenWebEstado.PRONTO_RETIRO) {
                    return "A RETIRAR";
                }
                if (this.Estado == OrdenWebEstado.REQUIERE_ATENCION) {
                    return "REQUIERE ATENCION";
                }
                return this.Estado.ToString();
            }
        }

        /// <summary>
        /// Uses the TipoPickup enum name rather than the PICKUP/DELIVERY label of TipoPickupString.
        /// </summary>
        public override string ToString() {
            return string.Format("ID:{0} Tipo: {1} Persona Pickup: {2}", IDOrdenWeb, TipoPickup, PersonaPickup);
        }
    }

    /// <summary>
    /// Line of a web order: the SKU, origin branch and reservation and alert flags, with OrdenWeb
    /// pointing back at its order row.
    /// </summary>
    [Serializable]
    public class OrdenWebLineaSelectionData : EntitySelectionData<OrdenWebLinea> {

        public OrdenWebLineaSelectionData() {
        }

        public long IDOrdenWebLinea { get; set; }

        public long IDOrdenWeb { get; set; }

        public OrdenWebSelectionData OrdenWeb { get; set; }

        public SKUEmpresaSelectionData SKUEmpresa { get; set; }
        public SucursalSelectionData SucursalOrigen { get; set; }

        public bool ARemitir { get; set; }

        public bool Alertado { get; set; }
        public bool RequiereAtencion { get; set; }
        public string MailCliente { get; set; }
        public string OrdenLineaComentario { get; set; }
        public string Dato4 { get; set; }
        public Imagen Imagen { get; set; }

        public long IDRemito { get; set; }

        /// <summary>
        /// A size ID of -1 marks no size and shows "Sin Talle"; SKUEmpresa and its Talle must be
        /// set before this is read.
        /// </summary>
        public string Talle {
            get {
                if(this.SKUEmpresa.Talle.ID == -1)
                    return "Sin Talle";

                return this.SKUEmpresa.Talle.ToString();
            }
        }

        /// <summary>
        /// Only a null color shows "Sin Color"; an empty string is returned as is.
        /// </summary>
        public string Color {
            get {
                if(this.SKUEmpresa.Color == null)
                    return "Sin Color";

                return this.SKUEmpresa.Color;
            }
        }

        /// <summary>
        /// Joined with three spaces, e.g. "Sin Talle   Rojo".
        /// </summary>
        public string TalleYColor {
            get {
                return this.Talle + "   " + this.Color;
            }
        }

        public int? Cantidad { get; set; }

        public decimal? DistanciaPickup { get; set; }

        public bool Reservado { get; set; }
    }
    /// <summary>
    /// Flat per-product row of web category values on ten levels, home and category priorities,
    /// safety stock and an enabled flag. ID reads as 0 and IsMultiSelected as false, and
    /// assignments to either are discarded.
    /// </summary>
    [Serializable]
    public class CategoriaWebProductoDTO : EntitySelectionData, IComparable {

        public long? ID_PRODUCTO { get; set; }
        public string WEB { get; set; }
        public string VAL_CAT_1 { get; set; }
        public string VAL_CAT_2 { get; set; }
        public string VAL_CAT_3 { get; set; }
        public string VAL_CAT_4 { get; set; }
        public string VAL_CAT_5 { get; set; }
        public string VAL_CAT_6 { get; set; }
        public string VAL_CAT_7 { get; set; }
        public string VAL_CAT_8 { get; set; }
        public string VAL_CAT_9 { get; set; }
        public string VAL_CAT_10 { get; set; }
        public long PRIORIDAD_HOME { get; set; }
        public long PRIORIDAD_CATEGORIA { get; set; }
        public long STOCK_SEGURIDAD { get; set; }
        public string NOMBRE_PRODUCTO { get; set; }
        public bool HABILITADO { get; set; }
        public string CODEECOMMERCE { get; set; }
        public long ID { get { return 0; } set { } }
        public bool IsMultiSelected { get { return false; } set { } }

        public int CompareTo(object obj) {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Per-SKU counterpart of CategoriaWebProductoDTO, with two SKU priorities and the variant's
    /// ecommerce code; ID and IsMultiSelected likewise read as 0 and false.
    /// </summary>
    [Serializable]
    public class CategoriaWebSKUDTO : EntitySelectionData, IComparable {

        public long? ID_SKU { get; set; }
        public string WEB { get; set; }
        public string VAL_CAT_1 { get; set; }
        public string VAL_CAT_2 { get; set; }
        public string VAL_CAT_3 { get; set; }
        public string VAL_CAT_4 { get; set; }
        public string VAL_CAT_5 { get; set; }
        public string VAL_CAT_6 { get; set; }
        public string VAL_CAT_7 { get; set; }
        public string VAL_CAT_8 { get; set; }
        public string VAL_CAT_9 { get; set; }
        public string VAL_CAT_10 { get; set; }
        public long PRIORIDAD_SKU_1 { get; set; }
        public long PRIORIDAD_SKU_2 { get; set; }
        public long STOCK_SEGURIDAD { get; set; }
        public string NOMBRE_SKU { get; set; }
        public bool HABILITADO { get; set; }
        public string CODEECOMMERCE_VARIANTE { get; set; }
        public long ID { get { return 0; } set { } }
        public bool IsMultiSelected { get { return false; } set { } }

        public int CompareTo(object obj) {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Monthly limits per employee number, as an amount and as a unit count.
    /// </summary>
    [Serializable]
    public class LimitesEmpleadoDTO : EntitySelectionData, IComparable {

        public long NroEmpleado { get; set; }
        public decimal LimiteMesMonto { get; set; }
        public decimal LimiteMesUnidades { get; set; }
        public long ID { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public bool IsMultiSelected { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

        public int CompareTo(object obj) {
            throw new NotImplementedException();
        }
    }
}
