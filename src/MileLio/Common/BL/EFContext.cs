using System.Data.Entity.Core.Objects;
using MileLio.Entities;

namespace MileLio.Common.BL
{
    /// <summary>
    /// A context on the facades' connection (CommonFacade.ConnectionString, else the configured one)
    /// with the look-up sets read by the purchase-invoice query.
    /// </summary>
    public class EFContext : MileLioEntities
    {
        public EFContext() : base(CommonFacade.ConnectionString ?? "name=MileLioEntities")
        {
        }

        public ObjectQuery<Moneda> Monedas => EmptyMonedaSet;

        public ObjectQuery<TipoDocumento> TiposDocumento => EmptyTipoDocumentoSet;
    }
}
