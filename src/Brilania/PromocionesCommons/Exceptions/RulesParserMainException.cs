/*
 * Base exception for the rule parser, derived from ApplicationException, which the other parser
 * exceptions here extend.
 */
using System;

namespace Brilania.PromocionesCommons.Exceptions
{
    public class RulesParserMainException : ApplicationException
    {
        public RulesParserMainException() : base()
        {
        }

        public RulesParserMainException(string message): base(message)
        {

        }

        /// <summary>
        /// The inner exception's message is appended after a newline, so innerException must not be
        /// null.
        /// </summary>
        public RulesParserMainException(string message, Exception innerException) : base(message + "\n"
            + innerException.Message,innerException)
        {

        }
    }
}
