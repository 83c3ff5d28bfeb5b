using System;
using System.Runtime.Serialization;

namespace ENTITIES.DTOs
{
    /// <summary>
    /// Invoice as the main server's web service returns it from GetFacturaByID_V1: the header and
    /// its lines with their prices and discounts.
    /// </summary>
    [DataContract(Namespace = "http://tempuri.org/")]
    public class FacturaDTO_V1
    {
        [DataMember] public long IDFacturaDTO { get; set; }
        [DataMember] public DateTime Fecha { get; set; }
        [DataMember] public long IDVendedor { get; set; }
        [DataMember] public long IDMoneda { get; set; }
        [DataMember] public long IDSucursal { get; set; }
        [DataMember] public string SerieNumero { get; set; }
        [DataMember] public FacturaLineaDTO_V1[] FacturaLineas { get; set; }
    }
}
