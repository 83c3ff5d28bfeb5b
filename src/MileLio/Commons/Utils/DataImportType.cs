namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Tipo de datos de un formato de importación. El código no nombra ningún valor: cada uno lleva el
    /// nombre de su lector (DataImportFormat.GetImportData busca la clase por ese nombre).
    /// </summary>
    public enum DataImportType
    {
        Producto, PreciosProductos, PreciosSKUs, PropiedadesProducto, Inventario, Pedidos, RemitoCompleto, RemitoLineas,
        FacturaLineas, OrdenCompleta, Cheques, ValesClientes, Empleado, LimitesEmpleados, PlanDiario, CategoriasWebProducto, CategoriasWebSKU,
    }
}
