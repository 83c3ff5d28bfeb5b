/*
 * Read-only view that exposes only a branch identifier string.
 */
namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IInvoiceBranch
    {
        string BranchID { get; }
    }
}
