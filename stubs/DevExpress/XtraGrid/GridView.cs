// Stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid views): the view configures the DataGridView.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        GridControl grid;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return grid; }
            set
            {
                if (grid == value)
                    return;
                grid = value;
                Attach(value);
            }
        }

        protected virtual void Attach(GridControl grid)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, object cell)
        {
            Cache = cache;
            Bounds = bounds;
            Cell = cell;
        }

        public GraphicsCache Cache { get; }
        public Graphics Graphics => Cache.Graphics;
        public Rectangle Bounds { get; }

        /// <summary>A GridCellInfo for the cell being drawn.</summary>
        public object Cell { get; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfo
    {
        public GridCellInfo(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; }
    }

    public class GridViewAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
    }

    /// <summary>The columns of a grid; each goes into the grid control of the (attached) view when added.</summary>
    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
                Add(column);
        }

        /// <summary>
        /// Each column goes straight into the grid control's DataGridView, so adding a column
        /// before the view has a GridControl throws here; DevExpress keeps the columns in the view
        /// and allows that.
        /// </summary>
        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            view.GridControl.Columns.Add(item);
        }
    }

    /// <summary>
    /// Row handles are the grid's row indexes. Its events come from the grid control; sender is the view.
    /// </summary>
    public class GridView : BaseView
    {
        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();

        /// <summary>The list the rows come from: a DataTable's DataView, or the list itself.</summary>
        public object DataSource
        {
            get
            {
                object source = GridControl?.DataSource;
                return source is IListSource listSource ? listSource.GetList() : source;
            }
        }

        public event EventHandler DoubleClick;
        public event MouseEventHandler MouseUp;
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        public int[] GetSelectedRows()
        {
            DataGridView grid = GridControl;
            if (grid.SelectedRows.Count == 0)
                return grid.CurrentRow == null ? new int[0] : new[] { grid.CurrentRow.Index };
            return grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        /// <summary>Index in the data source of the row: for a DataTable, its index in Table.Rows.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            object item = GridControl.Rows[rowHandle].DataBoundItem;
            if (item is DataRowView rowView)
                return rowView.Row.Table.Rows.IndexOf(rowView.Row);
            return ((IList)DataSource).IndexOf(item);
        }

        protected override void Attach(GridControl grid)
        {
            grid.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
            grid.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
        }

        /// <summary>Raises CustomDrawCell for a cell; false when nobody handles it.</summary>
        internal bool DrawCell(DataGridViewCellPaintingEventArgs e)
        {
            // Any CustomDrawCell handler counts as having painted the cell background, because
            // these args have no Handled flag; in DevExpress the default painting goes on unless
            // the handler sets e.Handled.
            if (CustomDrawCell == null)
                return false;
            using (var cache = new GraphicsCache(e.Graphics))
                CustomDrawCell(this, new RowCellCustomDrawEventArgs(cache, e.CellBounds, new GridCellInfo(e.RowIndex)));
            return true;
        }
    }
}
