// Stand-in for FiscalNET.DriverFiscal, Hasar's driver for first-generation fiscal printers on a
// serial port, base of MileLio's HasarTick. It holds only the members MileLio calls. With no
// printer behind it, every command written is kept in Comandos and answered as done (0); the
// answer fields read back are those set in Respuesta.
using System;
using System.Collections.Generic;

namespace FiscalNET
{
    public class DriverFiscal : IDisposable
    {
        public static readonly List<string> Comandos = new List<string>();
        public static readonly Dictionary<int, string> Respuesta = new Dictionary<int, string>();

        public string Printer { get; set; }
        public string SerialNumber { get; set; }
        public bool NoEvents { get; set; }

        public int IF_OPEN(string puerto, int velocidad)
        {
            return 0;
        }

        public int IF_CLOSE()
        {
            return 0;
        }

        public int IF_WRITE(string comando)
        {
            Comandos.Add(comando);
            return 0;
        }

        public string IF_READ(int campo)
        {
            string valor;
            return Respuesta.TryGetValue(campo, out valor) ? valor : "";
        }

        public void Dispose()
        {
        }
    }
}
