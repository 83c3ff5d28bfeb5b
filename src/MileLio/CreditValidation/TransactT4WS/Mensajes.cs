/*
 * Reads three progress texts from the Mensajes resources through one ResourceManager keyed on this
 * type. Each property lookup uses the current UI culture, and a key that is not present gives
 * null.
 */
using System.Resources;

namespace MileLio.CreditValidation.TransactT4WS
{
    /// <summary>
    /// The texts of Mensajes.resx that the waiting popup shows.
    /// </summary>
    internal static class Mensajes
    {
        private static readonly ResourceManager resourceMan = new ResourceManager(typeof(Mensajes));

        internal static string ProgressMessage_PasarTarjeta => resourceMan.GetString("ProgressMessage_PasarTarjeta");
        internal static string ProgressMessage_IntruccionesPOS => resourceMan.GetString("ProgressMessage_IntruccionesPOS");
        internal static string ProgressMessage_CierreLote => resourceMan.GetString("ProgressMessage_CierreLote");
    }
}
