/*
 * Defines EstadoVale: four states with implicit values 0 to 3, in declaration order.
 */
namespace MileLio.Common.BL.ParamObjects
{
    public enum EstadoVale
    {
        DISPONIBLE,
        UTILIZADO,
        CANCELADO,
        VENCIDO
    }
}
