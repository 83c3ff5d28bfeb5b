// Stand-in for WPF's PresentationCore, which Mono lacks: the colour type that the price-list and
// category-value entities expose, so that Entity Framework can load every entity type of MileLio.dll.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromRgb(byte r, byte g, byte b) { return new Color { A = 255, R = r, G = g, B = b }; }

        public bool Equals(Color color) { return A == color.A && R == color.R && G == color.G && B == color.B; }
    }

    public static class Colors
    {
        public static Color White { get { return Color.FromRgb(255, 255, 255); } }
        public static Color Black { get { return Color.FromRgb(0, 0, 0); } }
    }
}
