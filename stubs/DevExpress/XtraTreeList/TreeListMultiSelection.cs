// Stands in for DevExpress.XtraTreeList.TreeListMultiSelection: the selected nodes (drawn highlighted);
// moving the focus selects the focused node alone.
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListMultiSelection
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();
        private readonly TreeList tree;

        internal TreeListMultiSelection(TreeList tree)
        {
            this.tree = tree;
        }

        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }

        public bool Contains(TreeListNode node)
        {
            return list.Contains(node);
        }

        /// <summary>
        /// This stub only adds a node once and repaints, while DevExpress also raises the tree's
        /// SelectionChanged event when the selection changes.
        /// </summary>
        public void Add(TreeListNode node)
        {
            if (node != null && !list.Contains(node))
                list.Add(node);
            tree.Invalidate();
        }

        public void Clear()
        {
            list.Clear();
            tree.Invalidate();
        }

        internal void RemoveAll(System.Predicate<TreeListNode> match)
        {
            list.RemoveAll(match);
        }
    }
}
