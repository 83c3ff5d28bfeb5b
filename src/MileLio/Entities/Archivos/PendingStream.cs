/*
 * Pairs an open stream with a text tag that the constructor stores unchanged.
 */
using System.IO;

namespace MileLio.Entities.Archivos {
    public class PendingStream {
        public Stream Stream { get; set; }
        public string Ticks { get; set; }

        public PendingStream(Stream pStream, string pTicks) {
            Stream = pStream;
            Ticks = pTicks;
        }
    }
}
