/*
 * Signals a syntax error in rule text, carrying only its message.
 */
namespace Brilania.PromocionesCommons.Exceptions
{
    public class SyntaxisException : RulesParserMainException
    {
        public SyntaxisException(string message) : base(message) 
        {

        }
    }
}
