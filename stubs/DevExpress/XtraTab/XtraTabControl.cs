// Stand-in for the DevExpress WinForms suite (DevExpress.XtraTab): a TabControl whose tabs carry a close button.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
        /// <summary>Text of the tip shown over the page's tab.</summary>
        public string Tooltip { get; set; } = "";
    }

    /// <summary>
    /// These args carry no data in this stub; in DevExpress they give the new Page and the
    /// PrevPage.
    /// </summary>
    public class TabPageChangedEventArgs : EventArgs
    {
    }

    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    /// <summary>
    /// Tabs with a close cross each; a click on it raises CloseButtonClick with ClosePageButtonEventArgs.
    /// SelectedPageChanged follows every change of the selected page, also by adding or removing pages.
    /// </summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        const int CrossSize = 8;
        XtraTabPage selected;
        int hoverIndex = -1;

        public XtraTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
            Padding = new Point(14, 4);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ToolTipController ToolTipController { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event EventHandler CloseButtonClick;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        Rectangle CrossBounds(Rectangle tab)
        {
            return new Rectangle(tab.Right - CrossSize - 6, tab.Top + (tab.Height - CrossSize) / 2, CrossSize, CrossSize);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Rectangle tab = e.Bounds;
            var text = new Rectangle(tab.X, tab.Y, tab.Width - CrossSize - 6, tab.Height);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, text, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            Rectangle cross = CrossBounds(tab);
            using (var pen = new Pen(ForeColor, 1.6f))
            {
                e.Graphics.DrawLine(pen, cross.Left, cross.Top, cross.Right, cross.Bottom);
                e.Graphics.DrawLine(pen, cross.Left, cross.Bottom, cross.Right, cross.Top);
            }
            base.OnDrawItem(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; i < TabCount; i++)
            {
                Rectangle cross = CrossBounds(GetTabRect(i));
                cross.Inflate(3, 3);
                if (e.Button == MouseButtons.Left && cross.Contains(e.Location))
                {
                    CloseButtonClick?.Invoke(this, new ClosePageButtonEventArgs(TabPages[i] as XtraTabPage));
                    return;
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = -1;
            for (int i = 0; i < TabCount; i++)
                if (GetTabRect(i).Contains(e.Location))
                    index = i;
            if (index == hoverIndex)
                return;
            hoverIndex = index;
            if (index < 0)
                ToolTipController.HideHint();
            else if (TabPages[index] is XtraTabPage page)
                ToolTipController.ShowFor(this, page, page.Tooltip, e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoverIndex = -1;
            ToolTipController.HideHint();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            CheckSelected();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            hoverIndex = -1;
            CheckSelected();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            hoverIndex = -1;
            CheckSelected();
            // Mono hides the page that takes the place of a removed selected page; show it once the removal is done.
            if (IsHandleCreated)
                BeginInvoke((Action)(() => SelectedTab?.Show()));
        }

        void CheckSelected()
        {
            // While a page is being removed the selected index may still count it; the index is set right afterwards.
            int index = SelectedIndex;
            if (index >= TabCount)
                return;
            XtraTabPage page = index >= 0 ? TabPages[index] as XtraTabPage : null;
            if (page == selected)
                return;
            selected = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs());
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(XtraTabPage page)
        {
            Page = page;
        }

        public XtraTabPage Page { get; }
    }
}
