// Stand-in for the DevExpress WinForms suite (DevExpress.XtraEditors): a lookup editor over a ComboBox.
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public enum SearchMode { AutoComplete }

    public enum TextEditStyles { Standard, DisableTextEditor }

    public class EditorButton
    {
        /// <summary>
        /// kind is ignored here; in DevExpress it picks which predefined button is shown, such as
        /// the drop-down arrow for Combo.
        /// </summary>
        public EditorButton(ButtonPredefines kind)
        {
        }
    }

    /// <summary>A column of a lookup list: the FieldName value of each item is drawn Width pixels wide.</summary>
    public class LookUpColumnInfo
    {
        /// <summary>
        /// The format type, format string and alignment are dropped here, while DevExpress formats
        /// and aligns the column's text with them.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString,
            bool visible, HorzAlignment alignment, ColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            Visible = visible;
            SortOrder = sortOrder;
        }

        public string FieldName { get; }
        public string Caption { get; set; }
        public int Width { get; }
        public bool Visible { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        public LookUpColumnInfo this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public void AddRange(LookUpColumnInfo[] columns)
        {
            foreach (LookUpColumnInfo column in columns)
                Add(column);
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Picks a row of Properties.DataSource; the list shows the visible columns side by side, sorted by
    /// the column with a sort order. Shows Properties.NullText (greyed) while nothing is entered.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        bool showsNullText;

        public LookUpEdit()
        {
            Properties = new RepositoryItemLookUpEdit(this);
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public RepositoryItemLookUpEdit Properties { get; }

        public override string Text
        {
            get { return showsNullText ? "" : base.Text; }
            set { base.Text = value; }
        }

        internal void Bind()
        {
            RepositoryItemLookUpEdit p = Properties;
            object source = p.DataSource;
            LookUpColumnInfo sortBy = p.Columns.FirstOrDefault(c => c.SortOrder != ColumnSortOrder.None);
            // Only a DataTable source is sorted here. It is sorted ascending by the first column
            // with a sort order, even when that order is Descending. DevExpress sorts any source
            // in the given direction.
            if (source is DataTable table && sortBy != null)
                source = new DataView(table, "", sortBy.FieldName, DataViewRowState.CurrentRows);
            DropDownWidth = Math.Max(Width, p.PopupWidth);
            AutoCompleteMode = AutoCompleteMode.Append;
            AutoCompleteSource = AutoCompleteSource.ListItems;
            DisplayMember = p.DisplayMember;
            ValueMember = p.ValueMember;
            DataSource = source;
            ClearChoice();
        }

        void ClearChoice()
        {
            SelectedIndex = -1;
            showsNullText = false;
            base.Text = "";
            ShowNullText();
        }

        void ShowNullText()
        {
            if (Focused || showsNullText || base.Text.Length > 0 || String.IsNullOrEmpty(Properties.NullText))
                return;
            base.Text = Properties.NullText;
            showsNullText = true;
            ForeColor = SystemColors.GrayText;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ShowNullText();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            // Binding to the new context selects the first row; nothing has been chosen yet.
            if (DataSource != null)
                ClearChoice();
        }

        protected override void OnEnter(EventArgs e)
        {
            if (showsNullText)
            {
                showsNullText = false;
                base.Text = "";
                ForeColor = SystemColors.WindowText;
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            ShowNullText();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                object item = Items[e.Index];
                int x = e.Bounds.X;
                // No header row of captions is drawn here, unlike the DevExpress popup, which
                // shows one by default.
                foreach (LookUpColumnInfo column in Properties.Columns.Where(c => c.Visible))
                {
                    var cell = new Rectangle(x, e.Bounds.Y, column.Width, e.Bounds.Height);
                    TextRenderer.DrawText(e.Graphics, Convert.ToString(FilterItemOnProperty(item, column.FieldName)), e.Font, cell, e.ForeColor,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                    x += column.Width;
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
