// Stand-in for the DevExpress WinForms suite (DevExpress.Data): data-related enums.
namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending }

    public enum UnboundColumnType { Bound, Boolean }
}
