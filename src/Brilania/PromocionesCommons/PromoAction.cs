/*
 * Describes the result of a promotion: the kind of action, an amount, and optionally the invoice
 * line it targets. Both the enum and the class are marked for data contract serialization; Tag is
 * not a data member, so it is not serialized. The two value constructors cap the amount at 100 for
 * every action except ArticlePrice, where the amount is kept as given. Discount has a private
 * setter, so outside code can set it only through a constructor.
 */
using System;
using System.Linq;

namespace Brilania.PromocionesCommons
{
    [System.Runtime.Serialization.DataContractAttribute]
    public enum PromoActionsEnum
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvoiceDiscount = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ArticleDiscount = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Comission = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ArticlePrice = 3
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class PromoAction
    {
        /// <summary>
        /// Leaves Discount at zero, Action at InvoiceDiscount and ShowMessage false.
        /// </summary>
        public PromoAction()
        {

        }
        /// <summary>
        /// ShowMessage becomes true only when the caller asks for it and invoiceArticleID is null;
        /// otherwise it keeps its default of false. Example: Comission with 150 stores 100, while
        /// ArticlePrice with 150 stores 150.
        /// </summary>
        public PromoAction(PromoActionsEnum action, decimal discount
            , string invoiceArticleID, bool showMessageIfInvoiceArticleIDIsNull)
        {
            Action = action;
            this.Discount = (action != PromoActionsEnum.ArticlePrice) ? Math.Min(discount, 100) : discount;
            InvoiceArticleID = invoiceArticleID;
            if (showMessageIfInvoiceArticleIDIsNull && invoiceArticleID == null)
            {
                ShowMessage = true;
            }
        }

        public PromoAction(PromoActionsEnum action, decimal discount)
        {
            Action = action;
            // Percentages are capped at 100; an ArticlePrice price is kept as given, as in the
            // other overload.
            this.Discount = (action != PromoActionsEnum.ArticlePrice) ? Math.Min(discount, 100) : discount;
            InvoiceArticleID = null;
            ShowMessage = false;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long PromoID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public PromoActionsEnum Action { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public decimal Discount { get; private set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InvoiceArticleID { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ShowMessage { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Adds a percent sign for every action. Example: InvoiceDiscount with 10 gives
        /// "InvoiceDiscount 10%".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} {1}%",Action,Discount) ;
        }

    }
}
