/*
 * Wraps the model's function imports. Each method builds named ObjectParameters through Param and
 * passes them to ExecuteFunction, which returns typed result rows, or a plain int for
 * UNIFICAR_CLIENTES. Param keeps each parameter's CLR type even for a null argument, by building
 * the parameter from typeof(T) instead of from a value.
 */
namespace MileLio.Entities
{
    using System;
    using System.Data.Entity.Core.Objects;

    /// <summary>
    /// The function imports (stored procedures) of the model. A null argument goes to the
    /// procedure as NULL.
    /// </summary>
    public partial class MileLioEntities
    {
        public ObjectResult<GET_SALDOS_CLIENTE_Result> GET_SALDOS_CLIENTE(long? idCliente, DateTime? fecha)
        {
            // The parameter names must match the import's own parameter names. The returned
            // ObjectResult streams from the store and can be enumerated once.
            return ExecuteFunction<GET_SALDOS_CLIENTE_Result>("GET_SALDOS_CLIENTE", Param("ID_CLIENTE", idCliente), Param("FECHA", fecha));
        }

        public ObjectResult<GET_RESUMEN_VENTAS_CLIENTE_Result> GET_RESUMEN_VENTAS_CLIENTE(long? idCliente, DateTime? desde, DateTime? hasta)
        {
            return ExecuteFunction<GET_RESUMEN_VENTAS_CLIENTE_Result>("GET_RESUMEN_VENTAS_CLIENTE", Param("ID_CLIENTE", idCliente), Param("DESDE", desde), Param("HASTA", hasta));
        }

        public ObjectResult<CRM_GET_ASUNTOS_ABIERTOS_Result> CRM_GET_ASUNTOS_ABIERTOS(DateTime? fecha, long? idVendedor)
        {
            return ExecuteFunction<CRM_GET_ASUNTOS_ABIERTOS_Result>("CRM_GET_ASUNTOS_ABIERTOS", Param("FECHA", fecha), Param("ID_VENDEDOR", idVendedor));
        }

        public ObjectResult<GET_REPOSICION_PROVEEDOR_Result> GET_REPOSICION_PROVEEDOR(DateTime? ventaDesde, long? idEmpresa, long? idProveedor)
        {
            return ExecuteFunction<GET_REPOSICION_PROVEEDOR_Result>("GET_REPOSICION_PROVEEDOR", Param("VENTA_DESDE", ventaDesde), Param("ID_EMPRESA", idEmpresa), Param("ID_PROVEEDOR", idProveedor));
        }

        public ObjectResult<GET_Velnelia_Facturas_no_milelio_Result> GET_Velnelia_Facturas_no_milelio(DateTime? desde, DateTime? hasta, long? idSucursal)
        {
            return ExecuteFunction<GET_Velnelia_Facturas_no_milelio_Result>("GET_Velnelia_Facturas_no_milelio", Param("DESDE", desde), Param("HASTA", hasta), Param("ID_SUCURSAL", idSucursal));
        }

        /// <summary>Merges the second customer into the first, which is kept.</summary>
        public int UNIFICAR_CLIENTES(long? idClienteDejar, long? idClienteEliminar)
        {
            // The non-generic ExecuteFunction returns the row count the store reports, not a
            // result set.
            return ExecuteFunction("UNIFICAR_CLIENTES", Param("ID_CLIENTE_DEJAR", idClienteDejar), Param("ID_CLIENTE_ELIMINAR", idClienteEliminar));
        }

        private static ObjectParameter Param<T>(string name, T? value) where T : struct
        {
            // A null still needs a type so the provider can declare the parameter. For example,
            // idCliente null becomes a long-typed parameter with no value, while 42 becomes a
            // parameter holding 42.
            return value.HasValue ? new ObjectParameter(name, value.Value) : new ObjectParameter(name, typeof(T));
        }
    }
}
