using MileLio.Entities;
using System.Transactions;
using MileLio.Entities.CommonsData;
using MileLio.Common.BL.Model;
using System.Data.SqlClient;
using MileLio.Entities.Juridico;
using MileLio.Entities.Sinc;
using CmdProcessor.BL.Azure.Storage;

namespace MileLio.Common.BL
{
    /// <summary>
    /// Selects which kind of facade is created: server, branch, or common.
    /// </summary>
    public enum FacadeType
    {
        ServerFacade,
        BranchFacade,
        CommonFacade
    }

    public enum NotificationFilterType
    {
        TODAY,
        THIS_WEEK,
        THIS_MONTH,
        /// <summary>
        /// PERIOD needs a date range supplied alongside it.
        /// </summary>
        PERIOD,
        ALL
    }
}
