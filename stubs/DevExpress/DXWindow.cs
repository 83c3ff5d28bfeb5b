// Stand-in for DevExpress WPF's DXWindow (DevExpress.Xpf.Core): a themed window.
// Here it is a plain WPF Window. The XAML namespace of DevExpress core maps to it.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }
}
