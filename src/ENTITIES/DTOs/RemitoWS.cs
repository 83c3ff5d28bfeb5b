using System.Runtime.Serialization;

namespace ENTITIES.DTOs
{
    /// <summary>
    /// Delivery note as the main server's web service takes it in CrearRemito.
    /// </summary>
    [DataContract(Namespace = "http://tempuri.org/")]
    public class RemitoWS
    {
    }
}
