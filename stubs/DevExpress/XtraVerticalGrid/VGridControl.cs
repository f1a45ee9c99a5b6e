// Stand-in for the DevExpress WinForms suite (DevExpress.XtraVerticalGrid): rows of caption and editor.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }

        /// <summary>The row's value; the editor of the row writes each edit here.</summary>
        public object Value { get; set; }

        /// <summary>The kind of editor the row shows (a text editor when not set).</summary>
        public RepositoryItem RowEdit { get; set; }
    }

    public class EditorRow
    {
        public EditorRow(string fieldName)
        {
            Properties.FieldName = fieldName;
        }

        public RowProperties Properties { get; } = new RowProperties();
        public object Tag { get; set; }
        public int MaxCaptionLineCount { get; set; }
    }
}

namespace DevExpress.XtraVerticalGrid
{
    public class VGridAppearanceCollection
    {
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject();
    }

    public class VGridRows : Collection<EditorRow>
    {
        readonly VGridControl grid;

        internal VGridRows(VGridControl grid)
        {
            this.grid = grid;
        }

        public void AddRange(EditorRow[] rows)
        {
            foreach (EditorRow row in rows)
                Add(row);
        }

        protected override void InsertItem(int index, EditorRow item)
        {
            base.InsertItem(index, item);
            grid.AddRow(item);
        }
    }

    /// <summary>A scrolling table with one line per row: its caption, then its editor.</summary>
    public class VGridControl : Panel, ISupportInitialize
    {
        readonly TableLayoutPanel table = new TableLayoutPanel
        {
            ColumnCount = 2,
            Dock = DockStyle.Top,
            AutoSize = true,
            CellBorderStyle = TableLayoutPanelCellBorderStyle.Single,
        };

        public VGridControl()
        {
            Rows = new VGridRows(this);
            AutoScroll = true;
            BackColor = SystemColors.Window;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(table);
        }

        public VGridAppearanceCollection Appearance { get; } = new VGridAppearanceCollection();
        public VGridRows Rows { get; }

        /// <summary>
        /// The editor is made here from the Value and RowEdit the row has when it is added, so
        /// setting either one afterwards changes nothing on screen; DevExpress shows a new Value at
        /// once.
        /// </summary>
        internal void AddRow(EditorRow row)
        {
            RowProperties p = row.Properties;
            Control editor = (p.RowEdit ?? new RepositoryItemTextEdit()).CreateEditor(p.Value, value => p.Value = value);
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            int line = table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(new Label { Text = p.Caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, line);
            table.Controls.Add(editor, 1, line);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
