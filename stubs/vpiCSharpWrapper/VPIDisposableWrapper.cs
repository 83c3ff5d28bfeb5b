// Stand-in for vpiCSharpWrapper, the vendor's C# wrapper of the LAPOS terminal's VPI serial
// protocol. It holds only the members MileLio calls. With no terminal behind it, every
// operation answers that the serial port could not be used.
using System;

namespace vpiCSharpWrapper
{
    public class vpiFunctions
    {
        public enum vpiReturn { approved, errotimeout, erropenport }

        /// <summary>
        /// What the terminal answers for a sale, void or refund.
        /// </summary>
        public struct vpiTrxOut_t
        {
            public string hostRespCode;
            public string hostMessage;
            public string authCode;
            public string ticketNumber;
            public string batchNumber;
            public string customerName;
            public string panLast4;
            public string panFirst6;
            public string terminalID;
        }

        private static Tuple<vpiReturn, vpiTrxOut_t> SinTerminal()
        {
            return new Tuple<vpiReturn, vpiTrxOut_t>(vpiReturn.erropenport, new vpiTrxOut_t());
        }

        public Tuple<vpiReturn, vpiTrxOut_t> PurchaseWrapper(decimal amount, string receiptNumber, short instalmentCount, string issuerCode,
            string planCode, int tip, string merchantCode, string merchantName, string cuit, bool linemode)
        {
            return SinTerminal();
        }

        public Tuple<vpiReturn, vpiTrxOut_t> VoidWrapper(string originalTicket, string issuerCode, string merchantName, string cuit)
        {
            return SinTerminal();
        }

        public Tuple<vpiReturn, vpiTrxOut_t> RefundWrapper(decimal amount, string receiptNumber, short instalmentCount, string issuerCode,
            string planCode, string merchantCode, string merchantName, string cuit, bool linemode, string originalTicket, DateTime originalDate)
        {
            return SinTerminal();
        }

        public vpiReturn BatchCloseWrapper()
        {
            return vpiReturn.erropenport;
        }

        public vpiReturn PrintTicketWrapper()
        {
            return vpiReturn.erropenport;
        }
    }

    /// <summary>
    /// Opens the serial port for one operation and closes it on Dispose.
    /// </summary>
    public class VPIDisposableWrapper : IDisposable
    {
        public vpiFunctions Instance { get; private set; }

        public VPIDisposableWrapper(string port, ushort baudRate, ushort byteSize, char parity, ushort stopBits)
        {
            Instance = new vpiFunctions();
        }

        public void Dispose() { }
    }
}
