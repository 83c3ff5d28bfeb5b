/*
 * Signals that a property referenced by a rule is undefined; the full call text goes into the
 * message and is also exposed through Property.
 */
namespace Brilania.PromocionesCommons.Exceptions
{
    public class NullPropertyException : RulesParserMainException
    {
        private string property;
               
        public NullPropertyException(string propertyFullCall) : base("No está definida la propiedad " + propertyFullCall)
        {
            this.property = propertyFullCall;
        }

        public string Property
        {
            get { return property; }
        }
    }
}
