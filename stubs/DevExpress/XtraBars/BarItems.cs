// Stand-in for the DevExpress WinForms suite (DevExpress.XtraBars): bar items shown as ToolStrip items.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never }

    public enum BarItemPaintStyle { Standard, CaptionGlyph }

    public enum BarButtonStyle { Default, Check, DropDown }

    public enum BarStaticItemSize { None, Spring }

    public class BarShortcut
    {
        public BarShortcut(Keys key)
        {
        }
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link)
        {
            Item = item;
            Link = link;
        }

        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>One place where an item is shown (in a bar, a popup menu or a sub menu).</summary>
    public class BarItemLink
    {
        public BarItemLink(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class LinkPersistInfo : BarItemLink
    {
        public LinkPersistInfo(BarItem item) : base(item, false)
        {
        }

        public LinkPersistInfo(BarItem item, bool beginGroup) : base(item, beginGroup)
        {
        }
    }

    /// <summary>
    /// A command; every link of it is shown by its own ToolStripItem ("view"), which follows the
    /// item's caption, glyph, visibility and enabled state and raises ItemClick.
    /// </summary>
    public abstract class BarItem : Component
    {
        internal readonly List<ToolStripItem> Views = new List<ToolStripItem>();
        string caption = "";
        Image glyph;
        bool enabled = true;
        BarItemVisibility visibility;

        public int Id { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; } = "";
        public int ImageIndex { get; set; }
        public BarShortcut ItemShortcut { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarManager Manager { get; set; }

        public string Caption
        {
            get { return caption; }
            set { caption = value; UpdateViews(); }
        }

        public Image Glyph
        {
            get { return glyph; }
            set { glyph = value; UpdateViews(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; UpdateViews(); }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; UpdateViews(); }
        }

        public event ItemClickEventHandler ItemClick;

        /// <summary>Makes the ToolStripItem showing link in a menu (menu) or on a tool or status bar.</summary>
        protected abstract ToolStripItem NewView(bool menu);

        internal ToolStripItem CreateView(BarManager manager, BarItemLink link, bool menu)
        {
            Manager = Manager ?? manager;
            ToolStripItem view = NewView(menu);
            view.Tag = link;
            view.Click += (s, e) => OnClick(link);
            view.MouseEnter += (s, e) => Manager.Highlight(link);
            view.MouseLeave += (s, e) => Manager.Highlight(null);
            Views.Add(view);
            UpdateView(view);
            return view;
        }

        /// <summary>Forgets the views among items (and their sub menus), which are being dropped.</summary>
        internal static void Detach(ToolStripItemCollection items)
        {
            foreach (ToolStripItem view in items)
            {
                (view.Tag as BarItemLink)?.Item.Views.Remove(view);
                if (view is ToolStripDropDownItem dropDown)
                    Detach(dropDown.DropDownItems);
            }
        }

        protected virtual void OnClick(BarItemLink link)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            view.Text = caption;
            view.Image = glyph;
            view.Enabled = enabled;
            view.Visible = visibility != BarItemVisibility.Never;
            if (!(view is ToolStripMenuItem))
                view.DisplayStyle = glyph == null || PaintStyle == BarItemPaintStyle.CaptionGlyph
                    ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
        }

        protected void UpdateViews()
        {
            foreach (ToolStripItem view in Views)
                UpdateView(view);
        }
    }

    /// <summary>A button; a check button toggles Down on click, a drop-down button opens its DropDownControl.</summary>
    public class BarButtonItem : BarItem
    {
        bool down;

        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
        }

        public bool ActAsDropDown { get; set; }
        public bool DropDownEnabled { get; set; }
        public BarButtonStyle ButtonStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }

        public bool Down
        {
            get { return down; }
            set { down = value; UpdateViews(); }
        }

        protected override ToolStripItem NewView(bool menu)
        {
            if (DropDownControl == null)
                return menu ? new ToolStripMenuItem() : (ToolStripItem)new ToolStripButton();
            ToolStripDropDownItem view = menu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            foreach (LinkPersistInfo link in DropDownControl.LinksPersistInfo)
                Manager.AddLink(view.DropDownItems, link, true);
            return view;
        }

        protected override void OnClick(BarItemLink link)
        {
            if (ButtonStyle == BarButtonStyle.Check)
                Down = !Down;
            base.OnClick(link);
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            if (view is ToolStripMenuItem menuItem)
                menuItem.Checked = down;
            else if (view is ToolStripButton button)
                button.Checked = down;
        }
    }

    /// <summary>A sub menu whose items may be added at run time.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem()
        {
            ItemLinks = new BarItemLinkCollection(this);
        }

        public BarSubItem(BarManager manager, string caption) : this()
        {
            Manager = manager;
            Caption = caption;
        }

        public BarItemLinkCollection ItemLinks { get; }

        public BarItemLink AddItem(BarItem item)
        {
            var link = new BarItemLink(item, false);
            ItemLinks.Add(link);
            return link;
        }

        protected override ToolStripItem NewView(bool menu)
        {
            ToolStripDropDownItem view = menu ? new ToolStripMenuItem() : (ToolStripDropDownItem)new ToolStripDropDownButton();
            foreach (BarItemLink link in ItemLinks)
                Manager.AddLink(view.DropDownItems, link, true);
            return view;
        }
    }

    /// <summary>The links of a sub menu; changes show at once in every view of it.</summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        readonly BarSubItem owner;

        internal BarItemLinkCollection(BarSubItem owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, BarItemLink item)
        {
            base.InsertItem(index, item);
            foreach (ToolStripDropDownItem view in owner.Views)
                owner.Manager.AddLink(view.DropDownItems, item, true);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            foreach (ToolStripDropDownItem view in owner.Views)
            {
                BarItem.Detach(view.DropDownItems);
                view.DropDownItems.Clear();
            }
        }
    }

    /// <summary>Text on a bar, typically in the status bar.</summary>
    public class BarStaticItem : BarItem
    {
        public BarStaticItemSize AutoSize { get; set; }
        public StringAlignment TextAlignment { get; set; }

        protected override ToolStripItem NewView(bool menu)
        {
            return new ToolStripStatusLabel();
        }

        protected override void UpdateView(ToolStripItem view)
        {
            base.UpdateView(view);
            ((ToolStripStatusLabel)view).Spring = AutoSize == BarStaticItemSize.Spring;
            view.TextAlign = TextAlignment == StringAlignment.Near ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter;
        }
    }

    /// <summary>A context menu of links, shown at a screen point or as the drop-down of a button.</summary>
    public class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip menu;

        public PopupMenu(IContainer container)
        {
            container.Add(this);
        }

        public string Name { get; set; }
        public BarManager Manager { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public void ShowPopup(Point point)
        {
            if (menu == null)
            {
                menu = new ContextMenuStrip();
                foreach (LinkPersistInfo link in LinksPersistInfo)
                    Manager.AddLink(menu.Items, link, true);
            }
            menu.Show(point);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null)
                menu.Dispose();
            base.Dispose(disposing);
        }
    }
}
