using System;

namespace MileLio.Commons.Exceptions
{
    /// <summary>
    /// La base de datos no respondió a tiempo.
    /// </summary>
    [Serializable]
    public class TimeOutException : BusinessException
    {
        public TimeOutException(Exception innerException, string infoAdicional)
            : base("La operación superó el tiempo de espera de la base de datos." + infoAdicional, innerException, ExceptionType.ERROR_TECNICO) { }
    }
}
