using System.Runtime.Serialization;

namespace ENTITIES.DTOs
{
    /// <summary>
    /// Invoice as the main server's web service returns it from GetFacturaByID.
    /// </summary>
    [DataContract(Namespace = "http://tempuri.org/")]
    public class FacturaDTO
    {
    }
}
