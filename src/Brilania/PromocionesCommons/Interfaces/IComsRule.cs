/*
 * Read-only rule with a name, its rule text and a decimal Comision.
 */
namespace Brilania.PromocionesCommons.Interfaces
{
    public interface IComsRule
    {
        decimal Comision { get; }
        string Nombre { get; }
        string TextoRegla { get; }
    }
}
