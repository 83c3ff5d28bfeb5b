using System.Collections;

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// A card-settlement file format, loaded as an extension: it reads the coupons of the
    /// settlement files in a folder, for reconciling them with the card payments of the invoices.
    /// </summary>
    public interface IConcileableTC
    {
        /// <summary>
        /// The coupons read from the files in dir, one CuponesConciliacion each.
        /// </summary>
        IEnumerable LeerConciliacion(string dir);
    }
}
