/*
 * Read-only invoice: string identifiers, a client, a date, a decimal total and the list of article
 * lines.
 */
using System;
using System.Collections.Generic;

namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IInvoice
    {
        string InvoiceNumber { get; }
        string BranchID { get; }
        string SellerID { get; }
        string Client { get; }

        List<IInvoiceArticle> Articles { get; }

        DateTime Date { get; }
        decimal Total { get; }
        
    }
}
