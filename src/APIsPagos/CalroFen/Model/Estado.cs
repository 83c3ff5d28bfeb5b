/*
 * Defines fixed Spanish descriptions of an order's lifecycle states as string constants, so
 * callers share identical text.
 */
namespace APIsPagos.CalroFen.Model
{
    public static class Estado
    {
        public const string PendienteEscaneo = "Orden activa y pendiente de escaneo";
        public const string EscaneadaCliente = "Orden activa y escaneada por el cliente";
        public const string Cancelada = "Orden cancelada";
        public const string Vencida = "Orden vencida";
        public const string Canjeada = "Orden canjeada";
    }
}
