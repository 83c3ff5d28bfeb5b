/*
 * Signals that a value is not of the expected type; the message names only the expected type,
 * while the value is kept privately.
 */
namespace Brilania.PromocionesCommons.Exceptions
{
    public class NodeTypeNotExpectedException : RulesParserMainException
    {
        private object val;
        private string expectedType;

        public NodeTypeNotExpectedException(object val,string expectedType) : 
            base("no es de tipo "+expectedType)
        {
            this.val = val;
            this.expectedType = expectedType;
        }

               
    }
}
