namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// A payment provider the till charges through (MercadoPago, CalroFen QR or vouchers).
    /// </summary>
    public interface InterfacePagos
    {
        InterfacePagosResult Cobrar(decimal amount, decimal amountPending, string mileLioMonedaCod, string NumeroDocumento = null);

        /// <summary>
        /// Refunds (or, with cancel, cancels) the payment that Cobrar told in its ResultInfo.
        /// </summary>
        InterfacePagosResult DevolucionOrden(string transactionInfo, decimal amount, string mileLioMonedaCod, bool cancel = false);
    }

    public class InterfacePagosResult
    {
        public bool Aprobado { get; set; }
        /// <summary>
        /// The provider's id of the payment ("Venta:id", "paymentId:id"), or the error message.
        /// </summary>
        public string ResultInfo { get; set; }
    }

    /// <summary>
    /// The provider's settings, read from the POS's parameters, by name.
    /// </summary>
    public class ApiPagosParams
    {
        public System.Collections.Generic.Dictionary<string, object> CustomParams { get; set; }
    }
}
