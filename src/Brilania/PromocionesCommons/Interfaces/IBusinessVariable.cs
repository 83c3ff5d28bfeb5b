/*
 * A read-only pair of a name and a value.
 */
namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IBusinessVariable
    {
        object Value { get; }
        string Name { get; }
    }
}
