/*
 * Exception FingerPrintReader.InitializeDevice throws when the device fails to open; public
 * constructors take a message and optionally the underlying exception.
 */
using System;

namespace FingerReader
{
    public class FigerPrintDeviceInicialitationException : ApplicationException
    {
        protected FigerPrintDeviceInicialitationException()
            : base()
        {
        }
        public FigerPrintDeviceInicialitationException(String message)
            : base(message)
        {
        }
        public FigerPrintDeviceInicialitationException(String message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
