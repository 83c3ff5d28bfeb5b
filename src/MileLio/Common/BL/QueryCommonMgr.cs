/*
 * Runs a stored procedure for purchase invoices and turns its result table into typed rows by
 * matching column names to property names through reflection. SelectFacturasCompra_EXEC binds the
 * parameters, runs the query on a context that exists only for the call, and hands the DataTable
 * to ReadRows. FacturaCompraQueryRow is the shape ReadRows fills. A column and a property are
 * linked only by name, so renaming either side leaves that property at its default without an
 * error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MileLio.Entities;
using MileLio.Entities.Utils;

namespace MileLio.Common.BL
{
    /// <summary>Queries run through stored procedures of the database.</summary>
    public static class QueryCommonMgr
    {
        /// <summary>
        /// Runs the stored procedure SelectFacturasCompra: one row per purchase invoice and line or
        /// payment method, the header repeated on each. Zero, empty and null filters do not filter.
        /// </summary>
        public static List<FacturaCompraQueryRow> SelectFacturasCompra_EXEC(long idTipoDocumento, string serieInterna,
            string numeroInterno, long idProveedor, DateTime? fechaInicio, DateTime? fechaFin,
            bool conDetalleDocumento, bool conDetalleMonedas)
        {
            // The context is disposed at the end of this block. ReadRows has already copied every
            // row into objects by then.
            using (var ctx = CommonFacade.CreateEmptyContext())
            {
                // Values are bound as named parameters, not joined into the SQL text. A null
                // series or number is sent as an empty string, while the two dates are passed as
                // given, null included.
                var dt = ctx.ExecuteQuery("EXEC SelectFacturasCompra @IDTipoDocumento, @SerieInterna, @NumeroInterno, @IDProveedor, " +
                                          "@FechaInicio, @FechaFin, @ConDetalleDocumento, @ConDetalleMonedas",
                    new StoredProcedureParameter("IDTipoDocumento", idTipoDocumento, DbType.Int64, false),
                    new StoredProcedureParameter("SerieInterna", serieInterna ?? "", DbType.String, false),
                    new StoredProcedureParameter("NumeroInterno", numeroInterno ?? "", DbType.String, false),
                    new StoredProcedureParameter("IDProveedor", idProveedor, DbType.Int64, false),
                    new StoredProcedureParameter("FechaInicio", fechaInicio, DbType.DateTime, true),
                    new StoredProcedureParameter("FechaFin", fechaFin, DbType.DateTime, true),
                    new StoredProcedureParameter("ConDetalleDocumento", conDetalleDocumento, DbType.Boolean, false),
                    new StoredProcedureParameter("ConDetalleMonedas", conDetalleMonedas, DbType.Boolean, false));
                // The rows are fully read here, while the context is still open.
                return ReadRows<FacturaCompraQueryRow>(dt);
            }
        }

        /// <summary>One object per row, each property filled from the column of its name (NULL leaves it empty).</summary>
        internal static List<T> ReadRows<T>(DataTable dt) where T : new()
        {
            // Properties are matched to columns once per table, not once per row. A property with
            // no column of its name is never set, and a column with no property is ignored.
            var props = typeof(T).GetProperties().Where(p => dt.Columns.Contains(p.Name)).ToList();
            // ToList runs the projection at once, so nothing still reads the DataTable after the
            // method returns.
            return dt.Rows.Cast<DataRow>().Select(r =>
            {
                var row = new T();
                foreach (var p in props)
                {
                    // A NULL column skips the property, which keeps its default: null for the
                    // nullable members, and 0, false or DateTime.MinValue for the others. So a
                    // non-nullable member cannot tell NULL from zero.
                    if (r[p.Name] == DBNull.Value) continue;
                    // For a Nullable<T> property the conversion target is T, because
                    // Convert.ChangeType cannot convert to a Nullable type. For example, a long?
                    // member gets the value converted to long, which SetValue then stores as
                    // long?.
                    var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                    // The column's value is converted to the property's type, for example an int
                    // column into a long property. A value that cannot convert throws, and the
                    // whole read fails rather than skipping the row.
                    p.SetValue(row, Convert.ChangeType(r[p.Name], type), null);
                }
                return row;
            }).ToList();
        }
    }

    /// <summary>A row of SelectFacturasCompra: invoice header, and a line or a payment method.</summary>
    public class FacturaCompraQueryRow
    {
        /// <summary>
        /// Header members hold the same values on every row of one invoice, so grouping the rows by
        /// FacturaID rebuilds one invoice with its lines and payments.
        /// </summary>
        public long FacturaID { get; set; }
        public long? FacturaIDArqueoApertura { get; set; }
        public string FacturaVersionApp { get; set; }
        public string FacturaDireccion { get; set; }
        public long? FacturaIDProveedor { get; set; }
        /// <summary>
        /// The name must stay exactly as the procedure's column is spelled, or ReadRows will no
        /// longer fill it.
        /// </summary>
        public string ProveeorNombre { get; set; }
        public string ProveedorCodigo { get; set; }
        public string EmisorEmpresa { get; set; }
        public DateTime FacturaFechaDocumento { get; set; }
        public DateTime? FacturaFechaImpresion { get; set; }
        public long FacturaIDMoneda { get; set; }
        public string FacturaSerieInterna { get; set; }
        public long FacturaNumeroInterno { get; set; }
        public string SucursalNombre { get; set; }
        public long TipoDocumentoID { get; set; }
        public double FacturaDescuento1 { get; set; }
        public double FacturaDescuento2 { get; set; }
        public double FacturaDescuento3 { get; set; }
        public double FacturaDescuentoTotalPorcentaje { get; set; }
        public decimal FacturaMonto { get; set; }
        public decimal FacturaTotalImpuestos { get; set; }
        public decimal FacturaTotalDescuentosIVAInc { get; set; }
        public decimal FacturaTotalFinalIVAIncl { get; set; }
        public decimal FacturaImportePendiente { get; set; }
        public decimal FacturaTotalNetoSinIVA { get; set; }
        public decimal FacturaRedondeo { get; set; }
        public decimal FacturaRecargo { get; set; }
        public DateTime? FacturaUltimaReimpresion { get; set; }
        public string FacturaObservaciones { get; set; }
        public string EmpresaNombre { get; set; }
        public string SucursalNroRegistroImpositivo { get; set; }
        public long UsuarioCajeroNumero { get; set; }
        public string UsuarioCajeroNombre { get; set; }
        public string UsuarioCajeroApellido { get; set; }
        public string CajaAcumulaNombre { get; set; }
        public long? FacturaIDCajaAcumula { get; set; }
        public string SucursalTelefono1 { get; set; }
        public string SucursalTelefono2 { get; set; }
        public string ConfiguracionPOSValidacionTC { get; set; }
        public string FacturaAnulacionSerieInterna { get; set; }
        public long? FacturaAnulacionNumeroInterno { get; set; }
        public decimal FacturaValorCotizacion { get; set; }
        public string FacturaOrdenCompraCliente { get; set; }
        public int ConfiguracionPOSNumero { get; set; }
        public string EmpresaNroRegistroImpositivo { get; set; }
        public long? TerminoPagoIDTerminoPago { get; set; }
        public string TerminoPagoTerminoPagoCodigo { get; set; }
        public string TerminoPagoTerminoPagoNombre { get; set; }
        public long? TerminoPagoIDMoneda { get; set; }
        public DateTime FechaDocumento { get; set; }

        /// <summary>
        /// Line members. LineaID is a plain long, so a NULL line column reads as 0. Test it or the
        /// nullable line members to tell line rows from payment rows.
        /// </summary>
        public long LineaID { get; set; }
        public double? LineaCantidad { get; set; }
        public string LineaCalidadNombre { get; set; }
        /// <summary>
        /// Filled by name like every member, so the spelling must match the result column.
        /// </summary>
        public string LineaCodigoInteno { get; set; }
        public string LineaProductoNombre { get; set; }
        public string LineaProductoCodigoInterno { get; set; }
        public string LineaTalle { get; set; }
        public decimal? LineaTotal { get; set; }
        public string LineaTexto { get; set; }
        public string LineaTextoLote { get; set; }
        public string LineaComentario { get; set; }
        public decimal? LineaPrecioUnitario { get; set; }
        public double? LineaDescuento1 { get; set; }
        public double? LineaDescuento2 { get; set; }
        public double? LineaDescuento3 { get; set; }
        public bool? LineaCambiarPrecio { get; set; }
        public bool? LineaCambiarDescripcion { get; set; }
        public decimal? LineaImpuesto { get; set; }
        public long? LineaIDSKUEmpresa { get; set; }

        /// <summary>
        /// Payment-method members. As with LineaID, a NULL MedioPagoID reads as 0 rather than null.
        /// </summary>
        public long MedioPagoID { get; set; }
        public int? MedioPagoTipo { get; set; }
        public string MedioPagoTipoNombre { get; set; }
        public long? MedioPagoIDMoneda { get; set; }
        public decimal? MedioPagoMonto { get; set; }
        public string MedioPagoDescripcion { get; set; }
        public string MedioPagoTCNroTarjetaCredito { get; set; }
        public string MedioPagoTCTitularTarjeta { get; set; }
        public string MedioPagoTCCodigoTarjeta { get; set; }
        public int? MedioPagoTCEsDebito { get; set; }
        public string MedioPagoTCNombreTarjeta { get; set; }
        public decimal? MedioPagoValorCotizacion { get; set; }
    }
}
