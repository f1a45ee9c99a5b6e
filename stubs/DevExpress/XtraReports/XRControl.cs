// Stand-in for DevExpress XtraReports (XRControl, XRLabel, XRBinding), written for this project:
// report controls placed in 1/100 inch that paint themselves into given bounds.
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : System.ComponentModel.Component
    {
        public XRControl()
        {
            Controls = new XRControlCollection();
            DataBindings = new XRBindingCollection();
        }

        public string Name { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public virtual string Text { get; set; }

        public XRControlCollection Controls { get; private set; }

        public XRBindingCollection DataBindings { get; private set; }

        /// <summary>
        /// Paints the control into bounds (1/100 inch; graphics has PageUnit Display).
        /// </summary>
        public virtual void Draw(Graphics graphics, Rectangle bounds)
        {
        }
    }

    public class XRLabel : XRControl
    {
        static readonly Font DefaultFont = new Font("Times New Roman", 9.75f);

        public override void Draw(Graphics graphics, Rectangle bounds)
        {
            graphics.DrawString(Text, DefaultFont, Brushes.Black, bounds);
        }
    }

    public class XRControlCollection : Collection<XRControl>
    {
    }

    /// <summary>
    /// Binds the property PropertyName of a control to the column DataMember of the first row of the report's data.
    /// </summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember)
        {
            PropertyName = propertyName;
            DataMember = dataMember;
        }

        public string PropertyName { get; private set; }

        public string DataMember { get; private set; }
    }

    public class XRBindingCollection : Collection<XRBinding>
    {
    }
}
