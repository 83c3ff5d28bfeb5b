using System.Drawing;

namespace MileLio.Commons.Utils
{
    /// <summary>
    /// Íconos de los diálogos de mensajes (los del sistema).
    /// </summary>
    public static class CommonImagenes
    {
        public static Bitmap info { get { return SystemIcons.Information.ToBitmap(); } }
        public static Bitmap warning { get { return SystemIcons.Warning.ToBitmap(); } }
        public static Bitmap error { get { return SystemIcons.Error.ToBitmap(); } }
        public static Bitmap question { get { return SystemIcons.Question.ToBitmap(); } }
    }
}
