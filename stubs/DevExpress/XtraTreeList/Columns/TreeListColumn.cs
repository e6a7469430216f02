// Stands in for DevExpress.XtraTreeList.Columns.TreeListColumn: a column of a TreeList; AbsoluteIndex is
// the index of its value in each node.
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; } = 75;
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int AbsoluteIndex { get; internal set; } = -1;
    }
}
