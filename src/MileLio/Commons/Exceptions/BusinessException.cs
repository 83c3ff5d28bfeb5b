/*
 * Carries a business error with a message for the user and an ExceptionType giving its kind. Every
 * constructor sets the type, and the constructors taking a message default it to ERROR.
 */
using System;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// Error de negocio, con un mensaje para mostrar al usuario.
    /// </summary>
    [Serializable]
    public class BusinessException : Exception
    {
        public ExceptionType ExceptionType { get; private set; }

        /// <summary>
        /// The message stays Exception's default text, so callers of this constructor rely on the
        /// type alone.
        /// </summary>
        public BusinessException(ExceptionType exceptionType)
        {
            ExceptionType = exceptionType;
        }

        public BusinessException(string message, ExceptionType exceptionType = ExceptionType.ERROR)
            : base(message)
        {
            ExceptionType = exceptionType;
        }

        public BusinessException(string message, Exception innerException, ExceptionType exceptionType = ExceptionType.ERROR)
            : base(message, innerException)
        {
            ExceptionType = exceptionType;
        }
    }
}
