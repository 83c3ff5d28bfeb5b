/*
 * Read-only view that exposes only an employee identifier string.
 */
namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IInvoiceSeller
    {
        string EmployeeID { get; }
    }
}
