// Stands in for DevExpress.XtraTreeList.Columns.TreeListColumnCollection: the columns of a TreeList.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : IEnumerable
    {
        private readonly List<TreeListColumn> list = new List<TreeListColumn>();

        public int Count { get { return list.Count; } }
        public TreeListColumn this[int index] { get { return list[index]; } }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns)
            {
                column.AbsoluteIndex = list.Count;
                list.Add(column);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
