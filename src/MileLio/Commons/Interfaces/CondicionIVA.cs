namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Condición frente al IVA de un tipo de documento o de un cliente.
    /// </summary>
    public enum CondicionIVA
    {
        ConsumidorFinal = 0,
        RespInscripto = 1
    }
}
