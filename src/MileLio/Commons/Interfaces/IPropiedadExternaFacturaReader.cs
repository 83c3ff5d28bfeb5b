namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// A coupon or loyalty reader: RequestData asks for the code and fills Result.
    /// </summary>
    public interface IPropiedadExternaFacturaReader
    {
        bool RequestData();
        string Sistema { get; }
        long IDReader { get; }
        string ImageAdress { get; }
        string ConnectionData { get; set; }
        IPropiedadExternaFactura Result { get; }
    }
}
