// Stand-in for the DevExpress WinForms suite (DevExpress.Data): data-related enums.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    public enum UnboundColumnType { Bound, Boolean }
}
