/*
 * These classes are plain row shapes for the results of the context's function imports: settable
 * auto-properties with no logic. A nullable type marks a column that may come back without a
 * value. A non-nullable one must be present in every row for materialization to succeed.
 */
using System;

namespace MileLio.Entities
{
    // Rows of the context's function imports (stored procedures), MileLioEntities.Functions.cs.

    /// <summary>Row of CRM_GET_ASUNTOS_ABIERTOS: a customer with an open follow-up issue.</summary>
    public class CRM_GET_ASUNTOS_ABIERTOS_Result
    {
        /// <summary>
        /// The only non-nullable column of this row, so every row identifies a customer.
        /// </summary>
        public long ID_Cliente { get; set; }
        public string numero_registro_impositivo { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public string Cliente_Empresa { get; set; }
        public string Telefono1 { get; set; }
        public string Telefono2 { get; set; }
        /// <summary>
        /// Nullable, so a customer with no call interval set still yields a row.
        /// </summary>
        public int? LLamarCadaXDias { get; set; }
        public DateTime? Fecha_Evento { get; set; }
        public string Condiciones_Facturacion { get; set; }
        public string Tipo_Evento { get; set; }
        public DateTime? Ultima_Factura_Fecha { get; set; }
        public decimal? Ultima_Factura_Total { get; set; }
        /// <summary>
        /// All the Ultima_Factura_* columns are nullable, so a row can carry no last-invoice data.
        /// </summary>
        public long? Ultima_Factura_ID_DOCUMENTO { get; set; }
        public long? ID_Vendedor { get; set; }
        public string Ultimo_Evento_Descripcion { get; set; }
        public string Notas { get; set; }
        public string Ultimo_Evento_Comentarios { get; set; }
        public DateTime? Ultimo_Evento_Vigencia { get; set; }
        public long? Ultimo_Evento_ID_Asunto_Cliente { get; set; }
    }

    /// <summary>Row of GET_SALDOS_CLIENTE: a customer's balance.</summary>
    public class GET_SALDOS_CLIENTE_Result
    {
        public long ID_Cliente { get; set; }
        public string Nombre { get; set; }
        public string Apellido { get; set; }
        public long? ID_Moneda { get; set; }
        public string Moneda { get; set; }
        public decimal? Total_Facturado { get; set; }
        public decimal? Total_Pagado { get; set; }
        /// <summary>
        /// Saldo arrives as its own column; nothing here computes it from the two totals.
        /// </summary>
        public decimal? Saldo { get; set; }
    }

    /// <summary>Row of GET_RESUMEN_VENTAS_CLIENTE: a customer's sales summary.</summary>
    public class GET_RESUMEN_VENTAS_CLIENTE_Result
    {
    }

    /// <summary>Row of GET_REPOSICION_PROVEEDOR: a product of the supplier to restock (handed whole to the client).</summary>
    public class GET_REPOSICION_PROVEEDOR_Result
    {
        public long? ID_Proveedor { get; set; }
        /// <summary>
        /// The SKU is required while the supplier may be null.
        /// </summary>
        public long ID_SKU_Empresa { get; set; }
        public string Codigo_Interno { get; set; }
        public string Nombre_Producto { get; set; }
        public string Codigo_Barras { get; set; }
        /// <summary>
        /// The quantities are double rather than decimal, and nullable.
        /// </summary>
        public double? Unidades_Vendidas { get; set; }
        public double? Stock_Actual { get; set; }
        public double? Stock_Pedido { get; set; }
        public double? Cantidad_Reponer { get; set; }
    }

    /// <summary>Row of GET_Velnelia_Facturas_no_milelio: an invoice issued outside MileLio, listed with the branch's own.</summary>
    public class GET_Velnelia_Facturas_no_milelio_Result
    {
        public DateTime? fecha { get; set; }
        public string tipo_comprobante_desc { get; set; }
        public string tipo_fac { get; set; }
        public string Serie { get; set; }
        /// <summary>
        /// Numero and ID_SUCURSAL are required, while the amounts below are nullable doubles.
        /// </summary>
        public long Numero { get; set; }
        public long ID_SUCURSAL { get; set; }
        public double? total { get; set; }
        public double? iva { get; set; }
        public double? tasa_iva { get; set; }
        /// <summary>
        /// A non-null flag, so every row states whether it is a return.
        /// </summary>
        public bool Es_Devolucion { get; set; }
    }
}
