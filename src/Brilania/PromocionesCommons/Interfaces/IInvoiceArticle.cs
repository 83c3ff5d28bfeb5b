/*
 * Read-only invoice line: ID, article code, unit price and return flag.
 */
namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IInvoiceArticle
    {
        string InvoiceArticleID { get; }
        string ArticleCode { get; }
        decimal ItemUnitPrice { get; }
        bool IsReturnItem { get; }

    }
}
