/*
 * Read-only promotion rule: a name plus condition, for-each and action text.
 */
namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IPromoRule
    {
        string Nombre { get; }
        string ConditionText { get; }
        string ForEachText { get; }
        string ActionText { get; }

    }
}
