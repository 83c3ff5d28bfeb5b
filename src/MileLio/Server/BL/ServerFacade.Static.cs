using MileLio.Common.BL;
using MileLio.Common.BL.Utils;
using MileLio.Entities;

namespace MileLio.Server.BL
{
    public partial class ServerFacade
    {
        /// <summary>
        /// For the static queries: the helper's shared context when one is given, otherwise a new
        /// context with no user, on the facades' connection, for DisposeIfNeededStatic to dispose.
        /// </summary>
        private static MileLioEntities GetContextStatic(QueryHelper qHelper)
        {
            return qHelper != null ? qHelper.GetContext() : CreateEmptyContext();
        }
    }
}
