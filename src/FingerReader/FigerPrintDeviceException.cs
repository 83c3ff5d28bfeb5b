/*
 * Exception FingerPrintReader throws when checking, reading, releasing or comparing on the device
 * fails, often wrapping the underlying error.
 */
using System;

namespace FingerReader
{
    public class FigerPrintDeviceException : ApplicationException
    {
        protected FigerPrintDeviceException(): base()
        {
        }
        public FigerPrintDeviceException(String message): base(message)
        {
        }
        public FigerPrintDeviceException(String message, Exception inner): base(message, inner)
        {
        }
    }
}
