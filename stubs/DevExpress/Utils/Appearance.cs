// Stand-in for the DevExpress WinForms suite (DevExpress.Utils): appearance settings and shared enums.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True }

    public enum FormatType { None, Numeric }

    public enum HorzAlignment { Default, Near, Center }

    public enum WordWrap { Default, NoWrap }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>Colours, font and text options of one element of a control.</summary>
    public class AppearanceObject
    {
        public Color ForeColor { get; set; }
        public Font Font => Control.DefaultFont;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}
