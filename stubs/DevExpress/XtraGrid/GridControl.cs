// Stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid): the grid control is a DataGridView.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class ControlNavigator
    {
        public string Name { get; set; }
    }

    /// <summary>Shows its DataSource through its MainView's columns; one row selected at a time.</summary>
    public class GridControl : DataGridView
    {
        BaseView mainView;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            MultiSelect = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = System.Drawing.SystemColors.Window;
        }

        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                value.GridControl = this;
            }
        }

        /// <summary>Shows rows added to or removed from a list data source.</summary>
        public void RefreshDataSource()
        {
            if (DataSource != null && BindingContext != null)
                ((CurrencyManager)BindingContext[DataSource]).Refresh();
        }

        /// <summary>
        /// Editable is read only once, when the handle is created, so later changes to
        /// OptionsBehavior.Editable do not reach the grid; DevExpress applies them at once.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            if (mainView is GridView view)
                ReadOnly = !view.OptionsBehavior.Editable;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (!(mainView is GridView view))
                return;
            AppearanceObject focused = view.Appearance.FocusedRow;
            if (focused.Options.UseForeColor)
                e.CellStyle.SelectionForeColor = focused.ForeColor;
            if (e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is GridColumn column && column.AppearanceCell.Options.UseTextOptions)
            {
                HorzAlignment align = column.AppearanceCell.TextOptions.HAlignment;
                e.CellStyle.Alignment = align == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
            }
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            base.OnCellPainting(e);
            if (!e.Handled && e.RowIndex >= 0 && e.ColumnIndex >= 0 && mainView is GridView view && view.DrawCell(e))
            {
                // The view's handler painted the background; the cell draws its borders and content over it.
                e.Paint(e.ClipBounds, e.PaintParts & ~(DataGridViewPaintParts.Background | DataGridViewPaintParts.SelectionBackground));
                e.Handled = true;
            }
        }
    }
}
