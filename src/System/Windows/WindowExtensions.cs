using System.Diagnostics;

namespace System.Windows
{
    /// <summary>
    /// Ayudas de depuración para la interfaz.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>Detiene el depurador, si hay uno conectado, ante una situación inesperada.</summary>
        public static void BreakIntoDebugger()
        {
            if (Debugger.IsAttached)
                Debugger.Break();
        }
    }
}
