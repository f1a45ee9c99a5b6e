// Stand-in for the DevExpress WinForms suite (DevExpress.XtraGrid.Columns): a column of the DataGridView.
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>Shows the FieldName member of each row under Caption; Boolean columns show check boxes.</summary>
    public class GridColumn : DataGridViewColumn
    {
        UnboundColumnType unboundType;

        public GridColumn() : base(new DataGridViewTextBoxCell())
        {
            SortMode = DataGridViewColumnSortMode.Automatic;
        }

        public string FieldName
        {
            get { return DataPropertyName; }
            set { DataPropertyName = value; }
        }

        public string Caption
        {
            get { return HeaderText; }
            set { HeaderText = value; }
        }

        /// <summary>-1 hides the column.</summary>
        public int VisibleIndex
        {
            get { return Visible ? DisplayIndex : -1; }
            set { Visible = value >= 0; }
        }

        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();

        public UnboundColumnType UnboundType
        {
            get { return unboundType; }
            set
            {
                unboundType = value;
                CellTemplate = value == UnboundColumnType.Boolean ? new DataGridViewCheckBoxCell() : (DataGridViewCell)new DataGridViewTextBoxCell();
            }
        }
    }
}
