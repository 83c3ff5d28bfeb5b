namespace MileLio.Common.BL
{
    /// <summary>
    /// Base of the facades: CommonFacade, and through it the server and branch facades.
    /// </summary>
    public abstract class CommonMgr
    {
    }
}
