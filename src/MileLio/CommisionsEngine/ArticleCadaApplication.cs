using System.Collections.Generic;
using Brilania.PromocionesCommons.Interfaces;

namespace MileLio.CommisionsEngine
{
    /// <summary>
    /// Tracks the promotion marks for one invoice line during a commission run.
    /// </summary>
    class ArticleCadaApplication
    {   
        public ArticleCadaApplication(IInvoiceArticle art)
        {
            this.Article = art;
            this.PromoUtilizationMark = new List<string>();
            this.PromoAppliedMark = false;
        }

        public IInvoiceArticle Article { get; set; }

        /// <summary>
        /// Holds the promotion identifiers that have already used this line.
        /// </summary>
        public List<string> PromoUtilizationMark { get; set; }

        public bool PromoAppliedMark { get; private set; }

        public bool SelectedForEachSame { get; private set; }

        /// <summary>
        /// Both marks are one-way: nothing in this class clears them once set.
        /// </summary>
        public void MarkPromoApplied()
        {
            this.PromoAppliedMark = true;
        }

        public void MarkAsSelectedForEachSame()
        {
            this.SelectedForEachSame = true;
        }

        /// <summary>
        /// Two wrappers are equal when they refer to the same InvoiceArticleID, or when both have
        /// no article. Without an InvoiceArticleID, only a wrapper of the same article is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ArticleCadaApplication other = obj as ArticleCadaApplication;
            if (other == null)
                return false;

            if (Article == null && other.Article == null)
                return true;
            if (Article != null && other.Article == null)
                return false;
            if (Article == null && other.Article != null)
                return false;

            if (string.IsNullOrEmpty(Article.InvoiceArticleID) ? Article == other.Article : Article.InvoiceArticleID.Equals(other.Article.InvoiceArticleID))
                return true;

            return false;
        }

        /// <summary>
        /// Hashes by InvoiceArticleID so wrappers for the same line land together in hash sets and
        /// dictionaries. Without an ID, it hashes the article itself, and without an article it
        /// returns a constant, as all such wrappers are equal.
        /// </summary>
        public override int GetHashCode()
        {
            if (Article != null)
            {
                if (Article.InvoiceArticleID != null && Article.InvoiceArticleID != "")
                {
                    return Article.InvoiceArticleID.GetHashCode();
                }
            }

            return Article != null ? Article.GetHashCode() : 0;
        }
    }   
}
