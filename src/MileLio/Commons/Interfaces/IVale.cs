using System;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Vale (crédito a favor del cliente) que se manda a imprimir.
    /// </summary>
    public interface IVale
    {
        string SerieYNroInterno { get; }
        long Referencia { get; }
        string TipoDocumentoNombre { get; }
        DateTime FechaDocumento { get; }
        DateTime? Vencimiento { get; }
        string EmpresaNombre { get; }
        string SucursalNombre { get; }
        string ClienteString { get; }
        string Comentarios { get; }
        string MonedaSimbolo { get; }
        decimal MontoIVAInc { get; }
    }
}
