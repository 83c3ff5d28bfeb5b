/*
 * Reports values of incompatible types in a comparison or operation. No constructor passes a
 * message to the base; the Message property builds the text when it is read, from the stored
 * values and the optional operation name.
 */
namespace Brilania.PromocionesCommons.Exceptions
{
    public class TypesErrorException : RulesParserMainException
    {
        private object val1;
        private object val2;
        private string operacion;

        public TypesErrorException(object val1, object val2)
        {
            this.val1 = val1;
            this.val2 = val2;
        }

        /// <summary>
        /// The expectedType argument is not kept, so the message reports the second value as
        /// -NULL-.
        /// </summary>
        public TypesErrorException(object val1,string expectedType)
        {
            this.val1 = val1;
            this.val2 = null;
        }

        public TypesErrorException(object val1, object val2,string operacion)
        {
            this.val1 = val1;
            this.val2 = val2;
            this.operacion = operacion;
        }

        /// <summary>
        /// The text describes a comparison when there is no operation name, and names the operation
        /// otherwise. Example: 5, "a" and "+" give "La operación + no puede aplicarse entre Number
        /// y String(5 con a)".
        /// </summary>
        public override string Message
        {
            get
            {
                if(operacion == null)
                {
                    return "No se puede comparar los tipos " + 
                        this.getClassNameForMessage(val1) + 
                        " con "
                        + this.getClassNameForMessage(val2) + " (" + val1 + " con " + val2 + ")"; 

                }
                else
                {
                    return "La operación " + operacion +
                        " no puede aplicarse entre " +
                        this.getClassNameForMessage(val1) + " y " +
                        this.getClassNameForMessage(val2) +
                        "("+ val1 + " con " + val2 + ")";
                }

            }
        }


        /// <summary>
        /// Any value that ReglasUtil.IsNumeric accepts is shown as Number, so the string "12" also
        /// reads as Number; null is checked first and shows as -NULL-.
        /// </summary>
        private string getClassNameForMessage(object val)
        {
            if(val == null)
            {
                return "-NULL-";
            }
            else if(ReglasUtil.IsNumeric(val))
            {
                return "Number";
            }
            else
            {
                return val.GetType().Name;
            }
        }
    }
}
