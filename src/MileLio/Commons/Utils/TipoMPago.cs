namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Kind of a payment method (TipoMedioPago.tMedioPago).
    /// </summary>
    public enum TipoMPago
    {
        None = 0,
        Efectivo = 1,
        /// <summary>Cash in a foreign currency.</summary>
        EfectivoExt = 2,
        Cheque = 3,
        ChequeDiferido = 4,
        TarjetaCredito = 5,
        TarjetaFidelizacion = 6,
        Vale = 7,
        /// <summary>Voucher taken without change being given.</summary>
        NoCambiaVale = 8,
        CuentaCorriente = 9,
        Externo = 10,
        Puntos = 11,
        OtroMedioPago = 12,
        /// <summary>Used when remitting: values compensated against each other.</summary>
        CompensacionValores = 13,
        /// <summary>Automatic adjustment of credit notes.</summary>
        Automatico = 14,
        // Purchase side
        CompraEfectivo = 20,
        CompraTarjeta = 21,
        CompraTransferencia = 22,
        CompraElectronica = 23,
        CompraVale = 24,
        Acopio = 25,
        EmpresaCompraCetificadoMercadoPago = 26
    }
}
