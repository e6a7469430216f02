// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNode: one node of an unbound TreeList with its cell
// values, child nodes, expand state, images and tag.
using System;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly int id;
        private object[] data = new object[0];
        private bool hasChildren, expanded;
        private int imageIndex = -1, selectImageIndex = -1;

        public TreeListNode(int id, TreeListNodes owner)
        {
            this.id = id;
            Owner = owner;
            Nodes = new TreeListNodes(owner.TreeList, this);
        }

        internal TreeListNodes Owner { get; set; }
        internal TreeList Tree { get { return Owner.TreeList; } }
        internal int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        public TreeListNodes Nodes { get; private set; }
        public object Tag { get; set; }
        public TreeListNode ParentNode { get { return Owner.ParentNode; } }
        public TreeListNode PrevNode { get { return Sibling(-1); } }
        public TreeListNode NextNode { get { return Sibling(1); } }
        public TreeListNode NextVisibleNode { get { return Tree.NextVisibleNode(this); } }

        /// <summary>A node that says it has children shows an expand button before they are loaded.</summary>
        public bool HasChildren
        {
            get { return hasChildren || Nodes.Count > 0; }
            set { hasChildren = value; Tree.LayoutChanged(); }
        }

        /// <summary>Expanding asks the tree first (RaiseBeforeExpand), which may load the children then.</summary>
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (value == expanded || (value && (!HasChildren || !Tree.CanExpand(this))))
                    return;
                expanded = value;
                Tree.LayoutChanged();
            }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; Tree.Invalidate(); }
        }

        public int SelectImageIndex
        {
            get { return selectImageIndex; }
            set { selectImageIndex = value; Tree.Invalidate(); }
        }

        /// <summary>The value of the cell in the column with this absolute index.</summary>
        public object this[int columnIndex]
        {
            get { return columnIndex < data.Length ? data[columnIndex] : null; }
            set
            {
                if (columnIndex >= data.Length)
                    Array.Resize(ref data, columnIndex + 1);
                data[columnIndex] = value;
                Tree.Invalidate();
            }
        }

        public string GetDisplayText(int columnIndex)
        {
            return Convert.ToString(this[columnIndex]);
        }

        public bool HasAsParent(TreeListNode parentNode)
        {
            for (TreeListNode p = ParentNode; p != null; p = p.ParentNode)
                if (p == parentNode)
                    return true;
            return false;
        }

        internal void SetData(object nodeData)
        {
            object[] values = nodeData as object[];
            data = values != null ? (object[])values.Clone() : new object[] { nodeData };
        }

        private TreeListNode Sibling(int step)
        {
            int i = Owner.IndexOf(this) + step;
            return i >= 0 && i < Owner.Count ? Owner[i] : null;
        }
    }
}
