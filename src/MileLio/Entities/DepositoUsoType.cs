namespace MileLio.Entities
{
    /// <summary>Use of a deposit (Deposito.Uso): open to the branch, or kept by one employee (Deposito.IDEmpleado).</summary>
    public enum DepositoUsoType
    {
        Publico = 0,
        Privado = 1
    }
}
