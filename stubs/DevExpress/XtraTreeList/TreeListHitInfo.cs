// Stands in for DevExpress.XtraTreeList.TreeListHitInfo and HitInfoType: what lies at a point of a TreeList.
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public enum HitInfoType { None, Empty, Column, RowIndicator, Row, Button, SelectImage, Cell }

    public class TreeListHitInfo
    {
        public HitInfoType HitInfoType { get; internal set; }
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
    }
}
