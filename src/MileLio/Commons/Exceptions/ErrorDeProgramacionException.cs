using System;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// Uso incorrecto del código (un error del programa, no del usuario).
    /// </summary>
    [Serializable]
    public class ErrorDeProgramacionException : Exception
    {
        public ErrorDeProgramacionException(string message)
            : base(message)
        {
        }
    }
}
