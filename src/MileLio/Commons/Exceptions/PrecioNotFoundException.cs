using System;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// El producto no tiene precio en la lista de precios del cliente.
    /// </summary>
    [Serializable]
    public class PrecioNotFoundException : BusinessException
    {
        public PrecioNotFoundException(string productoNombre, string codigoBarra, string nombreCliente)
            : base(string.Format("No se encontró precio para el producto {0} ({1}) del cliente {2}.", productoNombre, codigoBarra, nombreCliente)) { }
    }
}
