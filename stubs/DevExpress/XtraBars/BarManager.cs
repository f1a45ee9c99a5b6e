// Stand-in for the DevExpress WinForms suite (DevExpress.XtraBars): the bar manager builds WinForms strips.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Top, Bottom }

    public enum BarCanDockStyle { Bottom = 8 }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A toolbar, the main menu or the status bar; shown as one strip.</summary>
    public class Bar
    {
        bool visible = true;

        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public Point FloatLocation { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (Strip != null)
                    Strip.Visible = value;
            }
        }

        internal ToolStrip Strip { get; set; }
    }

    /// <summary>Panel at one side of the form holding the strips of the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            // The panel is as high (or wide) as the strips of its visible bars.
            var shown = Controls.Cast<Control>().Where(c => ((Bar)c.Tag).Visible);
            if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                Height = shown.Sum(c => c.Height);
            else
                Width = shown.Sum(c => c.Width);
        }
    }

    public class HighlightedLinkChangedEventArgs : System.EventArgs
    {
        public HighlightedLinkChangedEventArgs(BarItemLink link)
        {
            Link = link;
        }

        public BarItemLink Link { get; }
    }

    public delegate void HighlightedLinkChangedEventHandler(object sender, HighlightedLinkChangedEventArgs e);

    /// <summary>
    /// Holds the bars and items of a form. At EndInit each bar becomes a strip in the dock control of its
    /// side: the main menu a MenuStrip, the status bar a StatusStrip, the others ToolStrips.
    /// </summary>
    public class BarManager : Component, ISupportInitialize
    {
        static readonly DockStyle[] Sides = { DockStyle.Top, DockStyle.Bottom, DockStyle.Left, DockStyle.Right };
        BarItemLink highlighted;

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool AllowShowToolbarsPopup { get; set; }
        public bool AutoSaveInRegistry { get; set; }
        public int MaxItemId { get; set; }
        public Control Form { get; set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public ToolTipController ToolTipController { get; set; }

        public List<Bar> Bars { get; } = new List<Bar>();

        /// <summary>The top, bottom, left and right dock controls, in the order the designer adds them.</summary>
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        public List<BarItem> Items { get; } = new List<BarItem>();

        public event HighlightedLinkChangedEventHandler HighlightedLinkChanged;

        public ToolTipController GetToolTipController()
        {
            return ToolTipController;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            for (int i = 0; i < DockControls.Count; i++)
                DockControls[i].Dock = Sides[i];
            // A strip added later docks nearer the edge, so rows are added from the innermost one.
            foreach (Bar bar in Bars.OrderByDescending(b => b.DockRow))
            {
                ToolStrip strip = bar == MainMenu ? new MenuStrip() : bar == StatusBar ? new StatusStrip() : new ToolStrip();
                strip.Text = bar.Text;
                strip.Tag = bar;
                strip.Visible = bar.Visible;
                foreach (LinkPersistInfo link in bar.LinksPersistInfo)
                    AddLink(strip.Items, link, strip is MenuStrip);
                bar.Strip = strip;
                DockStyle side = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
                strip.Dock = side;
                DockControls.First(d => d.Dock == side).Controls.Add(strip);
                if (strip is MenuStrip && Form is Form form)
                    form.MainMenuStrip = (MenuStrip)strip;
            }
        }

        /// <summary>Adds the strip item of link to target (a separator first when the link begins a group).</summary>
        internal void AddLink(ToolStripItemCollection target, BarItemLink link, bool menu)
        {
            if (link.BeginGroup && target.Count > 0)
                target.Add(new ToolStripSeparator());
            target.Add(link.Item.CreateView(this, link, menu));
        }

        internal void Highlight(BarItemLink link)
        {
            if (link == highlighted)
                return;
            highlighted = link;
            HighlightedLinkChanged?.Invoke(this, new HighlightedLinkChangedEventArgs(link));
        }
    }
}
