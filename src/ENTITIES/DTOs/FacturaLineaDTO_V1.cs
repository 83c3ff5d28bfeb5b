/*
 * Data contract for one invoice line inside FacturaDTO_V1.FacturaLineas; each DataMember takes its
 * property name as its wire name, so renaming a property breaks reading it.
 */
using System.Runtime.Serialization;

namespace ENTITIES.DTOs
{
    /// <summary>
    /// One line of a FacturaDTO_V1.
    /// </summary>
    [DataContract(Namespace = "http://tempuri.org/")]
    public class FacturaLineaDTO_V1
    {
        [DataMember] public long IDFacturaLineaDTO { get; set; }
        [DataMember] public long IDSKUEmpresa { get; set; }
        [DataMember] public decimal PrecioUnitario { get; set; }
        [DataMember] public decimal Descuento { get; set; }
        /// <summary>
        /// DescuentoPromoReglas and Cantidad are double while the amounts are decimal; C# has no
        /// implicit conversion between them, so arithmetic that mixes them needs an explicit cast.
        /// </summary>
        [DataMember] public double DescuentoPromoReglas { get; set; }
        [DataMember] public double Cantidad { get; set; }
        [DataMember] public decimal TotalLinea { get; set; }
        [DataMember] public decimal PrecioUnitarioIVAINC { get; set; }
        [DataMember] public decimal TotalLineaConDtoFactura { get; set; }
        [DataMember] public decimal TotalLineaConDtoFacturaSINIVA { get; set; }
        [DataMember] public decimal PrecioUnitarioPagadoIVAInc { get; set; }
    }
}
