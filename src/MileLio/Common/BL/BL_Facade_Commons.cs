/*
 * Defines two business-layer enums: the kind of facade in use, and the time window that a
 * notification filter covers.
 */
using MileLio.Entities;
using System.Transactions;
using MileLio.Common.BL.Model;
using System.Data.SqlClient;

namespace MileLio.Common.BL
{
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
        PERIOD,
        ALL
    }
}
