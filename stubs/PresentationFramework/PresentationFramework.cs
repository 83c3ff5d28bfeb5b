// Stand-in for WPF's PresentationFramework, which Mono lacks: the base types of the project's windows,
// pop-ups and value converters, so that every type of MileLio.dll loads (Mono's WCF client scans all
// types to find a contract named in App.config), and MessageBox.Show, which PropertiesManager calls.
// Nothing is shown: windows can't be opened here, and MessageBox.Show answers None.
using System.Globalization;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    public class Window { }

    public enum MessageBoxResult { None = 0 }

    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
            return MessageBoxResult.None;
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl { }
}

namespace System.Windows.Controls.Primitives
{
    public class Popup { }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
