// Stand-in for the DevExpress WinForms suite (DevExpress.Utils): tool tips over a WinForms ToolTip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipType { Default, SuperTip }

    /// <summary>Rich tool tip content the designer assigns; the forms leave it empty.</summary>
    public class SuperToolTip
    {
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string ToolTip { get; set; }
        public bool Show { get; set; }
    }

    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    /// <summary>Shows hints at the mouse pointer; controls ask it to show a tip for the object under the mouse.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        IWin32Window shownOn;

        public ToolTipController(IContainer container)
        {
            container.Add(this);
        }

        public bool Rounded { get; set; }
        public ToolTipType ToolTipType { get; set; }

        /// <summary>The object (e.g. a tab page) the tip being shown belongs to.</summary>
        public object ActiveObject { get; private set; }

        public event ToolTipControllerBeforeShowEventHandler BeforeShow;

        /// <summary>Designer hook for rich tips; the forms only pass empty ones, which show nothing.</summary>
        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
        }

        public void ShowHint(string toolTip)
        {
            Form owner = Form.ActiveForm ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (owner != null)
                Show(owner, toolTip, owner.PointToClient(Cursor.Position));
        }

        public void HideHint()
        {
            if (shownOn != null)
                tip.Hide(shownOn);
            shownOn = null;
        }

        /// <summary>Shows the tip for activeObject on owner at point (client coordinates), after BeforeShow.</summary>
        internal void ShowFor(Control owner, object activeObject, string text, Point point)
        {
            ActiveObject = activeObject;
            var e = new ToolTipControllerShowEventArgs { ToolTip = text };
            BeforeShow?.Invoke(this, e);
            HideHint();
            if (e.Show && !String.IsNullOrEmpty(e.ToolTip))
                Show(owner, e.ToolTip, point);
        }

        void Show(IWin32Window owner, string text, Point point)
        {
            shownOn = owner;
            tip.Show(text, owner, point.X, point.Y + 20, 5000);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
