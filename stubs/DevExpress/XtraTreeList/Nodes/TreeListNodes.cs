// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNodes: the child nodes of a node (or the top level
// of a TreeList).
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
        {
            TreeList = treeList;
            ParentNode = parentNode;
        }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }

        /// <summary>Removes all the nodes; focus on one of them (or below) goes to the parent node.</summary>
        public void Clear()
        {
            TreeList.NodesRemoving(this);
            list.Clear();
            TreeList.LayoutChanged();
        }

        internal int IndexOf(TreeListNode node)
        {
            return list.IndexOf(node);
        }

        internal void Insert(int index, TreeListNode node)
        {
            node.Owner = this;
            list.Insert(index, node);
        }

        internal void Remove(TreeListNode node)
        {
            list.Remove(node);
        }
    }
}
