// Stand-in for DevExpress.XtraLayout.Customization.Controls.LayoutTreeView, BaseLayoutItemTreeNode and
// TreeViewRoles: the tree of a layout control's items in its customization window (the root group,
// its groups, pages and items, then the hidden items and the fixed item types). Double-clicking a
// hidden item or a fixed item type puts it (a new item of that type) on the form.
using System;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraLayout.Customization.Controls
{
    public enum TreeViewRoles { BuildAll, HiddenItems, LayoutTree }

    public class BaseLayoutItemTreeNode : TreeNode
    {
        public BaseLayoutItemTreeNode(BaseLayoutItem item, string text) : base(text)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }
    }

    public class LayoutTreeView : TreeView
    {
        LayoutControl owner;

        public TreeViewRoles Role { get; set; }
        public bool ShowHiddenItemsInTreeView { get; set; }
        public event EventHandler SelectionChanged;

        /// <summary>The selected nodes (the tree selects one node at a time).</summary>
        public TreeNode[] SelNodes { get { return SelectedNode == null ? new TreeNode[0] : new[] { SelectedNode }; } }

        internal void Fill(LayoutControl owner)
        {
            this.owner = owner;
            BeginUpdate();
            try {
                Nodes.Clear();
                Nodes.Add(Node(owner.Root));
                if (ShowHiddenItemsInTreeView) {
                    var hidden = new TreeNode("Hidden Items");
                    foreach (var item in owner.HiddenItems)
                        hidden.Nodes.Add(Node(item));
                    foreach (var item in owner.HiddenItems.FixedItems)
                        hidden.Nodes.Add(new BaseLayoutItemTreeNode(item, ((IFixedLayoutControlItem)item).CustomizationName));
                    Nodes.Add(hidden);
                }
                ExpandAll();
            }
            finally {
                EndUpdate();
            }
        }

        static TreeNode Node(BaseLayoutItem item)
        {
            string text = string.IsNullOrEmpty(item.Text) || !item.TextVisible && item is LayoutControlItem ? item.Name : item.Text;
            var node = new BaseLayoutItemTreeNode(item, text);
            var children = item is LayoutGroup ? ((LayoutGroup)item).Items
                : item is TabbedControlGroup ? ((TabbedControlGroup)item).TabPages : Enumerable.Empty<BaseLayoutItem>();
            foreach (var child in children)
                node.Nodes.Add(Node(child));
            return node;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseDoubleClick(e);
            var node = e.Node as BaseLayoutItemTreeNode;
            if (owner != null && node != null && (owner.HiddenItems.Contains(node.Item) || owner.HiddenItems.FixedItems.Contains(node.Item))) {
                owner.RestoreHiddenItem(node.Item);
                Fill(owner);
            }
        }
    }
}
