/*
 * Signals that a named method was not found; parent must be non-null, since its ToString builds
 * the message.
 */
namespace Brilania.PromocionesCommons.Exceptions
{
    public class MethodNotFoundException : RulesParserMainException
    {
        public MethodNotFoundException(string methodName, object parent) : base("No se encontró la definición de: "
            + methodName + " en " + parent.ToString())
        {

        }
    }
}
