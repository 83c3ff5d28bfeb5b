// Stand-in for the DevExpress WPF editors (DevExpress.Xpf.Editors) that the XAML names:
// TextEdit is a plain TextBox; ProgressBarEdit is a ProgressBar whose marquee style settings
// make it indeterminate. The XAML namespace of DevExpress editors maps to them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]

namespace DevExpress.Xpf.Editors
{
    public class TextEdit : TextBox
    {
    }

    public class BaseEditStyleSettings : DependencyObject
    {
    }

    public class ProgressBarMarqueeStyleSettings : BaseEditStyleSettings
    {
    }

    public class ProgressBarEdit : ProgressBar
    {
        private BaseEditStyleSettings styleSettings;

        public BaseEditStyleSettings StyleSettings
        {
            get { return styleSettings; }
            set
            {
                styleSettings = value;
                IsIndeterminate = value is ProgressBarMarqueeStyleSettings;
            }
        }
    }
}
